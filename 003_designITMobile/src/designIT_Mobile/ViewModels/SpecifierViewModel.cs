using solsaFen.Members;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class SpecifierViewModel : BaseViewModel
    {
        private chhCS_Job mDesignITProject;

        public SpecifierViewModel(chhCS_Job inProject)
        {
            mDesignITProject = inProject;
        }

        public chhCS_Job TheProject { get => mDesignITProject; set => SetProperty(ref mDesignITProject, value); }
    }
}
