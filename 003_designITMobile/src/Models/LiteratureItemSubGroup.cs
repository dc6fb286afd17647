/*
 * Literature sub-group holding its parent group's Id, its own Id and text; the constructor creates
 * Items, so it starts empty, not null.
 */
using System.Collections.ObjectModel;

namespace designIT_Mobile.Models
{
    public class LiteratureItemSubGroup
    {
        public string GroupId { get; set; }
        public string SubGroupId { get; set; }
        public string SubGrouptext { get; set; }
        public ObservableCollection<LiteratureItem> Items { get; set; }

        public LiteratureItemSubGroup()
        {
            Items = new ObservableCollection<LiteratureItem>();
        }
    }
}
