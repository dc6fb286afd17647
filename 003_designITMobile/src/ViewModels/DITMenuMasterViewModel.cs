/*
 * Holds the menu groups shown in the master menu and turns a tapped menu item into an ItemSelected
 * event for whoever subscribed. PopulateMenus copies a list into Groups, whose setter raises the
 * change notification so the bound list refreshes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using designIT_Mobile.Models;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
    public class DITMenuMasterViewModel: BaseViewModel
    {
        public EventHandler<EventArgs<DITMenuItem>> ItemSelected;
        Command mViewScreen;
        ObservableCollection<DITMenuGroup> mGroups { get; set; }

        public DITMenuMasterViewModel()
        {

        }

        public ObservableCollection<DITMenuGroup> Groups
        {
            get { return mGroups; }
            set
            {
                mGroups = value;
                OnPropertyChanged("Groups");
            }
        }
        public Command ViewScreen
        {
            get
            {
                // Created on first read and cached, so bindings reuse one command. Its parameter
                // is the tapped DITMenuItem, which is passed unchanged to the ItemSelected
                // subscribers.
                return mViewScreen ?? (mViewScreen = new Command<DITMenuItem>((DITMenuItem taskobject) =>
                {
                    ItemSelected.Invoke(this, taskobject); //raise the event
                }));
            }
        }
        public void PopulateMenus(List<DITMenuGroup> AllGroups )
        {
            Groups = new ObservableCollection<DITMenuGroup>(AllGroups);

        }

    }
}
