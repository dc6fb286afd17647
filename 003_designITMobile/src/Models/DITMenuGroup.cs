/*
 * Named, observable collection of menu sub-groups that starts empty; the constructor sets only the
 * group's Id and its display text.
 */
using System.Collections.ObjectModel;

namespace designIT_Mobile.Models
{
    public class DITMenuGroup : ObservableCollection<DITMenuSubGroup>
    {
        public string Id { get; set; }
        public string Grouptext { get; set; }

        public DITMenuGroup(string id, string grouptext)
        {
            { 
                var withBlock = this;
                withBlock.Id = id;
                withBlock.Grouptext = grouptext;
            }
        }
        
    }
}
