/*
 * Code-behind for a page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.LoadingPages
{
	public partial class LoadingIndicatorPage1 : ContentPage
	{
		public LoadingIndicatorPage1()
		{
			InitializeComponent();
		}
	}
}
