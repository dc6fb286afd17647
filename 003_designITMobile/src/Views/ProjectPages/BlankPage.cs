/*
 * Defines a page whose content is only an empty StackLayout.
 */
using Xamarin.Forms;

namespace designIT_Mobile.Views.ProjectPages
{
    public class BlankPage : ContentPage
    {
        public BlankPage()
        {
            Content = new StackLayout();
        }
    }
}
