/*
 * Shows the licence text in a scroll area above Decline and Accept. Accept checks OnResume first,
 * then whether the first settings are still needed, then the device idiom. Every path except the
 * return replaces the app's main page, and the phone and tablet paths make fresh environment
 * settings before building their root page.
 */
using System;
using Xamarin.Forms;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Views.MenuPages;
using designIT_Mobile.Views.MenuPagesPhone;
using designIT_Mobile.Views.Settings;
using galriTia;

namespace designIT_Mobile.Views
{
    /// <summary>
    /// The app's first page: the licence agreement, which must be accepted to go on. On a first run acceptance
    /// leads to the choice of country and the default settings, else to the main menu. Shown again (OnResume), acceptance returns to where the user was.
    /// </summary>
    public class LicencePage : ContentPage
    {
        /// <summary>
        /// Set by the constructor, and set again by ShowLicence's initializer; when true, Accept
        /// only closes this modal page.
        /// </summary>
        public bool OnResume { get; set; }

        public LicencePage(bool ShownAgain)
        {
            Title = "Licence agreement";
            OnResume = ShownAgain;
            Label licence = new Label
            {
                Text = calsavikStaticProcedures.designITLicenceAgreement(true),
                LineBreakMode = LineBreakMode.WordWrap
            };
            Button accept = new Button { Text = "Accept", Style = (Style)Application.Current.Resources["calsavikButton"], HorizontalOptions = LayoutOptions.FillAndExpand };
            accept.Clicked += Accept_Clicked;
            Button decline = new Button { Text = "Decline", Style = (Style)Application.Current.Resources["calsavikButton"], HorizontalOptions = LayoutOptions.FillAndExpand };
            decline.Clicked += Decline_Clicked;
            Content = new StackLayout
            {
                Padding = 10,
                Children =
                {
                    new ScrollView { Content = licence, VerticalOptions = LayoutOptions.FillAndExpand },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { decline, accept } }
                }
            };
        }

        private async void Accept_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Checked first, so a licence shown again never leads on to the settings or the
                // menus.
                if (OnResume)
                {
                    await Navigation.PopModalAsync();
                }
                else if (DITEnvironmentSettings.NeedGetDefaultSettings())
                {
                    // the first settings are for a country: New Zealand unless Australia is chosen
                    if (string.IsNullOrWhiteSpace(DITSettings.Country))
                    {
                        // A dismissed sheet gives null, which is stored as an empty string; new
                        // settings are then made, which also drops Globals' cached screens and
                        // menus, so they are rebuilt for the chosen country.
                        DITSettings.Country = await DisplayActionSheet("Country", null, null, "New Zealand", "Australia") ?? "";
                        Globals.CURRENT_ENVIRONMENT_SETTINGS = new DITEnvironmentSettings();
                    }
                    // The whole navigation stack is replaced, so there is no way back to the
                    // licence from the settings.
                    App.SetMainPage(new designITNavigationPage(new SettingsPage(true, designITNavigationPage.eBackButtonStyle.None)));
                }
                else if (Device.Idiom == TargetIdiom.Phone)
                {
                    // New settings from the saved ones, which also clear the cached screens and
                    // menus before the phone root page builds them.
                    Globals.CURRENT_ENVIRONMENT_SETTINGS = new DITEnvironmentSettings();
                    App.SetMainPage(new designITNavigationPage(new PhoneRootPage(designITNavigationPage.eBackButtonStyle.Back, true)));
                }
                else
                {
                    Globals.CURRENT_ENVIRONMENT_SETTINGS = new DITEnvironmentSettings();
                    App.SetMainPage(new designITNavigationPage(new RootPage1(true)));
                }
            }
            catch (Exception ex)
            {
                // An exception that escaped this async void handler would be rethrown on the UI
                // context, so every failure here is shown as an alert instead.
                Globals.HandleException(ex);
            }
        }

        private void Decline_Clicked(object sender, EventArgs e)
        {
            // Declining only shows a message and the page stays, so the app goes no further until
            // Accept is pressed.
            Globals.MessageBox("designIT can only be used once its licence agreement is accepted.", Title);
        }
    }
}
