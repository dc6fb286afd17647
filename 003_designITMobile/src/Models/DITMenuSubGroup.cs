/*
 * Menu sub-group holding its parent group's Id, its own Id and text; the constructor creates
 * Items, so it starts empty, not null.
 */
using System.Collections.ObjectModel;

namespace designIT_Mobile.Models
{
    public class DITMenuSubGroup
    {
        public string GroupId { get; set; }
        public string SubGroupId { get; set; }
        public string SubGrouptext { get; set; }
        public ObservableCollection<DITMenuItem> Items { get; set; }

        public DITMenuSubGroup()
        {
            Items = new ObservableCollection<DITMenuItem>();
        }
        
    }
}
