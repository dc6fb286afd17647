/*
 * Builds the default-settings page, which gathers specifier details through a SpecifierView on a
 * new project and project defaults through a ProjectDefaultsView on new environment settings. On
 * tablets the two views sit side by side. On phones they appear one at a time: Next and Previous
 * swap the single grid cell, and mPageNo tracks which view is shown. SaveSettings validates the
 * defaults and the specifier's name, business and email, copies the defaults onto the project,
 * persists it and resets the global environment settings. mFTUE then chooses the next step: on
 * first run, registration on phones or the root page on tablets; otherwise the current job is
 * refreshed and registration is shown only if not yet done.
 */
using System.Threading.Tasks;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Views.MenuPages;
using designIT_Mobile.Views.MenuPagesPhone;
using designIT_Mobile.Views.ProjectPages;
using Xamarin.Forms;
using System;
namespace designIT_Mobile.Views.Settings
{
	public class SettingsPage : BaseContentPage
	{
		private ProjectDefaultsView mProjectDefaultsView;
		private SpecifierView mSpecifierView;
		private Grid mGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
		private Button mbtnNext;
		private Button mbtnBack;
		private ScrollView scrlLeft = new ScrollView();
		private ScrollView scrlRight = new ScrollView();
		/// <summary>
		/// 1 while a phone shows the specifier view, 2 after Next has swapped in the defaults view;
		/// only the phone branches use it.
		/// </summary>
		private int mPageNo = 1;
		private calsavikCS_Job SettingsProject;
		/// <summary>
		/// First-run flag: it hides the back button, shows the logo, keeps the phone's second-page
		/// button labelled "Next", and sends a successful save to registration or the root page
		/// instead of popping.
		/// </summary>
		private bool mFTUE;
		/// <summary>
		/// Edited by ProjectDefaultsView; SaveSettings reads its defaults into the project once
		/// validation passes.
		/// </summary>
		DITEnvironmentSettings mNewSettings;
		public SettingsPage(bool isFTUE,designITNavigationPage.eBackButtonStyle backbutton) : base(backbutton)
		{
			try
			{
				const int TopMargin = 0;
				int LogoHgt =0;
				ShowLogo = true;
				ShowMenu = false;
				ShowProject = false;
                    Padding =10;

				mFTUE = isFTUE;
				if (isFTUE)
				{
					BackButtonStyle = designITNavigationPage.eBackButtonStyle.None;
				}
				else
				{
					BackButtonStyle = designITNavigationPage.eBackButtonStyle.Cancel;
				}
				var layout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				var logoLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical };
					Image img;
				if (mFTUE)
				{
					img = new Image { Source = "designit_logo.png", HorizontalOptions = LayoutOptions.CenterAndExpand };
					logoLayout.Children.Add(img);
					// The logo band is 150 units tall on first run and 0 otherwise, and the grid
					// below is offset and shortened by the same amount.
					LogoHgt = 150;
				}
				if (mFTUE)
				{
					Title = "Default settings";
				}
				else
				{
					Title = "Project Default settings";
				}
				logoLayout.HeightRequest = LogoHgt;
				layout.Children.Add(logoLayout,
					xConstraint: null,
					yConstraint: Constraint.Constant(TopMargin),
					heightConstraint: Constraint.Constant(LogoHgt + TopMargin));

				// Runs CreateNewProject on the thread pool and blocks on Result, so
				// SettingsProject is set before SpecifierView is built from it.
				var t = Task.Run(() => Globals.CreateNewProject());
				SettingsProject = t.Result;
			    // Built from Globals.CURRENT_ENVIRONMENT_SETTINGS and passed to
			    // ProjectDefaultsView, whose combos LoadCombos then fills.
			    mNewSettings = new DITEnvironmentSettings(Globals.CURRENT_ENVIRONMENT_SETTINGS);
                    mProjectDefaultsView = new ProjectDefaultsView(mNewSettings);
				mProjectDefaultsView.LoadCombos();
                    mSpecifierView = new SpecifierView(SettingsProject);

				mbtnNext = new Button { Text = "Next", Style = (Style)Application.Current.Resources["calsavikButton"], HeightRequest = 50 };
				mbtnNext.Clicked += mbtnNext_Clicked;
				mbtnBack = new Button { Text = "Previous", Style = (Style)Application.Current.Resources["calsavikButton"], HeightRequest = 50, IsEnabled = false };
				mbtnBack.Clicked += mbtnBack_Clicked;

				var btnLayout = new Grid { Padding = 5, HorizontalOptions = LayoutOptions.FillAndExpand };
				btnLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				btnLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				btnLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				btnLayout.Children.Add(mbtnNext, 1, 0);

				scrlLeft.Content = mSpecifierView;
				scrlRight.Content = mProjectDefaultsView;
				// Phones get one auto-width column with the specifier view and both buttons below
				// it; tablets get two equal columns with the defaults view on the right and only
				// Next under it, so mbtnBack is never placed.
				if (Device.Idiom == TargetIdiom.Phone)
				{
					mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
					mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); 
					mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50)});
					btnLayout.Children.Add(mbtnBack, 0, 0);
					mGrid.Children.Add(scrlLeft, 0, 0);
					mGrid.Children.Add(btnLayout, 0, 1);
				}
				else
				{
					mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
					mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); 
					mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
					mGrid.Children.Add(scrlLeft, 0, 0);
					mGrid.Children.Add(scrlRight, 1, 0);
					mGrid.Children.Add(btnLayout, 1, 1);
				}

				// The grid fills the parent below the logo, e.g. a parent 800 high on first run
				// gives a height of 800 - 150 - 0 = 650.
				layout.Children.Add(mGrid,
					xConstraint: null,
					yConstraint: Constraint.Constant(LogoHgt + TopMargin),
					widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
					heightConstraint: Constraint.RelativeToParent(parent=>parent.Height - LogoHgt - TopMargin));
				Content = layout;
			}
			catch (Exception ex)
			{
			    Globals.HandleException(ex);
			}
		}

		/// <summary>
		/// On a phone, the first press moves from page 1 to page 2 by swapping scrlLeft for
		/// scrlRight in cell (0,0), and later presses save. On a tablet, every press saves and then
		/// starts App's stopwatch.
		/// </summary>
		private void mbtnNext_Clicked(object sender, EventArgs e)
		{
			if (Device.Idiom == TargetIdiom.Phone)
			{
				if (mPageNo == 1)
				{

					mGrid.Children.Remove(scrlLeft);
					mGrid.Children.Add(scrlRight, 0, 0);
					mbtnBack.IsEnabled = true;
					mPageNo++;
					if (!mFTUE)
					{
						// Outside first run, the second page's Next button becomes "Save" and
						// Previous becomes "Back".
						mbtnNext.Text = "Save";
						mbtnBack.Text = "Back";
					}
				}
				else
				{
					SaveSettings();
				}
			}
			else
			{
				SaveSettings();
				App.StartStopWatch();
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first missing value, showing one message: region
		/// (required only for Australia), wind class, snow class, then the specifier's name,
		/// business and email.
		/// </summary>
		private async void SaveSettings()
		{
		    if (mNewSettings.CountryEnum == calsavikEnumCountry.Australia && mNewSettings.DefaultRegion == null)
		    {
		        Globals.MessageBox("Please enter the default Region", "");
            }
			else if (mNewSettings.DefaultWindClass == null)
			{
				Globals.MessageBox("Please enter the default Wind region", "");
			}
			else if (mNewSettings.DefaultSnowClass == null)
			{
				Globals.MessageBox("Please enter the default Snow zone", "");
			}
			else if (string.IsNullOrEmpty(SettingsProject.SpecifierName))
			{
				Globals.MessageBox("Please enter the Specifier Name", "");
			}
			else if (string.IsNullOrEmpty(SettingsProject.SpecifierBusiness))
			{
				Globals.MessageBox("Please enter the Specifier Business Name", "");
			}
			else if (string.IsNullOrEmpty(SettingsProject.SpecifierEmail))
			{
				Globals.MessageBox("Please enter the Specifier Email Address", "");
			}
			else
			{
				SettingsProject.ProjectRegion = mNewSettings.DefaultRegion;
				SettingsProject.ProjectSnowClass = mNewSettings.DefaultSnowClass;
				SettingsProject.ProjectWindClass = mNewSettings.DefaultWindClass;
				SettingsProject.GLTAAServiceabilityCriteria = mNewSettings.DefaultGLTAAServiceabilityCriteria;
				SettingsProject.GLTAAServiceClass = mNewSettings.DefaultGLTAAServiceClass;

                    // Saved before any navigation; CURRENT_ENVIRONMENT_SETTINGS is then replaced
                    // with a freshly built instance.
                    DITSettings.SaveProjectAndSpecifierSettings(SettingsProject);
				Globals.CURRENT_ENVIRONMENT_SETTINGS = new DITEnvironmentSettings();

			    if (mFTUE)
				{
				    if (Device.Idiom == TargetIdiom.Phone)
				    {
                            RegistrationForm frm = new RegistrationForm(true, designITNavigationPage.eBackButtonStyle.None);
                            await Application.Current.MainPage.Navigation.PushAsync(frm);
                            // Attached after the push completes; FTUERegistrationFinished then
                            // swaps in the phone root page.
                            frm.RegistrationFinished += FTUERegistrationFinished;
                        }
				    else
					{
						var rp = new designITNavigationPage(new RootPage1(true));
						Application.Current.MainPage = rp;
						App.SetMainPage(rp);
					}
				}
				else
				{
					// The open job, if any, takes on the newly saved project settings.
					if (Globals.CurrentJobElement.CurrentJob != null)
					{
						Globals.CurrentJobElement.CurrentJob.ResetProjectSettings(SettingsProject);
					}
                        // Registration is shown only while the stored flag reads "false" in any
                        // case; otherwise this page simply pops.
                        if (DITSettings.Registered.ToLower() =="false")
                        {
                            var reg = new RegistrationForm(true, designITNavigationPage.eBackButtonStyle.None);
                            reg.RegistrationFinished  += RegistrationFinished;
                            await Application.Current.MainPage.Navigation.PushAsync(reg);
                        }
                        else
                        {
                            await Navigation.PopAsync();
                        }

				}
			}
		}

		/// <summary>
		/// Ends first run on phones by wrapping PhoneRootPage in a new navigation page, making it
		/// the main page and starting the stopwatch.
		/// </summary>
		private void FTUERegistrationFinished(object sender, EventArgs e)
		{
		    var rp = new designITNavigationPage(new PhoneRootPage(designITNavigationPage.eBackButtonStyle.Back,true));
		    Application.Current.MainPage = rp;
		    App.SetMainPage(rp);
		    App.StartStopWatch();
		}

		/// <summary>
		/// Pops from this page's navigation stack and starts the stopwatch; it runs inside the
		/// form's RegistrationFinished raise, before the form's own PopAsync.
		/// </summary>
		private async void RegistrationFinished(object sender,EventArgs e)
		{
		    await Navigation.PopAsync();
		    App.StartStopWatch();
		}
		/// <summary>
		/// Returns a phone to page 1: it puts the specifier view back, disables Previous, resets
		/// Next's label and sets mPageNo to 1.
		/// </summary>
		private void mbtnBack_Clicked(object sender, EventArgs e)
		{
			mGrid.Children.Remove(scrlRight);
			mGrid.Children.Add(scrlLeft, 0, 0);
			mbtnBack.IsEnabled = false;
			mbtnNext.Text = "Next";
			mPageNo = 1;
		}

	}
}
