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
    public ObservableRangeCollection<chhCS_MemberBase> Items { get; set; }
    chhCS_Job mProject;

    public bool IsBusy = false;
    public EventHandler<EventArgs<chhCS_MemberBase>> ItemDetailSelected;

    Command mViewMember;

    public ProjectMembersViewModel(chhCS_Job inProject)
    {
      mProject = inProject;
      Items = new ObservableRangeCollection<chhCS_MemberBase>();
    }
    public void LoadItems()
    {
      try
      {
        IsBusy = true;
        ObservableRangeCollection<chhCS_MemberBase> list = new ObservableRangeCollection<chhCS_MemberBase>();

        Items.Clear();

        foreach (chhCS_MemberBase member in mProject.Members)
        {
          list.Add(member);
        }

        Items.ReplaceRange(list);

        IsBusy = false;
      }
      catch (Exception ex)
      {
        Globals.HandleException(ex);
      }
    }//EoM

    public void DeleteMember(chhCS_MemberBase member)
    {
      mProject.Members.Remove(member);
    }

    public Command ViewMember
    {
      get { return mViewMember ?? (mViewMember = new Command<chhCS_MemberBase>((taskobject) => ItemDetailSelected?.Invoke(this, taskobject))); }
    }


  }
}
