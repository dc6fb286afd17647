using solsaFen.Members;

namespace designIT_Mobile.ViewModels
{
  public class ProjectDetailsViewModel : BaseViewModel
  {
    chhCS_Job mDesignITProject;

    public ProjectDetailsViewModel(chhCS_Job inProject)
    {
      mDesignITProject = inProject;
    }

    public chhCS_Job TheProject
    {
      get { return mDesignITProject; }
      set
      {
        SetProperty(ref mDesignITProject, value);
      }
    }

  }//EoC
}//EoN
