/*
 * Base page that gives each screen a common look and a toolbar built from its Show flags. The
 * constructor sets the iOS safe area, the background colour and the back-button title, and creates
 * the five commands. ReloadIcons rebuilds the toolbar each time the page appears, and again when a
 * project page opened from it raises ProjectClosed. Each toolbar command pushes a new page onto
 * the page's navigation stack.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Services;

namespace designIT_Mobile.Views
{
    public class BaseContentPage : ContentPage, INavigationActionBarConfig
    {
        /// <summary>
        /// The Show flags are read only in ReloadIcons, so changing one takes effect on the next
        /// appearance or ReloadIcons call.
        /// </summary>
        public bool ShowLogo { get; set; }
        public bool ShowMenu { get; set; }
        public bool ShowProject { get; set; }
        /// <summary>
        /// Holds the top plus bottom safe-area inset, written by OnPropertyChanged; for example,
        /// insets of 44 and 34 give 78.
        /// </summary>
        public double YInsets { get; set; }
        public bool ShowIJoistInfo { get; set; }
        public bool ShowSolidInfo { get; set; }

        public ICommand NavigationCommand { private set; get; }
        private void NavigationCommandToInfo() { Navigation.PushAsync(new Views.Settings.AboutPage()); }

        public ICommand GotoProjectCommand { private set; get; }
        private void GotoProjectCommandToInfo() { OpenProject(); }

        public ICommand IJoistInfoCommand { private set; get; }
        private void IJoistInfoCommandCommandToInfo() { Navigation.PushAsync(new Views.InstallationNotes.ProductInfoPage("IJOIST_INFO")); }

        public ICommand SolidInfoCommand { private set; get; }
        private void SolidInfoCommandCommandToInfo() { Navigation.PushAsync(new Views.InstallationNotes.ProductInfoPage("SOLID_INFO")); }

        public ICommand SlideOutCommand { private set; get; }
        public designITNavigationPage.eBackButtonStyle BackButtonStyle { get; set; }
        /// <summary>
        /// Pushes a new root page with a Back button style each time, so repeated taps stack more
        /// root pages.
        /// </summary>
        private void SlideOutCommandToInfo()
        {
            Navigation.PushAsync(new Views.MenuPagesPhone.PhoneRootPage(designITNavigationPage.eBackButtonStyle.Back, false));
        }


        public BaseContentPage(designITNavigationPage.eBackButtonStyle backbuttonstyle)
        {
            this.On<iOS>().SetUseSafeArea(true);
            BackgroundColor = (Color)App.Current.Resources["MediumBackgroundColor"];
            BackButtonStyle = backbuttonstyle;
            // Only the Back and Continue styles set a title; any other style leaves the platform's
            // default back title.
            if (backbuttonstyle == designITNavigationPage.eBackButtonStyle.Back)
                NavigationPage.SetBackButtonTitle(this, "Back");
            else if (backbuttonstyle == designITNavigationPage.eBackButtonStyle.Continue)
                NavigationPage.SetBackButtonTitle(this, "Continue");
            NavigationCommand = new Command(NavigationCommandToInfo);
            GotoProjectCommand = new Command(GotoProjectCommandToInfo);
            SlideOutCommand = new Command(SlideOutCommandToInfo);
            IJoistInfoCommand = new Command(IJoistInfoCommandCommandToInfo);
            SolidInfoCommand = new Command(SolidInfoCommandCommandToInfo);
        }

        protected void OpenProject()
        {
            // This runs from the project toolbar item, which ReloadIcons adds only while
            // CurrentJob is not null.
            ProjectPages.ProjectPage AdvProjectPage = new ProjectPages.ProjectPage(Globals.CurrentJobElement.CurrentJob, ProjectPages.ProjectPage.ProjectMode.Open, designITNavigationPage.eBackButtonStyle.Back);
            // The subscription lets this page rebuild its toolbar when the project page closes, so
            // the project icon disappears if the current job was cleared.
            AdvProjectPage.ProjectClosed += ProjectClosed;
            Navigation.PushAsync(AdvProjectPage);
        }

        protected override void OnAppearing()
        {
            // Rebuilding on every appearance keeps the icons matched to the current job and flags
            // after returning from a pushed page.
            ReloadIcons();
            base.OnAppearing();
        }

        private void ProjectClosed(object sender, EventArgs e)
        {
            ReloadIcons();
        }

        protected void ReloadIcons()
        {
            // Clearing first stops repeated calls from adding duplicate items. Items are then
            // added in a fixed order: project, about, house, I-joist info, solid info.
            ToolbarItems.Clear();
            if ((ShowProject) && (Globals.CurrentJobElement.CurrentJob != null))
            {
                var projectitem = new ToolbarItem();
                projectitem.Icon = "projects.png";
                projectitem.Command = GotoProjectCommand;
                ToolbarItems.Add(projectitem);
            }
            if (ShowLogo)
            {
                var aboutitem = new ToolbarItem();
                aboutitem.Icon = "about.png";
                aboutitem.Command = NavigationCommand;
                ToolbarItems.Add(aboutitem);
            }
            if (ShowMenu)
            {
                var menuitem = new ToolbarItem();
                menuitem.Icon = "house.png";
                menuitem.Command = SlideOutCommand;
                ToolbarItems.Add(menuitem);
            }
            if (ShowIJoistInfo)
            {
                var menuitem = new ToolbarItem();
                menuitem.Icon = "ijoistinfo.png";
                menuitem.Command = IJoistInfoCommand;
                ToolbarItems.Add(menuitem);
            }
            if (ShowSolidInfo)
            {
                var menuitem = new ToolbarItem();
                menuitem.Icon = "solidinfo.png";
                menuitem.Command = SolidInfoCommand;
                ToolbarItems.Add(menuitem);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // The safe-area insets arrive through a property change, so YInsets stays at zero
            // until this notification fires.
            if (propertyName == "SafeAreaInsets")
            {
                var insets = this.On<iOS>().SafeAreaInsets();
                YInsets = insets.VerticalThickness;
            }
        }
    }
}
