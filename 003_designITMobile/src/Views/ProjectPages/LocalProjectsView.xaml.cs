/*
 * Shows the project files kept on the device in a list, lets the user pick or delete one, and
 * passes a pick to its owner through ProjectSelected. The view model loads the items, and
 * RefreshProjectList reloads them and then shows either the list or the no-files panel. Deleting
 * asks for confirmation, removes the selected file from the projects folder, clears the selection
 * and reloads the list.
 */
using designIT_Mobile.Services;
using System;
using Xamarin.Forms;
using System.Xml.Schema;
using System.IO;
using Xamarin.Forms.Xaml;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class LocalProjectsView : ContentView
    {
        /// <summary>
        /// Raised with the selected FileData whenever the list's selection becomes non-null;
        /// ManageProjectsPage_Phone uses it to fill its file name.
        /// </summary>
        public event EventHandler<FileData> ProjectSelected;

        /// <summary>
        /// Flips on every cell appearance, so shading follows the order in which cells appear
        /// rather than item index, and it is not reset between refreshes.
        /// </summary>
        private bool isRowEven;
        public LocalProjectsViewModel viewmodel;

        public LocalProjectsView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, Constants.Back);

            viewmodel = new LocalProjectsViewModel();
            BindingContext = viewmodel;
            Constraint.Constant(0);
        }
        
        public void ClearProjectsList()
        {
            viewmodel.Items.Clear();
        }

        public void RefreshProjectList()
        {
            viewmodel.LoadItems();
            ItemsLoaded();
        }

        private void ItemsLoaded()
        {
            if (viewmodel.Items.Count > 0)
            {
                lstFiles.IsVisible = true;
                stckNoFiles.IsVisible = false;
            }
            else
            {
                lstFiles.IsVisible = false;
                stckNoFiles.IsVisible = true;
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // DeSelectItem sets SelectedItem to null, which raises this handler again; the check
            // keeps that change from being passed on.
            if (lstFiles.SelectedItem != null)
            {
                ProjectSelected(this, (FileData)lstFiles.SelectedItem);
            }
        }
        void LV_ItemAppearing(object sender, EventArgs e)
        {
            if (isRowEven)
            {
                var c = (ViewCell)sender;
                if (c.View != null) c.View.BackgroundColor = 
                        (Color)Xamarin.Forms.Application.Current.Resources["CHH10"];
            }
            isRowEven = !isRowEven;
        }

        private async void btnDelete_Clicked(object sender, EventArgs e)
        {
            if (await Globals.AreYouSure())
            {
                // DeleteProject must run before DeSelectItem because it reads the file to delete
                // from SelectedItem.
                DeleteProject();
                DeSelectItem();
                RefreshProjectList();
            }
        }
        private void DeSelectItem()
        {
            lstFiles.SelectedItem = null;
        }
        private void DeleteProject()
        {
            try
            {
                // With nothing selected the cast gives null and reading FileName throws, which is
                // routed to HandleException.
                var file_to_delete = (FileData)lstFiles.SelectedItem;
                System.IO.File.Delete(System.IO.Path.Combine(Globals.GetProjectsFolder().FullName, file_to_delete.FileName));
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
    }
}
