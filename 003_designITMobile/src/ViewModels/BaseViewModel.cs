/*
 * Base view model holding busy, title and icon state, each setter passing its value through the
 * inherited SetProperty so bound views can be told of changes.
 */
using designIT_Mobile.Helpers;

namespace designIT_Mobile.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        public const string IconPropertyName = "Icon";

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { _ = SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { _ = SetProperty(ref title, value); }
        }

        string icon = null;
        public string Icon {
            get => icon; 
            // Passes IconPropertyName explicitly, so renaming Icon means keeping that constant in
            // step.
            set => SetProperty(ref icon, value, IconPropertyName); }
    }
}
