/*
 * Wraps one job object for binding. TheProject returns it and replaces it through the base class's
 * SetProperty.
 */
using solsaFen.Members;

namespace designIT_Mobile.ViewModels
{
  public class ProjectDetailsViewModel : BaseViewModel
  {
    calsavikCS_Job mDesignITProject;

    public ProjectDetailsViewModel(calsavikCS_Job inProject)
    {
      mDesignITProject = inProject;
    }

    public calsavikCS_Job TheProject
    {
      get { return mDesignITProject; }
      set
      {
        SetProperty(ref mDesignITProject, value);
      }
    }

  }//EoC
}//EoN
