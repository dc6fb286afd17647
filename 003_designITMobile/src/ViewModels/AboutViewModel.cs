/*
 * Gives the About screen its title and a command that opens a fixed web page through the platform
 * URI launcher.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
