/*
 * Shows a job's members as a bindable list and passes a tapped member on to the subscriber of
 * ItemDetailSelected. LoadItems copies the job's Members into Items with a single ReplaceRange.
 * DeleteMember removes the member from the job's collection only, so Items reflects the removal
 * after LoadItems runs again.
 */
using solsaFen.Engineering_Simple;
using solsaFen.Members;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using designIT_Mobile.Helpers;


namespace designIT_Mobile.ViewModels
{
  public class ProjectMembersViewModel : ObservableObject
  {
    public ObservableRangeCollection<calsavikCS_MemberBase> Items { get; set; }
    calsavikCS_Job mProject;

    public bool IsBusy = false;
    public EventHandler<EventArgs<calsavikCS_MemberBase>> ItemDetailSelected;

    Command mViewMember;

    public ProjectMembersViewModel(calsavikCS_Job inProject)
    {
      mProject = inProject;
      Items = new ObservableRangeCollection<calsavikCS_MemberBase>();
    }
    public void LoadItems()
    {
      try
      {
        IsBusy = true;
        ObservableRangeCollection<calsavikCS_MemberBase> list = new ObservableRangeCollection<calsavikCS_MemberBase>();

        Items.Clear();

        foreach (calsavikCS_MemberBase member in mProject.Members)
        {
          list.Add(member);
        }

        Items.ReplaceRange(list);

        IsBusy = false;
      }
      catch (Exception ex)
      {
        // Exceptions go to the global handler and are not rethrown to the caller.
        Globals.HandleException(ex);
      }
    }//EoM

    public void DeleteMember(calsavikCS_MemberBase member)
    {
      mProject.Members.Remove(member);
    }

    public Command ViewMember
    {
      // The command is created on first access and cached. Its parameter is the member supplied by
      // the binding, and the event is raised with this view model as sender.
      get { return mViewMember ?? (mViewMember = new Command<calsavikCS_MemberBase>((taskobject) => ItemDetailSelected?.Invoke(this, taskobject))); }
    }


  }
}
