/*
 * Health and safety page that shows the logo and renders the HEALTH_SAFETY resource through an
 * InformationView with no heading. It then adds safety data sheet buttons chosen by
 * Globals.COUNTRY: three for New Zealand, two for Australia and none for any other country. Each
 * button opens its PDF by pushing a ViewPDFPage, given the file name and this page, onto the
 * navigation stack of the application's main page.
 */
using Xamarin.Forms;

using solsaFen;
using static designIT_Mobile.CustomControls.designITNavigationPage;

using designIT_Mobile.Models;

namespace designIT_Mobile.Views.MenuPages
{
    public class OHSPage : BaseContentPage
    {
        public OHSPage(eBackButtonStyle backbuttonstyle)
            : base(backbuttonstyle)
        {
            ShowLogo = true;

            Title = Constants.Health_And_Safety;

            // This padding of 10 adds to the InformationView's own padding of 5.
            StackLayout outerSL = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 10
            };

            // An empty heading means InformationView adds no title bar, leaving the page Title as
            // the only heading.
            InformationView ViewHealthSafety = new InformationView(new System.Collections.Generic.List<string> { "HEALTH_SAFETY" }, "");

            outerSL.Children.Add(ViewHealthSafety);


            // Add the SDS docs
            if (Globals.COUNTRY == calsavikEnumCountry.NewZealand)
            {
                // Button labels are literal strings rather than resource lookups, and each click
                // builds a fresh ViewPDFPage.
                Button btnSDSTreatedLVL = new Button()
                {
                    Text = "Daltenia LVL SDS H1.2 Treated LVL and hyJOIST",
                    Style = (Style)Application.Current.Resources["calsavikButton"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // PushAsync is not awaited, so the handler returns before navigation completes.
                // The push goes through Application.Current.MainPage rather than this page's own
                // Navigation.
                btnSDSTreatedLVL.Clicked += (s, e) =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ViewPDFPage("chhlvl_sds_h1_2_nz.pdf", this));
                };
                outerSL.Children.Add(btnSDSTreatedLVL);

                Button btnSDSUntreatedLVL = new Button()
                {
                    Text = "Daltenia LVL SDS Untreated LVL and hyJOIST",
                    Style = (Style)Application.Current.Resources["calsavikButton"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                btnSDSUntreatedLVL.Clicked += (s, e) =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ViewPDFPage("chhlvl_sds_untreated_nz.pdf", this));
                };
                outerSL.Children.Add(btnSDSUntreatedLVL);

                Button btnSDSLOSPLVL = new Button()
                {
                    Text = "Daltenia LVL SDS H3.1 LOSP Treated LVL & hyJOIST",
                    Style = (Style)Application.Current.Resources["calsavikButton"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                btnSDSLOSPLVL.Clicked += (s, e) =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ViewPDFPage("chhlvl_sds_losp_nz.pdf", this));
                };
                outerSL.Children.Add(btnSDSLOSPLVL);
            }
            // This is a separate if rather than an else-if, but COUNTRY holds one value, so at
            // most one group of buttons is added.
            if (Globals.COUNTRY == calsavikEnumCountry.Australia)
            {
                Button btnSDSTreated3MLVP = new Button()
                {
                    Text = "SDS H2s Treated LVL and hyJOIST",
                    Style = (Style)Application.Current.Resources["calsavikButton"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                btnSDSTreated3MLVP.Clicked += (s, e) =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ViewPDFPage("chhlvl_sds_ h2s_aus.pdf", this));
                };
                outerSL.Children.Add(btnSDSTreated3MLVP);                                

                Button btnSDSUntreatedLVL = new Button()
                {
                    Text = "SDS Untreated Untreated Plywood, LVL & hyJOIST",
                    Style = (Style)Application.Current.Resources["calsavikButton"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                btnSDSUntreatedLVL.Clicked += (s, e) =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new ViewPDFPage("chhlvl_sds_untreated_aus.pdf", this));
                };
                outerSL.Children.Add(btnSDSUntreatedLVL);
            }

            // The stack is set as Content directly, without a scroll view around it, so long text
            // scrolls only inside the InformationView's own scroll view.
            Content = outerSL;
        }
        
        
    }    
}
