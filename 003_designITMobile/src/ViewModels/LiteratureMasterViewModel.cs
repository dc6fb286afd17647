/*
 * Holds the literature groups shown in the master list and turns a chosen literature item into an
 * ItemSelected event for subscribers. PopulateLiterature loads every group from
 * LiteratureItemGroup.AllGroups into Groups, whose setter raises the change notification.
 */
using System;
using System.Collections.ObjectModel;
using designIT_Mobile.Models;
using Xamarin.Forms;


namespace designIT_Mobile.ViewModels
{
    public class LiteratureMasterViewModel:BaseViewModel
    {


        public EventHandler<EventArgs<LiteratureItem>> ItemSelected;
        Command mViewLiterature;
        ObservableCollection<LiteratureItemGroup> mGroups { get; set; }

        public LiteratureMasterViewModel()
        {

        }

        public ObservableCollection<LiteratureItemGroup> Groups
        {
            get { return mGroups; }
            set
            {
                mGroups = value;
                OnPropertyChanged("Groups");
            }
        }
        public Command ViewLiterature
        {
            get
            {
                // Created on first read and cached. The command parameter is the chosen
                // LiteratureItem, which is handed to ItemSelected as is.
                return mViewLiterature ?? (mViewLiterature = new Command<LiteratureItem>((LiteratureItem taskobject) =>
                {
                    ItemSelected.Invoke(this, taskobject); //raise the event
                }));
            }
        }
        public void PopulateLiterature( )
        {
            Groups = new ObservableCollection<LiteratureItemGroup>(LiteratureItemGroup.AllGroups());

        }

    }
}
