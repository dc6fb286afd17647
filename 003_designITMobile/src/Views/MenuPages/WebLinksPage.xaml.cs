/*
 * Content page whose whole layout comes from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.MenuPages
    {
	public partial class WebLinksPage : ContentPage
	{
		public WebLinksPage ()
		{
            InitializeComponent ();
		}
	}
}
