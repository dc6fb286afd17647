/*
 * Menu entry built on BaseDataObject, adding an icon and a menu type defaulting to NewProject.
 */
namespace designIT_Mobile.Models
{
    public class HomeMenuItem : BaseDataObject
    {
        public HomeMenuItem()
        {
            MenuType = eMenuType.NewProject;
        }

        public eMenuType MenuType { get; set; }
        public string Icon { get; set; }
    }
}
