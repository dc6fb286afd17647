/*
 * Builds the app's landing menu as a single-column grid of colored buttons, each of which pushes
 * another page onto the navigation stack. The constructor only records whether the full main menu
 * or a shorter four-item variant is wanted. The grid itself is rebuilt in OnSizeAllocated whenever
 * the allocated size changes, and that pass also swaps the background image between landscape and
 * portrait. CreateMenuItem styles each button from application color resources and advances a
 * shared row counter, so each button lands in the next grid row.
 */
using System;
using System.Collections.Generic;

using designIT_Mobile.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using solsaFen;
using solsaFen.Members;

namespace designIT_Mobile.Views.MenuPages
    {
	public partial class RootPage1 : BaseContentPage
	{
        /// <summary>
        /// Root relative layout looked up by name from the XAML-built content.
        /// </summary>
        readonly RelativeLayout mMainLayout;
        /// <summary>
        /// Last size handled by OnSizeAllocated. Both start at zero, so the first non-zero
        /// allocation triggers a build.
        /// </summary>
        double width = 0.0;
        double height = 0.0;
        /// <summary>
        /// True gives nine buttons in eleven rows; false gives four buttons in four rows.
        /// </summary>
        bool mMainMenu = true;

        /// <summary>
        /// Holds the projects page most recently opened from this menu.
        /// </summary>
        designIT_Mobile.Views.ProjectPages.ManageProjectsPage_Phone mOpenProjectsPage;

		public RootPage1(bool IsMainMenu = true) : base(CustomControls.designITNavigationPage.eBackButtonStyle.None)
		{
            mMainMenu = IsMainMenu;
            ShowLogo = true;
            ShowProject = true;
            // Fields are set before this call, but FindByName on Content only works after
            // InitializeComponent has loaded the XAML.
            InitializeComponent();
            Title = Constants.designIT_Title;
            mMainLayout = (RelativeLayout)Content.FindByName("MainPageRL");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call runs first so the normal layout pass happens. The rebuild below runs
            // only when width or height differs from the stored values, so repeated same-size
            // calls do no extra work.
            base.OnSizeAllocated(width,height);
            Image logo = (Image)Content.FindByName("Logo");
            if ( this.width != width  || this.height != height )
            {
                this.width = width; this.height = height;
                Image Bckgrd = (Image)Content.FindByName("BackImg");
                // Only strictly wider-than-tall counts as landscape, so a square allocation gets
                // the portrait image.
                if ( this.width > this.height )
                {
                    Bckgrd.Source = "mnuimg_land.png";
                }
                else
                {
                    Bckgrd.Source = "mnuimg_port.png";
                }
                Button tempbtn;
                StackLayout menuStack = (StackLayout)Content.FindByName("StackMenu");
                // Old buttons are cleared so each rebuild leaves a single grid instead of adding a
                // new one under the previous one.
                menuStack.Children.Clear();
                Grid gd = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
                double RowHeight;
                // The main menu gets eleven rows but adds nine buttons, so the last two rows stay
                // empty. The sub-menu uses exactly four.
                int RowCount = 11;
                // Starts at -1 because CreateMenuItem increments the counter before the caller
                // uses it, so the first button lands in row 0.
                int CurrentRow = -1;
                if ( ! mMainMenu )
                    RowCount = 4;
                menuStack.WidthRequest = 300;
                // Rows split the height minus 30 equally. For example, a height of 830 gives 800 /
                // 11 ≈ 72.7 per row for the main menu, or 800 / 4 = 200 for the sub-menu.
                RowHeight = (height-30) / (double)RowCount;
                for(int i=0; i<RowCount; i++)
                {
                    gd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(RowHeight, GridUnitType.Absolute) });
                }
                gd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The order of these blocks fixes the row order. Items inside mMainMenu checks are
                // skipped in the sub-menu, so the remaining items move up to fill rows 0 to 3.
                if (mMainMenu)
                {
                    tempbtn = CreateMenuItem(Constants.OPEN_PROJECT, "", "CALSAVIK80", ref CurrentRow);
                    tempbtn.Clicked += OpenProjectClicked;
                    gd.Children.Add(tempbtn, 0, CurrentRow);
                }
                tempbtn = CreateMenuItem(Constants.INSTALLATION_DETAILS, "", "CALSAVIK66", ref CurrentRow);
                tempbtn.Clicked += ShowDetailsClicked;
                gd.Children.Add(tempbtn, 0, CurrentRow);
                if (mMainMenu)
                {
                    tempbtn = CreateMenuItem("FLOOR FRAMING", "", "CALSAVIK60", ref CurrentRow);
                    tempbtn.Clicked += FloorFramingClicked;
                    gd.Children.Add(tempbtn, 0, CurrentRow);
                    tempbtn = CreateMenuItem("WALL FRAMING", "", "CALSAVIK53", ref CurrentRow);
                    tempbtn.Clicked += WallFramingClicked;
                    gd.Children.Add(tempbtn, 0, CurrentRow);
                    tempbtn = CreateMenuItem("ROOF FRAMING", "", "CALSAVIK45", ref CurrentRow);
                    tempbtn.Clicked += RoofFramingClicked;
                    gd.Children.Add(tempbtn, 0, CurrentRow);
                }
                tempbtn = CreateMenuItem("HEALTH AND SAFETY", "", "CALSAVIK20", ref CurrentRow);
                tempbtn.Clicked += HealthAndSafetyClicked;
                gd.Children.Add(tempbtn, 0, CurrentRow);
                tempbtn = CreateMenuItem("STORAGE AND HANDLING", "", "CALSAVIK15", ref CurrentRow);
                tempbtn.Clicked += StorageHandlingClicked;
                gd.Children.Add(tempbtn, 0, CurrentRow);
                tempbtn = CreateMenuItem("LITERATURE", "", "CALSAVIK10", ref CurrentRow);
                tempbtn.Clicked += ShowLiteraturePage;
                gd.Children.Add(tempbtn, 0, CurrentRow);
                if (mMainMenu)
                {
                    tempbtn = CreateMenuItem("SETTINGS", "", "CALSAVIK5", ref CurrentRow);
                    tempbtn.Clicked += SettingsClicked;
                    gd.Children.Add(tempbtn, 0, CurrentRow);
                }
                menuStack.Children.Add(gd);
            }
        }

        /// <summary>
        /// Returns a bold, square-cornered button that fills its grid cell. Background and border
        /// colors come from the application resource named by clr, and text color comes from
        /// CALSAVIK100. It increments rowcntr through ref, which is how the caller learns which row
        /// to place the button in.
        /// </summary>
        private Button CreateMenuItem(string text, string img, string clr, ref int rowcntr)
        {
            Button tempbtn = new Button() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Text = text };
            tempbtn.BackgroundColor = (Color)Application.Current.Resources[clr];
            tempbtn.BorderColor = (Color)Application.Current.Resources[clr];
            tempbtn.BorderRadius = 0;
            tempbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            tempbtn.FontAttributes = FontAttributes.Bold;
            tempbtn.TextColor = (Color)Application.Current.Resources["CALSAVIK100"];
            rowcntr++;
            return tempbtn;
        }

        /// <summary>
        /// Keeps the opened projects page in mOpenProjectsPage and calls ReloadIcons only after the
        /// push has completed.
        /// </summary>
        private async void OpenProjectClicked(object Sender, EventArgs e)
        {
            try
            {
                mOpenProjectsPage = new ProjectPages.ManageProjectsPage_Phone(designIT_Mobile.Views.ProjectPages.ManageProjectsPage_Phone.eManageContext.open, 
                                                                              CustomControls.designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(mOpenProjectsPage);
                ReloadIcons();
            }
            catch (Exception exc)
            {
                // Async void handlers have no caller that can observe an exception, so failures
                // are handled here instead.
                Globals.HandleException(exc);
            }
        }

        private async void NewProjectClicked(object Sender, EventArgs e)
        {
            try
            {
                calsavikCS_Job NewJob = await Globals.CreateNewProject();

                Globals.CurrentJobElement = new JobElement();
                Globals.CurrentJobElement.CurrentJob = NewJob;
                Globals.CurrentJobElement.CurrentAnalysis = new solsaFen.calsavikCS_Analysis(NewJob, solsaFen.calsavikEnumSystem.designIT);
                Globals.CurrentJobElement.FileName = "";
                await Application.Current.MainPage.Navigation.PushAsync(new designIT_Mobile.Views.ProjectPages.ProjectPage(NewJob, designIT_Mobile.Views.ProjectPages.ProjectPage.ProjectMode.New, CustomControls.designITNavigationPage.eBackButtonStyle.Back));
            }
            catch(Exception exc)
            {
                Globals.HandleException(exc);
            }
        }

        private async void FloorFramingClicked(object Sender, EventArgs e)
        {
            // Floor, wall and roof framing map to indices 0, 1 and 2 of Globals.designITMenuPages.
            await Application.Current.MainPage.Navigation.PushAsync(Globals.designITMenuPages[0]);
        }

        private async void WallFramingClicked(object Sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(Globals.designITMenuPages[1]);
        }

        private async void RoofFramingClicked(object Sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(Globals.designITMenuPages[2]);
        }

        private async void ShowDetailsClicked(object Sender, EventArgs e)
        {
            try
            {
                // Pushes through the application's main page navigation rather than this page's
                // Navigation property.
                await Application.Current.MainPage.Navigation.PushAsync(new designIT_Mobile.Views.InstallationNotes.DetailsPage(designIT_Mobile.CustomControls.designITNavigationPage.eBackButtonStyle.Back));

            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

        }

        private async void HealthAndSafetyClicked(object Sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new OHSPage(CustomControls.designITNavigationPage.eBackButtonStyle.Back));
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }
        }

        private async void ShowLiteraturePage(object Sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new designIT_Mobile.Views.Literature.LiteraturePage());
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

        }

        private async void StorageHandlingClicked(object Sender, EventArgs e)
        {
            try
            {
                // Builds a generic page at click time instead of using a dedicated page class: a
                // BaseContentPage whose content is an InformationView given the single key
                // STORAGE_HANDLING.
                BaseContentPage NewPage = new BaseContentPage(designIT_Mobile.CustomControls.designITNavigationPage.eBackButtonStyle.Back)
                                            { Title = "Storage and Handling", ShowLogo = true };
                InformationView NewInformChart = new InformationView(new List<string> { "STORAGE_HANDLING" }, "");
                NewPage.Content = NewInformChart;

                await Navigation.PushAsync(NewPage);
            }
            catch(Exception exc)
            {
                Globals.HandleException(exc);
            }
        }

        private async void SettingsClicked(object Sender, EventArgs e)
        {
            try
            {
                // With a current job, settings open with a Discard back button only if the job
                // allows environment settings to change; otherwise a message explains why. With no
                // job, settings open with a Cancel back button.
                if ( Globals.CurrentJobElement.CurrentJob != null )
                {
                    if (Globals.CurrentJobElement.CurrentJob.CanChangeEnvironmentSettings())
                    {
                        await Navigation.PushAsync(new designIT_Mobile.Views.Settings.SettingsPage(false,CustomControls.designITNavigationPage.eBackButtonStyle.Discard));
                    }
                    else
                        Globals.MessageBox("The default project contains members that have been designed using current defaults. " +
                                            "Please clear these members via the 'Manage Projects' function before changing default values.", "");
                }
                else
                    await Navigation.PushAsync(new designIT_Mobile.Views.Settings.SettingsPage(false, CustomControls.designITNavigationPage.eBackButtonStyle.Cancel));
            }
            catch( Exception exc )
            {
                Globals.HandleException(exc);
            }
        }
    }
}
