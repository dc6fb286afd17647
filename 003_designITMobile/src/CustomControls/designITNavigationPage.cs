using Xamarin.Forms;

namespace designIT_Mobile.CustomControls
{
    /// <summary>
    /// What a page tells the navigation bar about itself.
    /// </summary>
    public interface INavigationActionBarConfig
    {
        designITNavigationPage.eBackButtonStyle BackButtonStyle { get; set; }
    }

    /// <summary>
    /// The app's navigation page: each page it shows says what its back button does.
    /// A page whose back button style is None has no back button.
    /// </summary>
    public class designITNavigationPage : NavigationPage
    {
        public enum eBackButtonStyle { None, Back, Continue, Cancel, Discard }

        public designITNavigationPage(Page root) : base(root)
        {
            BarBackgroundColor = (Color)Application.Current.Resources["CALSAVIK100"];
            BarTextColor = Color.White;
            // The root page is never pushed, so the Pushed handler would not reach it; it gets its
            // back button setting here.
            ConfigureActionBar(root);
            Pushed += (sender, e) => ConfigureActionBar(e.Page);
        }

        private static void ConfigureActionBar(Page page)
        {
            if (page is INavigationActionBarConfig config)
            {
                // Pages that do not implement the interface are left alone and keep the navigation
                // page's default back button.
                page.SetValue(HasBackButtonProperty, config.BackButtonStyle != eBackButtonStyle.None);
            }
        }
    }
}
