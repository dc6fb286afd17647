/*
 * Shows product information for a text key. A bold header is read with the key plus "_HDR",
 * followed by a blank spacer label and then the body read with the key itself, both through
 * CALSAVIKExternal.GetString for the current country.
 */
using solsaFen;
using Xamarin.Forms;

namespace designIT_Mobile.Views.InstallationNotes {
    public class ProductInfoPage : ContentPage {
        public ProductInfoPage(string Context) {
            var tmplayout = new StackLayout();
            tmplayout.Padding = (Thickness)10;
            var lbl_context = new Label() { 
                Text = CALSAVIKExternal.GetString( Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryEnum , Context + "_HDR" ) , 
                FontAttributes = FontAttributes.Bold };
            tmplayout.Children.Add( lbl_context );
            var lbl_blank = new Label() { Text = ""};
            tmplayout.Children.Add( lbl_blank );
            var lbl_info = new Label() {
                Text = CALSAVIKExternal.GetString( Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryEnum , Context ) };
            tmplayout.Children.Add( lbl_info );
            Content = tmplayout;
        }
    }
}
