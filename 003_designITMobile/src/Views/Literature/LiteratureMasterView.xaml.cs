/*
 * Lists literature groups and passes an item chosen in the view model on to whoever subscribes to
 * LiteratureItemSelected. The constructor binds a LiteratureMasterViewModel, hooks its
 * ItemSelected event and calls PopulateLiterature, sending any failure to Globals.HandleException.
 */
using System;

using designIT_Mobile.ViewModels;
using designIT_Mobile.Models;

using Xamarin.Forms;

namespace designIT_Mobile.Views.Literature
{
	public partial class LiteratureMasterView : ContentView
	{
        bool isRowEven = false;
        /// <summary>
        /// Invoking this with no subscriber throws a NullReferenceException, which OnItemSelected
        /// catches and hands to HandleException.
        /// </summary>
        public EventHandler<EventArgs<LiteratureItem>> LiteratureItemSelected;
        LiteratureMasterViewModel ViewModel;
		public LiteratureMasterView ()
		{
            try
            {
                InitializeComponent();

                ViewModel = new LiteratureMasterViewModel();
                this.BindingContext = ViewModel;

                ViewModel.ItemSelected += OnItemSelected;
                ViewModel.PopulateLiterature();
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

        }
        void LV_ItemAppearing(object sender, EventArgs e)
        {
            if(isRowEven == true)
                {
                    var c = (ViewCell)sender;
                    if (c.View != null)
                        c.View.BackgroundColor = (Color)Application.Current.Resources["CHH10"];
                }
                isRowEven = !isRowEven;
        }

        void OnItemSelected(object sender, EventArgs<LiteratureItem> e)
        {
            try
            {
                LiteratureItemSelected.Invoke(this, e.Value);
            }
            catch(Exception exc)
            {
                Globals.HandleException(exc);
            }

        }
        void Handle_GroupItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at once leaves no group row highlighted and lets the same row
            // be tapped again.
            this.lstGroups.SelectedItem = null;
        }
    }
}
