/*
 * Content view that loads its XAML layout, then sets the NavigationPage back-button title attached
 * to itself to the shared Constants.Back text.
 */
using designIT_Mobile.Models;

using Xamarin.Forms;


namespace designIT_Mobile.Views.MenuPages
{
    public partial class DITMenuItemView : ContentView
    {
        public DITMenuItemView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, designIT_Mobile.Models.Constants.Back);
        }

        public void DisplayScreen(DITMenuItem LitItm)
        {

        }
    }
}
