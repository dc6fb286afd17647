/*
 * Shows the results of a span design. On each appearance it runs the floor joist analysis, checks
 * bearing through the view model, and fills a grid of rigidity and capacity ratios for the main
 * span and any overhangs. The constructor only builds the fixed frame: a scrolling area with
 * titles, a span drawing and an empty results grid, above a button strip. The view model and span
 * image bytes are passed on to the holes pages, the detail page and the add-to-project step.
 * MemberAdded tells the caller when a member is added, either here or from a holes page.
 */
using System;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.ResultDetails;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public class CalcResultsPage : BaseContentPage
    {
        /// <summary>
        /// Design whose AnalyseFloorJoist runs in OnAppearing; its Results supply every ratio shown
        /// in the grid.
        /// </summary>
        private calsavikCS_ScenarioDesign mDesign;
        private ScreenViewModel      mViewModel;
        private Grid                 mgrdResults;
        private StackLayout          mStckButtons;

        /// <summary>
        /// Span drawing bytes from the caller, handed on unchanged to the web holes page,
        /// CreateMember and AddMemberToProject.
        /// </summary>
        private byte [] mSpanBytes;

        private calsavikButton     btnAddMember;
        private TwoDImageView mSpanImg;

        /// <summary>
        /// Raised after a member is added, either by the Add button or forwarded from a holes page.
        /// </summary>
        public EventHandler MemberAdded;

        public CalcResultsPage(ScreenViewModel ViewModel, calsavikCS_ScenarioDesign design, byte [] SpanImg) :
                base(designITNavigationPage.eBackButtonStyle.Back)
        {
            mSpanBytes = SpanImg;

            mViewModel = ViewModel;

            ShowProject = true;
            ShowMenu    = true;

            mDesign = design;

            Grid MainGrid = new Grid
                            {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions   = LayoutOptions.FillAndExpand
                            };

            // Row 0 takes the remaining height for the scrolling content. Row 1 is fixed at 110
            // for the button strip, so the buttons stay visible while the results scroll.
            MainGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});
            MainGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(110, GridUnitType.Absolute)});

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});

            var Scroller = new ScrollView
                           {
                                   HorizontalOptions = LayoutOptions.FillAndExpand,
                                   VerticalOptions   = LayoutOptions.FillAndExpand
                           };

            MainGrid.Children.Add(Scroller, 0, 0);

            StackLayout MainStack = new StackLayout
                                    {
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions   = LayoutOptions.FillAndExpand,
                                            Padding           = 10
                                    };

            Scroller.Content = MainStack;

            MainStack.Children.Add(new Label {HorizontalOptions = LayoutOptions.FillAndExpand, Text = "Calculation Results"});
            MainStack.Children.Add(new Label {HorizontalOptions = LayoutOptions.FillAndExpand, Text = "For " + ViewModel.ProductAndSection.ToStringPretty()});

            // Drawing of spans and supports; DoRedrawBeam sets its context again before each
            // redraw.
            mSpanImg = new TwoDImageView(mViewModel) {HeightRequest = 150, HorizontalOptions = LayoutOptions.FillAndExpand};
            mSpanImg.Context = TwoDImageView.eContext.SpansAndSupports;

            MainStack.Children.Add(mSpanImg);

            mgrdResults = new Grid
                          {
                                  HorizontalOptions = LayoutOptions.FillAndExpand,
                                  VerticalOptions   = LayoutOptions.FillAndExpand,
                                  RowSpacing        = 0,
                                  ColumnSpacing     = 0
                          };

            // Results grid rows: 0 is header text, 1 help icons, 2 Overhang A, 3 Main Span and 4
            // Overhang B. Rows 2 and 4 start at zero height and are opened to 30 in OnAppearing
            // only when that cantilever has a length.
            mgrdResults.RowDefinitions.Add(new RowDefinition {Height = new GridLength(60, GridUnitType.Absolute)});
            mgrdResults.RowDefinitions.Add(new RowDefinition {Height = new GridLength(16, GridUnitType.Absolute)});
            mgrdResults.RowDefinitions.Add(new RowDefinition {Height = new GridLength(0,  GridUnitType.Absolute)});
            mgrdResults.RowDefinitions.Add(new RowDefinition {Height = new GridLength(30, GridUnitType.Absolute)});
            mgrdResults.RowDefinitions.Add(new RowDefinition {Height = new GridLength(0,  GridUnitType.Absolute)});

            mgrdResults.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            mgrdResults.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            mgrdResults.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            // Three equal columns for the row label and the two ratios, plus a narrow 20-wide
            // column that holds the detail button on the main span row.
            mgrdResults.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(20, GridUnitType.Absolute)});

            MainStack.Children.Add(mgrdResults);
            // Holes on the view model are reset when the page is built, and again before a holes
            // page is opened.
            ViewModel.ResetHoles();

            mStckButtons = new StackLayout
                           {
                                   HorizontalOptions = LayoutOptions.FillAndExpand,
                                   HeightRequest     = 100,
                                   Padding           = 10
                           };

            btnAddMember = new calsavikButton {HorizontalOptions = LayoutOptions.FillAndExpand};

            // The button wording depends on whether a job is already open; CpHoles_OnMemberAdded
            // switches it to the current-project text once a member has been added.
            if (Globals.CurrentJobElement.CurrentJob != null)
                btnAddMember.Text = Constants.Add_Member_CurrentProject;
            else
                btnAddMember.Text = Constants.Add_Member_NewProject;

            btnAddMember.Clicked += BtnAddMember_Clicked;
            mStckButtons.Children.Add(btnAddMember);

            var btnHoles = new calsavikButton {Text = "Include holes", HorizontalOptions = LayoutOptions.FillAndExpand};
            btnHoles.Clicked += BtnHoles_Clicked;
            mStckButtons.Children.Add(btnHoles);

            MainGrid.Children.Add(mStckButtons, 0, 1);

            Content = MainGrid;
        }

        private async void BtnHoles_Clicked(object sender, EventArgs e)
        {
            mViewModel.ResetHoles();
            // Only I-joist and solid cross-sections lead to a holes page; for any other
            // cross-section the tap only resets the holes.
            if (mViewModel.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.iJoist)
            {
                // The web holes page also receives the span bytes; the solid hole page gets only
                // the view model.
                WebHolesPage WHolesPage = new WebHolesPage(mViewModel, mSpanBytes);
                WHolesPage.MemberAdded += CpHoles_OnMemberAdded;
                await Application.Current.MainPage.Navigation.PushAsync(WHolesPage);
            }
            else if (mViewModel.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.Solid)
            {
                var SHolesPage = new SolidHolePage(mViewModel);
                SHolesPage.MemberAdded += CpHoles_OnMemberAdded;
                await Application.Current.MainPage.Navigation.PushAsync(SHolesPage);
            }
        }



        /// <summary>
        /// Passes a holes page's MemberAdded on to this page's subscribers. Because a member now
        /// sits in a job, the Add button is relabelled for the current project.
        /// </summary>
        private void CpHoles_OnMemberAdded(object arg1, EventArgs arg2)
        {
            btnAddMember.Text = Constants.Add_Member_CurrentProject;
            MemberAdded.Invoke(this, new EventArgs());
        }

        private async void BtnAddMember_Clicked(object sender, EventArgs e)
        {
            // Captured before the add, so the message below reflects whether a job existed when
            // the user tapped.
            bool NewProject = Globals.CurrentJobElement.CurrentJob == null;

            await mViewModel.AddMemberToProject(mSpanBytes, null);

            // The returned flag decides whether navigation goes back to the root page or only one
            // page back.
            bool RootPage = await Globals.AddToProjectMessage(NewProject, "data entry");

            // Subscribers are notified before navigation leaves this page.
            MemberAdded.Invoke(this, new EventArgs());

            if (RootPage)
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            else
                await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Forces the span drawing to rebuild its content and then invalidates the canvas so it
        /// paints again.
        /// </summary>
        private void DoRedrawBeam()
        {
            mSpanImg.Context = TwoDImageView.eContext.SpansAndSupports;
            mSpanImg.Rebuild();
            mSpanImg.canvasView.InvalidateSurface();

            return;
        }

        /// <summary>
        /// The analysis runs on every appearance, so returning from a page pushed from here shows
        /// results for the current state.
        /// </summary>
        protected override void OnAppearing()
        {
            string Warnings  = "";
            string Information = "";

            mDesign.AnalyseFloorJoist(ref Information);

            // If bearing fails, only the warning message is shown. The results grid is left as it
            // was, which is empty on the first appearance.
            if (!mViewModel.CheckBearing(ref Warnings))
            {
                Globals.MessageBox(Warnings, "");
            }
            else
            {
                // Cleared first because this runs on every appearance; without it, each return
                // visit would stack new children over the old ones.
                mgrdResults.Children.Clear();
                // Blank cells with the header colour in columns 0 and 3 keep the header band
                // continuous across both header rows.
                mgrdResults.Children.Add(CreateGridLabel("", true), 0, 0);

                // The header text and the help icon below it both open the same explanation page:
                // rigidity in column 1, capacity in column 2.
                var RatioHeaderLabel = CreateUnderlineLabel("Rigidity ratio", true);
                var helpTapGestureRecognizer = new TapGestureRecognizer();
                helpTapGestureRecognizer.Tapped += (s, e) =>
                                                           {
                                                               OnRRClicked(s, new EventArgs());
                                                           };
                RatioHeaderLabel.GestureRecognizers.Add(helpTapGestureRecognizer);
                mgrdResults.Children.Add(RatioHeaderLabel, 1, 0);

                RatioHeaderLabel = CreateUnderlineLabel("Capacity ratio", true);
                helpTapGestureRecognizer = new TapGestureRecognizer();
                helpTapGestureRecognizer.Tapped += (s, e) =>
                                                           {
                                                               OnCRClicked(s, new EventArgs());
                                                           };
                RatioHeaderLabel.GestureRecognizers.Add(helpTapGestureRecognizer);

                mgrdResults.Children.Add(RatioHeaderLabel, 2, 0);

                mgrdResults.Children.Add(CreateGridLabel("", true), 0, 1);

                var RigidityHelp = new StackLayout
                                       {
                                               HorizontalOptions = LayoutOptions.FillAndExpand,
                                               VerticalOptions   = LayoutOptions.FillAndExpand,
                                               BackgroundColor   = (Color) Application.Current.Resources["CHH38"]
                                       };

                var OverHelpImg = new Image
                                  {
                                          Source            = "help.png",
                                          HorizontalOptions = LayoutOptions.Center,
                                          VerticalOptions   = LayoutOptions.Center
                                  };

                RigidityHelp.Children.Add(OverHelpImg);

                helpTapGestureRecognizer = new TapGestureRecognizer();
                helpTapGestureRecognizer.Tapped += (s, e) =>
                                                           {
                                                               OnRRClicked(s, new EventArgs());
                                                           };
                OverHelpImg.GestureRecognizers.Add(helpTapGestureRecognizer);

                mgrdResults.Children.Add(RigidityHelp, 1, 1);

                var CapacityHelp = new StackLayout
                                       {
                                               HorizontalOptions = LayoutOptions.FillAndExpand,
                                               VerticalOptions   = LayoutOptions.FillAndExpand,
                                               BackgroundColor   = (Color) Application.Current.Resources["CHH38"]
                                       };

                OverHelpImg = new Image
                              {
                                      Source            = "help.png",
                                      HorizontalOptions = LayoutOptions.Center,
                                      VerticalOptions   = LayoutOptions.Center
                              };

                CapacityHelp.Children.Add(OverHelpImg);

                helpTapGestureRecognizer = new TapGestureRecognizer();
                helpTapGestureRecognizer.Tapped += (s, e) =>
                                                           {
                                                               OnCRClicked(s, new EventArgs());
                                                           };
                OverHelpImg.GestureRecognizers.Add(helpTapGestureRecognizer);

                mgrdResults.Children.Add(CapacityHelp, 2, 1);

                mgrdResults.Children.Add(CreateGridLabel("", true), 3, 0);
                mgrdResults.Children.Add(CreateGridLabel("", true), 3, 1);

                mgrdResults.Children.Add(CreateGridLabel("Overhang A"), 0, 2);
                mgrdResults.Children.Add(CreateGridLabel("Main Span"),  0, 3);
                mgrdResults.Children.Add(CreateGridLabel("Overhang B"), 0, 4);

                // The Overhang A label is always added, but its row has zero height until
                // cantilever A has a length. Only then is the row opened and given its two ratios.
                if (mViewModel.SpanSuppColl.CantileverALength > 0)
                {
                    mgrdResults.RowDefinitions[2].Height = new GridLength(30, GridUnitType.Absolute);
                    mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestOH1RigRatio),      1, 2);
                    mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestOH1StrengthRatio), 2, 2);
                }

                mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestRigidityRatio), 1, 3);
                mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestStrengthRatio), 2, 3);

                // Only the main span row gets a button, which opens the full result details.
                var View1Button = new calsavikButton
                                  {
                                          Image             = (FileImageSource) "notemagnify.png",
                                          HorizontalOptions = LayoutOptions.Center
                                  };
                View1Button.BackgroundColor =  (Color) Application.Current.Resources["MediumBackgroundColor"];
                View1Button.Clicked         += View_Clicked;

                mgrdResults.Children.Add(View1Button, 3, 3);

                if (mViewModel.SpanSuppColl.CantileverBLength > 0)
                {
                    mgrdResults.RowDefinitions[4].Height = new GridLength(30, GridUnitType.Absolute);
                    mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestOH2RigRatio),      1, 4);
                    mgrdResults.Children.Add(CreateRatioLabel(mDesign.Results.LowestOH2StrengthRatio), 2, 4);
                }

                // A ratio below 1.0 counts as failing. All six ratios are tested, the overhang
                // ones whether or not their rows are shown. Any failure replaces both buttons with
                // a warning, so no member can be added or given holes from this page.
                if (mDesign.Results.LowestOH1RigRatio     < 1.0 ||
                    mDesign.Results.LowestOH2RigRatio      < 1.0 ||
                    mDesign.Results.LowestOH1StrengthRatio < 1.0 ||
                    mDesign.Results.LowestOH2StrengthRatio < 1.0 ||
                    mDesign.Results.LowestRigidityRatio    < 1.0 ||
                    mDesign.Results.LowestStrengthRatio    < 1.0)
                {
                    mStckButtons.Children.Clear();

                    var label = new Label
                                {
                                        Text                = "Joist size does not meet minimum design criteria. Please confirm sizing to suit joist span, loading and spacing requirements.",
                                        HorizontalOptions   = LayoutOptions.FillAndExpand,
                                        VerticalOptions     = LayoutOptions.FillAndExpand,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        VerticalTextAlignment = TextAlignment.Center,
                                };

                    mStckButtons.Children.Add(label);
                }
            }

            // The span drawing is redrawn after the base handling on every appearance, including
            // when bearing fails.
            base.OnAppearing();
            DoRedrawBeam();
        }

        /// <summary>
        /// Opens an HTML explanation of the rigidity ratio, looked up by key. If the string is null
        /// or empty, no page is pushed and the tap has no visible effect; OnCRClicked does the same
        /// for capacity.
        /// </summary>
        private async void OnRRClicked(object sender, EventArgs e)
        {
            var rrExplainedPage = new BaseContentPage(designITNavigationPage.eBackButtonStyle.Back)
                                  {Title = "Rigidity Ratio Explained", ShowLogo = true};
            string html = CALSAVIKExternal.GetString("RREXPLAINED");

            if (!string.IsNullOrEmpty(html))
            {
                var webView = new WebView {HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand};
                var source  = new HtmlWebViewSource {Html = html};

                webView.Source = source;

                rrExplainedPage.Content = webView;
                await Navigation.PushAsync(rrExplainedPage);
            }
        }

        private async void OnCRClicked(object sender, EventArgs e)
        {
            var crExplainedPage = new BaseContentPage(designITNavigationPage.eBackButtonStyle.Back)
                                  {Title = "Capacity Ratio Explained", ShowLogo = true};
            string html = CALSAVIKExternal.GetString("CREXPLAINED");

            if (!string.IsNullOrEmpty(html))
            {
                var webView = new WebView {HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand};
                var source  = new HtmlWebViewSource {Html = html};

                webView.Source = source;

                crExplainedPage.Content = webView;
                await Navigation.PushAsync(crExplainedPage);
            }
        }

        /// <summary>
        /// Builds a member from the current view model state and span bytes, then shows its
        /// detailed results.
        /// </summary>
        private async void View_Clicked(object sender, EventArgs e)
        {
            calsavikCS_MemberBase member = mViewModel.CreateMember(mSpanBytes, null);

            var detailPage = new ResultDetailsPage(member);

            await Application.Current.MainPage.Navigation.PushAsync(detailPage);
        }

        /// <summary>
        /// Shows a ratio to one decimal place, in red below 1.0. The colour tests the raw value, so
        /// 0.96 reads "1.0" yet is red, while 1.23 reads "1.2" in the default colour.
        /// </summary>
        private Label CreateRatioLabel(double ratio)
        {
            var l = new Label
                    {
                            HorizontalOptions       = LayoutOptions.FillAndExpand,
                            VerticalOptions         = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment   = TextAlignment.Center
                    };
            l.Text = ratio.ToString("####0.0");
            if (ratio < 1.0) l.TextColor = Color.Red;

            return l;
        }

        /// <summary>
        /// Plain centred cell; header cells get the shared header background from the application
        /// resources.
        /// </summary>
        private Label CreateGridLabel(string str, bool ishdr = false)
        {
            var l = new Label
                    {
                            HorizontalOptions       = LayoutOptions.FillAndExpand,
                            VerticalOptions         = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment   = TextAlignment.Center
                    };

            if (ishdr) l.BackgroundColor = (Color) Application.Current.Resources["CHH38"];

            l.Text = str;

            return l;
        }

        /// <summary>
        /// Same as CreateGridLabel but returns an UnderlineLabel, used for the tappable ratio
        /// headers.
        /// </summary>
        private UnderlineLabel CreateUnderlineLabel(string str, bool ishdr = false)
        {
            var l = new UnderlineLabel
                    {
                            HorizontalOptions       = LayoutOptions.FillAndExpand,
                            VerticalOptions         = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalTextAlignment   = TextAlignment.Center
                    };

            if (ishdr) l.BackgroundColor = (Color) Application.Current.Resources["CHH38"];

            l.Text = str;

            return l;
        }
    }
}
