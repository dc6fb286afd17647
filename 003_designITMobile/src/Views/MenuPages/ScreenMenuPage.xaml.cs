/*
 * Shows a grouped menu built from a list of DITMenuGroup and opens a SimpleContentPage for
 * whichever item is picked. The constructor passes the groups to a DITMenuMasterView, makes it the
 * page content and subscribes to its LiteratureSelected event. OnMenuSelected then pushes a page
 * for the chosen item. Failures while appearing or navigating go to Globals.HandleException.
 */
using System;
using System.Collections.Generic;

using designIT_Mobile.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Windows.Input;

using designIT_Mobile.Views.Settings;

namespace designIT_Mobile.Views.MenuPages
    {
    public class ScreenMenuPage : BaseContentPage
        {
        private DITMenuItemView mDITMenuItemView;

        public ScreenMenuPage(List<DITMenuGroup> AllGroups) : base(CustomControls.designITNavigationPage.eBackButtonStyle.Back)
            {
            DITMenuMasterView NewDITMenuMasterView = new DITMenuMasterView(AllGroups);
            NewDITMenuMasterView.LiteratureSelected += OnMenuSelected;
            mDITMenuItemView = new DITMenuItemView();
            Content = NewDITMenuMasterView;
            }

        protected override void OnAppearing()
            {
            try
                {
                base.OnAppearing();
                }
            catch (Exception exc)
                {
                Globals.HandleException(exc);
                }
            }

        private async void OnMenuSelected(object sender, EventArgs<DITMenuItem> e)
            {
            try
                {
                DITMenuItem ThisItem = e.Value;
                // Items whose Screen is the empty string are ignored, so selecting them does
                // nothing.
                if (ThisItem.Screen != "")
                    await Navigation.PushAsync(new SimpleContentPage(ThisItem, CustomControls.designITNavigationPage.eBackButtonStyle.Back, ""));
                }
            catch (Exception exc)
                {
                Globals.HandleException(exc);
                }
            }

        public ICommand NavigationCommand
            {
            get;
            }

        private void NavigationCommandToInfo()
            {
            Navigation.PushAsync(new AboutPage());
            }
        }
    }
