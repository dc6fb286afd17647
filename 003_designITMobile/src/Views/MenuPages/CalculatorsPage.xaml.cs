/*
 * Code-behind for a XAML content page whose constructor only loads the page's markup through
 * InitializeComponent.
 */
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.ProjectPages;
using solsaFen;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using CALSAVIKImagery;

using Xamarin.Forms;

namespace designIT_Mobile.Views.MenuPages
{
    public partial class CalculatorsPage : ContentPage
    {
        public CalculatorsPage()
        {
            InitializeComponent();
        }
    }
}
