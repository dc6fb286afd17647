/*
 * Builds the phone menu page as one column of coloured buttons, laid out in code each time the
 * page's size changes rather than in XAML. The constructor records whether the full main menu is
 * wanted. OnSizeAllocated then picks the background image for the orientation, clears the
 * StackMenu layout and fills a fresh grid through CreateMenuItem, which also advances the shared
 * row counter. Each button's click handler pushes a detail page onto the navigation stack. The
 * joist, deck joist, bearer and lintel items go through a SubMenuPage whose options are keyed by
 * screen identifiers, and every handler routes exceptions to Globals.HandleException.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.Views.Literature;
using designIT_Mobile.Views.ProjectPages;
using designIT_Mobile.Views.Settings;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.MenuPagesPhone
{
    public partial class PhoneRootPage : BaseContentPage
    {
		#region PRIVATE VARIABLES
		/// <summary>
		/// Last size the menu was built for. The height is stored after YInsets is subtracted, so
		/// the comparison in OnSizeAllocated uses the adjusted value. Starting at zero means the
		/// first real allocation always builds the menu.
		/// </summary>
		private double width = 0.0;
		private double height = 0.0;
		/// <summary>
		/// Reference to the most recently opened project manager page; it is replaced on every
		/// click of the open-project item.
		/// </summary>
		private ManageProjectsPage_Phone mOpenProjectsPage;
		/// <summary>
		/// When false, only installation details, health and safety, storage and handling, and
		/// literature are shown.
		/// </summary>
		private bool mMainMenu = false;

		#endregion
		#region CONSTRUCTORS
		/// <summary>
		/// isMainMenu defaults to true. The flags and title are set around InitializeComponent, but
		/// the menu itself is built later in OnSizeAllocated, because its row heights depend on the
		/// allocated size.
		/// </summary>
		public PhoneRootPage(designITNavigationPage.eBackButtonStyle backbuttonstyle, bool isMainMenu = true) : base(backbuttonstyle)
        {
			ShowLogo = true;
			ShowProject = true;
			mMainMenu = isMainMenu;
			InitializeComponent();
            base.Title = Constants.designITPhone_Title;
		}
		protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only the local parameter is reduced, so base.OnSizeAllocated has already received
            // the full height. The reduced height drives both the orientation test and the row
            // heights below.
            height = height - YInsets;

            var img = this.Content.FindByName<Image>("Logo");

            // Size allocations can repeat with unchanged values; rebuilding only on a change
            // avoids recreating every button and handler each time.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                Image bimg = this.Content.FindByName<Image>("BackImg");
                // A square size fails this test and so gets the portrait image.
                if (this.width > this.height)
                {
                    bimg.Source = "mnuimg_land.png";
                }
                else
                {
                    bimg.Source = "mnuimg_port.png";
                }

                Button but;

                //Get the form for the menu options and clear it
                StackLayout stk = this.Content.FindByName<StackLayout>("StackMenu");
                // Clearing first discards the previous grid and its buttons, so a rebuild replaces
                // the old menu instead of stacking a second one under it.
                stk.Children.Clear();

                //Create a grid for the menu options          
                Grid _grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };

                // Twelve rows match the full main menu exactly: eight main-only items plus four
                // shared ones. With mMainMenu false, only rows 0 to 3 are filled, and the other
                // eight stay empty but still take their share of the height.
                int NOOFROWS = 12;
                // Starts at -1 because CreateMenuItem increments it before the button is placed,
                // so the first item lands in row 0.
                int rowcntr = -1;

                stk.WidthRequest = 275;

                // Fixed absolute row height; for example, an adjusted height of 600 gives 12 rows
                // of 50 each.
                double Rowheight = height / NOOFROWS;
                for (int rws = 0; rws < NOOFROWS; rws++)
                {
                    _grid.RowDefinitions.Add(new RowDefinition { Height = Rowheight});
                }

                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                if (mMainMenu)
                {
                    //#### Add Manage Projects option
                    but = CreateMenuItem(Constants.OPEN_PROJECT, "", "CALSAVIK80", ref rowcntr);
                    but.Clicked += OpenProjectClicked;
                    _grid.Children.Add(but, 0, rowcntr);

                    //#### Add WebHole Calculator
                    but = CreateMenuItem(Constants.WEB_HOLE_CALCULATOR, "", "CALSAVIK73", ref rowcntr);
                    but.Clicked += WebHoleCalculator;
                    _grid.Children.Add(but, 0, rowcntr);

                }

                //#### Add installation details option
                but = CreateMenuItem(Constants.INSTALLATION_DETAILS, "", "CALSAVIK66", ref rowcntr);
                but.Clicked += ShowDetailsClicked;
                _grid.Children.Add(but, 0, rowcntr);

                // The order of the CreateMenuItem calls is the on-screen order, since each call
                // takes the next row whatever the value of mMainMenu.
                if (mMainMenu)
                {
                    //#### Add Floor Joist option
                    but = CreateMenuItem("FLOOR JOISTS", "", "CALSAVIK60", ref rowcntr);
                    but.Clicked += FloorJoistClicked;
                    _grid.Children.Add(but, 0, rowcntr);

                    //#### Add Deck Joist option
                    but = CreateMenuItem("DECK JOISTS", "", "CALSAVIK53", ref rowcntr);
                    but.Clicked += DeckJoistClicked;
                    _grid.Children.Add(but, 0, rowcntr);

                    //#### Add Bearer option
                    but = CreateMenuItem("BEARERS", "", "CALSAVIK45", ref rowcntr);
                    but.Clicked += BearerClicked;
                    _grid.Children.Add(but, 0, rowcntr);

                    //#### Add Lintel option
                    but = CreateMenuItem("LINTELS", "", "CALSAVIK38", ref rowcntr);
                    but.Clicked += LintelClicked;
                    _grid.Children.Add(but, 0, rowcntr);

                    //#### Add Rafter option
                    but = CreateMenuItem("RAFTERS", "", "CALSAVIK24", ref rowcntr);
                    but.Clicked += RafterClicked;
                    _grid.Children.Add(but, 0, rowcntr);
                }
                //#### Add Health and Safety option
                but = CreateMenuItem("HEALTH AND SAFETY", "", "CALSAVIK20", ref rowcntr);
                but.Clicked += HealthAndSafetyClicked;
                _grid.Children.Add(but, 0, rowcntr);

                //#### Add Storage and Handling option
                but = CreateMenuItem("STORAGE AND HANDLING", "", "CALSAVIK15", ref rowcntr);
                but.Clicked += StorageHandlingClicked;
                _grid.Children.Add(but, 0, rowcntr);

                //#### Add Literature option
                but = CreateMenuItem("LITERATURE", "", "CALSAVIK10", ref rowcntr);
                but.Clicked += ShowLiteraturePage;
                _grid.Children.Add(but, 0, rowcntr);

                if (mMainMenu)
                {
                    //#### Add the Settings option
                    but = CreateMenuItem("SETTINGS", "", "CALSAVIK5", ref rowcntr);
                    but.Clicked += SettingsClicked;
                    _grid.Children.Add(but, 0, rowcntr);
                }

                stk.Children.Add(_grid);
            }
        }
        /// <summary>
        /// Creates one button that fills its grid cell. The background and border use the colour
        /// resource named by clr and the text uses CALSAVIK100, so both keys must resolve to Color
        /// values in the application resources for the casts to succeed. rowcntr is incremented as
        /// a side effect, so the caller must add the returned button at the updated row.
        /// </summary>
        Button CreateMenuItem(string text, string img, string clr, ref int rowcntr)
        {
            Button but = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = text,
            };
            but.BackgroundColor = (Color)Application.Current.Resources[clr];                        
            but.BorderColor = (Color)Application.Current.Resources[clr];
            // Square corners with zero grid spacing let adjacent buttons tile as solid colour
            // bands.
            but.BorderRadius = 0;
            but.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            but.FontAttributes = FontAttributes.Bold;
            but.TextColor = (Color)Application.Current.Resources["CALSAVIK100"];
            rowcntr++;
            return but;
        }
        #region ROUTINES
        /// <summary>
        /// Every handler below is async void, so its own try/catch is the only place an exception
        /// from building a page or from PushAsync can be handled; each one passes it to
        /// Globals.HandleException.
        /// </summary>
        private async void ShowLiteraturePage(object Sender, EventArgs e)
        {
            try
            {
                LiteraturePage lPage = new LiteraturePage();
                await Navigation.PushAsync(lPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void OpenProjectClicked(object Sender, EventArgs e)
        {
            try
            {
                mOpenProjectsPage = new ManageProjectsPage_Phone(ManageProjectsPage_Phone.eManageContext.open, designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(mOpenProjectsPage);
                // Runs only after PushAsync completes, so the icons are refreshed with the project
                // page already on the stack.
                ReloadIcons();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void WebHoleCalculator(object Sender, EventArgs e)
        {
            try
            {
                DITMenuItem ditItem = new DITMenuItem();
                // The screen identifier selects what SimpleContentPage shows. An empty title is
                // passed here, whereas the rafter page passes a title.
                ditItem.Screen = "FLOORJOIST_HOLES";
                SimpleContentPage _fullScreenPage = new SimpleContentPage(ditItem, designITNavigationPage.eBackButtonStyle.Back, "");
                await Navigation.PushAsync(_fullScreenPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void ShowDetailsClicked(object Sender, EventArgs e)
        {
            try
            {
                // Pushes onto the navigation stack of the application's main page, not through
                // this page's Navigation as the other handlers do.
                await App.Current.MainPage.Navigation.PushAsync(new Views.InstallationNotes.DetailsPage(designITNavigationPage.eBackButtonStyle.Back));
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void FloorJoistClicked(object Sender, EventArgs e)
        {
            try
            {
                // Keys are screen identifiers that SubMenuPage stores as each option's Tag and
                // later hands to SimpleContentPage; values are the label text. Dictionary.Add
                // throws on a duplicate key, which would be caught below.
                Dictionary<string, string> Options = new Dictionary<string, string>();
                Options.Add("FLOORJOISTNOLOAD", "Supporting floor loads only");
                Options.Add("FLOORJOISTPARALLELLB", "Supporting parallel load bearing walls over openings");
                SubMenuPage subPage = new SubMenuPage("Floor Joists", Options, designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(subPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void DeckJoistClicked(object Sender, EventArgs e)
        {
            try
            {
                // Same key and label scheme as the floor joist options, with two entries, so the
                // sub menu uses its first two colours.
                Dictionary<string, string> Options = new Dictionary<string, string>();
                Options.Add("DECKJOIST", "Deck or balcony joists - Supporting floor loads only");
                Options.Add("DECK_EDGE_JOISTS", "Deck or balcony edge joists - Supporting floor loads only");
                SubMenuPage subPage = new SubMenuPage("Deck Joists", Options, designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(subPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void BearerClicked(object Sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> Options = new Dictionary<string, string>();
                Options.Add("BEARERNOLOAD", "Supporting floor loads only - single or nail laminated sections");
                Options.Add("BEARERSINGLEUPPER", "Supporting single or upper storey external load bearing walls - single or nail laminated sections");
                SubMenuPage subPage = new SubMenuPage("Bearers", Options, designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(subPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void LintelClicked(object Sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> Options = new Dictionary<string, string>();
                Options.Add("LINTEL", "In single or upper storey load bearing walls");
                Options.Add("LINTELLOADBEARING", "In lower storey load bearing walls");
                SubMenuPage subPage = new SubMenuPage("Lintels", Options, designITNavigationPage.eBackButtonStyle.Back);
                await Navigation.PushAsync(subPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void RafterClicked(object Sender, EventArgs e)
        {
            try
            {
                DITMenuItem ditItem = new DITMenuItem();
                // Goes straight to a single calculation screen, with no sub menu.
                ditItem.Screen = "RAFTER";
                SimpleContentPage _fullScreenPage = new SimpleContentPage(ditItem, designITNavigationPage.eBackButtonStyle.Back, "Common Rafters");
                await Navigation.PushAsync(_fullScreenPage);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void HealthAndSafetyClicked(object Sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new Views.MenuPages.OHSPage(designITNavigationPage.eBackButtonStyle.Back));
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void StorageHandlingClicked(object Sender, EventArgs e)
        {
            try
            {
                // Builds a generic page in code instead of a dedicated class and sets an
                // InformationView for the single STORAGE_HANDLING entry as its content.
                BaseContentPage _general = new BaseContentPage(designITNavigationPage.eBackButtonStyle.Back);
                _general.Title = "Storage and Handling";
                _general.ShowLogo = true;
                List<string> _listofFiles = new List<string>();
                _listofFiles.Add("STORAGE_HANDLING");
                Views.MenuPages.InformationView _info = new Views.MenuPages.InformationView(_listofFiles, "");
                _general.Content = _info;
                await Navigation.PushAsync(_general);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void SettingsClicked(object Sender, EventArgs e)
        {
            try
            {
                // With a current job, settings open only if the job allows environment changes,
                // and then with a Discard back button; otherwise a message explains why and no
                // page is pushed. Without a current job, the page opens with a Cancel back button.
                if (Globals.CurrentJobElement.CurrentJob != null)
                {
                    if (Globals.CurrentJobElement.CurrentJob.CanChangeEnvironmentSettings())
                        await Navigation.PushAsync(new SettingsPage(false, designITNavigationPage.eBackButtonStyle.Discard));
                    else
                        Globals.MessageBox("The default project contains members that have been designed using current defaults. Please clear these members via the 'Manage Projects' function before changing default values.", "");
                }
                else
                    await Navigation.PushAsync(new SettingsPage(false, designITNavigationPage.eBackButtonStyle.Cancel));
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        #endregion
        #endregion
    }
}
