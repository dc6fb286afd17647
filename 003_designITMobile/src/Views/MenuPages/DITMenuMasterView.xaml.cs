/*
 * Menu list view that hands the supplied groups to a DITMenuMasterViewModel, which it also uses as
 * its binding context. It shades alternate rows as cells appear, and re-raises the view model's
 * ItemSelected as LiteratureSelected with the chosen item. Errors during construction go to
 * Globals.HandleException instead of propagating.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;

namespace designIT_Mobile.Views.MenuPages
{
    public partial class DITMenuMasterView : ContentView
    {
        bool isRowEven;
        public EventHandler<EventArgs<DITMenuItem>> LiteratureSelected;

        DITMenuMasterViewModel ViewModel;

        public DITMenuMasterView(List<DITMenuGroup> AllGroups)
        {
            try
            {
                InitializeComponent();

                ViewModel = new DITMenuMasterViewModel();
                BindingContext = ViewModel;

                ViewModel.ItemSelected += OnItemSelected;
                ViewModel.PopulateMenus(AllGroups);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// The flag starts false and flips on every appearance event, so the first cell keeps its
        /// default background, the second gets CALSAVIK10, and so on. The shading follows the order
        /// in which cells appear, not their position in the list.
        /// </summary>
        void LV_ItemAppearing(object sender, System.EventArgs e)
        {
            if (isRowEven)
            {
                var cell = (ViewCell)sender;
                if (cell.View != null)
                {
                    cell.View.BackgroundColor = (Color)Application.Current.Resources["CALSAVIK10"];
                }
            }
            isRowEven = !isRowEven;
        }

        void OnItemSelected(object sender, EventArgs<DITMenuItem> e)
        {
            LiteratureSelected.Invoke(this, e.Value);
        }
    }
}
