using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;

using solsaFen;
using Plugin.Messaging;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;

namespace designIT_Mobile.Views.Settings
{
	public partial class AboutPage : BaseContentPage
	{
        void Handle_Clicked(object sender, System.EventArgs e)
        {
            Globals.ShowLicence();
        }

        public AboutPage() : base(designITNavigationPage.eBackButtonStyle.Back)
		{
            // InitializeComponent loads the XAML and creates the named controls used below, such
            // as imgLogo and lblCopyright, so it must run before any of them are touched.
            InitializeComponent();
            Title = Constants.designITPhone_Title;
            NavigationPage.SetBackButtonTitle(this, Constants.Back);

            byte[] imageAsBytes = CALSAVIKImagery.CALSAVIKImagery.GetImageBytes("chh_logo_512.png", 0, -1, -1, 1);
            MemoryStream stream = new MemoryStream(imageAsBytes);
            // The factory builds a new stream over the same bytes on each call, so every load of
            // the image reads from the start of the data.
            imgLogo.Source = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
            string cr = "Copyright (C) YYYY Example Timber Ltd";
            cr = cr.Replace("(C)", "©");
            cr = cr.Replace("YYYY", DateTime.Now.Year.ToString());
            lblCopyright.Text = cr;
            lblVersion.Text = "Version: " + Constants.VersionNumber;

            //Address, website, email, phone
            lblWeb.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            lblWeb.FontAttributes = FontAttributes.Bold;
            // This constructor needs Globals.CurrentJobElement and its CurrentAnalysis to be set,
            // because the contact text for all three labels is read from it.
            lblWeb.Text = "Web: " + Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_WEB");
            lblWeb.LineBreakMode = LineBreakMode.NoWrap;
            // Each tappable label gets its own recognizer; the variable is only reused as a local
            // name for the next one.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += WeblinkTapped;
            lblWeb.GestureRecognizers.Add(tapGestureRecognizer);

            lblEmail.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            lblEmail.FontAttributes = FontAttributes.Bold;
            lblEmail.Text = "Email: " + Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_EMAIL");
            lblEmail.LineBreakMode = LineBreakMode.NoWrap;
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += SendEmail;
            lblEmail.GestureRecognizers.Add(tapGestureRecognizer);

            lblFreeCall.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            lblFreeCall.FontAttributes = FontAttributes.Bold;
            lblFreeCall.Text = "Freecall: " + Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_PHONE");
            lblFreeCall.LineBreakMode = LineBreakMode.NoWrap;
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += FreecallTapped;
            lblFreeCall.GestureRecognizers.Add(tapGestureRecognizer);

            // The description text is looked up by the current Globals.COUNTRY, so it follows
            // whatever country is active when the page is built.
            lblGibberish.Text = CALSAVIKExternal.GetString(Globals.COUNTRY, "SOFTWARE_DESC");
            lblGibberish.LineBreakMode = LineBreakMode.NoWrap;

        }

        async void WeblinkTapped(object sender, System.EventArgs e)
        {
            //Why go directly to browser when you can use a webView?
            WebView wv = new WebView();
            // The string converts implicitly to a URL web view source, and the key is read again
            // here, so the page opens the value current at tap time.
            wv.Source = Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_WEB");

            ContentPage c = new ContentPage() { Content = wv };
            // The page is pushed on this page's own navigation stack, so going back returns to the
            // about screen.
            await Navigation.PushAsync(c);
        }

        void FreecallTapped(object sender, System.EventArgs e)
        {
            var phone = CrossMessaging.Current.PhoneDialer;
            // On a device that cannot place calls, tapping does nothing.
            if (phone.CanMakePhoneCall)
                phone.MakePhoneCall(Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_PHONE"));
        }

        void SendEmail(object sender, System.EventArgs e)
        {
            var email = CrossMessaging.Current.EmailMessenger;
            // Opens a message to the contact address with a fixed subject and an empty body.
            email.SendEmail(Globals.CurrentJobElement.CurrentAnalysis.GetString("CONTACT_EMAIL"), "designIT query", "");
        }

        async void Register_Clicked(object sender, System.EventArgs e)
        {
            // The registration form is pushed on the application main page's navigation, not on
            // this page's.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new RegistrationForm(false, designITNavigationPage.eBackButtonStyle.Cancel));
        }

        async void Reset_Clicked(object sender, System.EventArgs e)
        {
           
            // Only an exact "Yes" continues; "No", or any other result such as dismissing the
            // sheet, leaves everything unchanged.
            string action = await DisplayActionSheet("Are you sure? This will re-start the app!", null, null, new string[] { "Yes", "No" });
            if (action == "Yes")
            {
                // The stored settings are strings, so the registration flag becomes the text
                // "false" and the advert version becomes "-1".
                designIT_Mobile.Helpers.DITSettings.Country = "";
                designIT_Mobile.Helpers.DITSettings.ProjectRegion = "";
                designIT_Mobile.Helpers.DITSettings.ProjectWindClass = "";
                designIT_Mobile.Helpers.DITSettings.ProjectSnowDetails = "";
                designIT_Mobile.Helpers.DITSettings.Registered = "false";
                designIT_Mobile.Helpers.DITSettings.ShowAdvert = "yes";
                designIT_Mobile.Helpers.DITSettings.AdvertVersion = "-1";
                Globals.ADVERT_READY_FOR_DISPLAY = false;
                var dir = Globals.GetDownloadsFolder();
                // File names are matched case-insensitively, so "Advert2.SVG" is deleted but
                // "logo.svg" and "advert.png" are kept.
                foreach (FileInfo FI in dir.GetFiles())
                {
                    if (FI.Name.EndsWith(".svg", StringComparison.OrdinalIgnoreCase) && FI.Name.StartsWith("advert", StringComparison.OrdinalIgnoreCase))
                    {
                        FI.Delete();
                    }
                }
                // The main page is replaced with a new LicencePage, so the app resumes from there
                // with the cleared settings.
                App.StartStopWatch();
                App.SetMainPage(new LicencePage(false));
            }
        }
    }
}
