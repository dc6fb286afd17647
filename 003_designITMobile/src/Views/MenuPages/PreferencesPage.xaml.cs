using calsavikService;
using solsaFen;

using Xamarin.Forms;
using designIT_Mobile.ViewModels;
using designIT_Mobile.CustomControls.EntryWithKeyboard;
using designIT_Mobile.GeneralPopups;
using solsaFen.Members;


using designIT_Mobile.CustomControls.emptyGrids;
using designIT_Mobile.CustomControls.designITNavigationPage;
using designIT_Mobile.CustomControls.comboBoxText;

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
