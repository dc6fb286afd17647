/*
 * Holds one text value, StartDeadLoad, which raises change notifications, plus a cached ClearText
 * command that resets it to an empty string.
 */
using designIT_Mobile.Helpers;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class DummyViewModel:ObservableObject
    {
        private string mStartDeadLoad;
        private Command mClearText;
        public string StartDeadLoad
        {
            get { return mStartDeadLoad; }
            set { SetProperty(ref mStartDeadLoad, value); }
        }
        public Command ClearText
        {
            get
            {
                return mClearText ?? (mClearText = new Command(() =>
                {
                    this.StartDeadLoad = string.Empty;
                }));
            }
        }
    }
}
