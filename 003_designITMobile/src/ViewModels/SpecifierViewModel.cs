/*
 * View model exposing one job as TheProject; the constructor stores it directly, while later
 * assignments go through the base class SetProperty.
 */
using solsaFen.Members;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class SpecifierViewModel : BaseViewModel
    {
        private calsavikCS_Job mDesignITProject;

        public SpecifierViewModel(calsavikCS_Job inProject)
        {
            mDesignITProject = inProject;
        }

        public calsavikCS_Job TheProject { get => mDesignITProject; set => SetProperty(ref mDesignITProject, value); }
    }
}
