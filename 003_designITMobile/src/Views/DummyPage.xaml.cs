/*
 * XAML page whose constructor loads its markup and binds it to a new DummyViewModel. Its button
 * click handler does nothing.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using designIT_Mobile.ViewModels ;

 namespace designIT_Mobile.Views
{
	
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class DummyPage : ContentPage
	{
		designIT_Mobile.ViewModels.DummyViewModel VM;
		public DummyPage ()
		{
			InitializeComponent ();
			VM = new designIT_Mobile.ViewModels.DummyViewModel(); 
			this.BindingContext = VM;
		}
		void Button_Clicked(object sender, EventArgs e)
		{
		}
	}
}
