/*
 * Code-behind for a XAML content page whose constructor does nothing beyond loading its markup
 * through InitializeComponent.
 */
using solsaFen;

using Xamarin.Forms;
using designIT_Mobile.ViewModels;
using solsaFen.Members;


using static designIT_Mobile.CustomControls.designITNavigationPage;

namespace designIT_Mobile.Views.MenuPages
{
    public partial class PreferencesPage : ContentPage
    {
        public PreferencesPage()
        {
            InitializeComponent();
        }
    }
}
