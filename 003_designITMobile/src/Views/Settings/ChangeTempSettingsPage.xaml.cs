/*
 * Shows a ProjectDefaultsView for editing environment settings built from the current global ones.
 * A header bar sits above it and Cancel and Accept buttons sit below, all placed by a
 * RelativeLayout. Accept stores the view's NewSettings in Globals.CURRENT_ENVIRONMENT_SETTINGS and
 * raises TempSettingsPageClosed with true and the prior values given to the constructor. Cancel
 * raises it with false and null and leaves the global settings alone. Both then pop the main
 * page's navigation, so subscribers are told before the page leaves.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Views.ProjectPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;

using solsaFen;

namespace designIT_Mobile.Views.Settings
{
    public class ChangeTempSettingsPage : BaseContentPage
    {
        /// <summary>
        /// This is a plain delegate field rather than an event, so it is null when nobody has
        /// subscribed, and each call site checks for that.
        /// </summary>
        public EventHandler<TempSettingsEventArgs> TempSettingsPageClosed;

        ProjectDefaultsView mSettingsView;
        Button mbtnAccept;
        Button mbtnCancel;
        /// <summary>
        /// This is kept as received and handed back only on Accept, so the caller gets back the
        /// same dictionary it passed in.
        /// </summary>
        Dictionary<string, string> mPriorValues;

        public ChangeTempSettingsPage(Dictionary<string, string> PriorValues) : base(designITNavigationPage.eBackButtonStyle.Cancel)
        {
            mPriorValues = PriorValues;
            // The view edits this settings object; the global settings are only replaced when
            // Accept is pressed.
            DITEnvironmentSettings Env = new DITEnvironmentSettings(Globals.CURRENT_ENVIRONMENT_SETTINGS);
            mSettingsView = new ProjectDefaultsView(Env);
            var relLayout = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var stk1 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                BackgroundColor = (Color)Application.Current.Resources["CHH100"]
            };
            stk1.Children.Add(new Label()
            {
                Text = "Change settings",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = (Color)Application.Current.Resources["CHH10"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });

            relLayout.Children.Add(stk1, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => parent.Width), Constraint.Constant(60));
            // The layout splits the parent height into a 60-unit header, the settings view and a
            // 60-unit button strip. With an 800-unit parent, the view spans 60 to 740 and the
            // buttons 740 to 800.
            relLayout.Children.Add(mSettingsView, Constraint.Constant(0), Constraint.Constant(60), Constraint.RelativeToParent((parent) => parent.Width), Constraint.RelativeToParent((parent) => parent.Height - 120));
            var grdButtons = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
            };
            grdButtons.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grdButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            // One auto-height row and two equal star columns put Cancel on the left in column 0
            // and Accept on the right in column 1.
            grdButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            relLayout.Children.Add(grdButtons, Constraint.Constant(0), Constraint.RelativeToParent((parent) => parent.Height - 60), Constraint.RelativeToParent((parent) => parent.Width), Constraint.Constant(60));
            mbtnAccept = new Button() { Text = "Accept", WidthRequest = 150, Style = (Style)Application.Current.Resources["calsavikButton"] };
            mbtnCancel = new Button() { Text = "Cancel", WidthRequest = 150, Style = (Style)Application.Current.Resources["calsavikButton"] };
            mbtnAccept.Clicked += MbtnAccept_Clicked;
            mbtnCancel.Clicked += MbtnCancel_Clicked;
            grdButtons.Children.Add(mbtnCancel, 0, 0);
            grdButtons.Children.Add(mbtnAccept, 1, 0);

            Content = relLayout;

        }

        async void MbtnCancel_Clicked(object sender, EventArgs e)
        {
            if (TempSettingsPageClosed != null)
            {
                // False with null prior values tells the subscriber that nothing was applied.
                TempSettingsPageClosed(this, new TempSettingsEventArgs(false, null));
            }
            // This pops the application main page's navigation stack, so the page is expected to
            // have been pushed there.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
        }

        async void MbtnAccept_Clicked(object sender, EventArgs e)
        {
            // The global is assigned before the event is raised, so subscribers already see the
            // new settings.
            Globals.CURRENT_ENVIRONMENT_SETTINGS = mSettingsView.NewSettings;
            if (TempSettingsPageClosed != null)
            {
                TempSettingsPageClosed(this, new TempSettingsEventArgs(true, mPriorValues));
            }
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The combos are loaded again each time the page appears, not once in the constructor.
            mSettingsView.LoadCombos();
        }
    }
}
