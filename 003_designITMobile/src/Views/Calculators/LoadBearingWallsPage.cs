/*
 * Displays a page whose only content is a single static welcome label, with no view model and no
 * inputs.
 */
using solsaFen;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public class LoadBearingWallsPage : ContentPage
    {
        public LoadBearingWallsPage()
        {
            Content = new StackLayout
            {
                Children = {
                    new Label { Text = "Welcome to Xamarin Forms!" }
                }
            };
        }
    }
}
