/*
 * Observable group of literature sub-groups with an Id and text; AllGroups fills the shared
 * Globals list on first use while it is null, then returns that same list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace designIT_Mobile.Models
{
    public class LiteratureItemGroup : ObservableCollection<LiteratureItemSubGroup>
    {
        
        public string Id { get; set; }
        public string Grouptext { get; set; }
        public static List<LiteratureItemGroup> AllGroups()
        {
            if (Globals.LITERATUREITEMGROUPS == null)
                Globals.PopulateLiterature();
            return  Globals.LITERATUREITEMGROUPS;
        }
    }
}
