/*
 * Builds three Xamarin.Forms pages: a data-entry screen for the calculator picked from a menu
 * item, a small page for typing a numeric value into a combo picker, and a PDF viewer.
 * SimpleContentPage puts a DataEntryContentView in a left stack. On non-phone devices it also adds
 * a right RelativeLayout panel, which shows spans and supports, dead loads, live loads, results or
 * images in response to events from the data entry view; on phones, results and images are pushed
 * as separate pages instead. The page grid is rebuilt on every size allocation, and a flag blocks
 * nested rebuilds. UserEntryPage checks the typed text against the combo field's range and raises
 * AcceptPressed before popping itself, while ViewPDFPage loads a PDF URI into a web view when it
 * appears.
 */
using solsaFen.Engineering_Simple;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.Calculators;
using galriTia;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace designIT_Mobile.Views
{
    /// <summary>
    /// Calculator entry page whose layout depends on device idiom and orientation; the shared
    /// ScreenViewModel carries the current screen object to every panel it creates.
    /// </summary>
    public class SimpleContentPage : BaseContentPage
    {
        /// <summary>
        /// Created once in the constructor and re-added to each new grid that CreatePanels builds,
        /// so the data entry view it holds survives layout rebuilds.
        /// </summary>
        StackLayout LHSstck;
        /// <summary>
        /// Created lazily on the first CreatePanels call and kept afterwards, so whichever panel it
        /// currently shows survives rotation; it is only placed in the grid on non-phone devices.
        /// </summary>
        RelativeLayout RHSstck;
        Label mScreenCaption;
        DataEntryContentView DataEntryView;
        SpansAndSupportsView mSpansAndSupportsView;
        DeadLoadView mDeadLoadView;
        LiveLoadView mLiveLoadView;
        DITMenuItem mDITMenuItem;
        ScreenViewModel ViewModel;

        /// <summary>
        /// Last allocated page size, used to choose between the landscape and portrait tablet
        /// layouts and passed to the image view for sizing.
        /// </summary>
        double mWidth;
        double mHeight;

        string mCaptionOverride;

        Grid mGrid;

        string mFullCaption;
        string mPhoneCaption; // shortened for phone screen

        /// <summary>
        /// True when the navigation title shows only the parent menu, so CreatePanels must add a
        /// separate caption row showing mPhoneCaption.
        /// </summary>
        bool mLargeTitle = false;

        /// <summary>
        /// Re-entry guard for OnSizeAllocated while CreatePanels is rebuilding the content.
        /// </summary>
        bool mBuilding = false;

        /// <summary>
        /// The screen object has to be fetched before the captions are worked out and before
        /// CreateScreen, because both read from ViewModel.ScreenObj.
        /// </summary>
        public SimpleContentPage(DITMenuItem inMenuItem, designITNavigationPage.eBackButtonStyle backbuttonstyle, string CaptionOverride = "") : base(backbuttonstyle)
        {
            ShowMenu = true;
            ShowProject = true;

            this.LHSstck = new StackLayout();
            ViewModel = new ScreenViewModel(inMenuItem);

            BindingContext = ViewModel;
            mCaptionOverride = CaptionOverride;
            mDITMenuItem = ViewModel.MenuItemSelected;
            // The screen is looked up from the menu item's screen key, the current analysis and
            // the default snow class; ReLoadScreen repeats this same lookup.
            ViewModel.ScreenObj = Globals.AllScreens.Screen(mDITMenuItem.Screen, Globals.CurrentJobElement.CurrentAnalysis, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass);

            if (string.IsNullOrEmpty(mCaptionOverride))
            {
                mFullCaption = ViewModel.ScreenObj.ParentMenu + ": " + ViewModel.ScreenObj.PhoneCaption;
                mPhoneCaption = ViewModel.ScreenObj.PhoneCaption;
            }
            else
            {
                mFullCaption = mCaptionOverride;
                mPhoneCaption = mCaptionOverride;
            }

            // Because && binds tighter than |, this reads as (phone and caption over 40
            // characters) or main page narrower than 375, so a narrow main page switches to the
            // short title on any idiom; for example, a 45-character caption on a phone gives a
            // title of only ParentMenu plus a caption row.
            if (Device.Idiom == TargetIdiom.Phone && mFullCaption.Length > 40 | Application.Current.MainPage.Width < 375)
            {
                this.Title = ViewModel.ScreenObj.ParentMenu;
                mLargeTitle = true;
            }
            else
            {
                this.Title = mFullCaption;
            }
            
            // Fills LHSstck now, but the stack is only placed on screen once OnSizeAllocated calls
            // CreatePanels.
            CreateScreen();

            // Placeholder content only; CreatePanels replaces this grid when the page first gets a
            // size.
            mGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            this.Content = mGrid;
        }

        /// <summary>
        /// Refreshes the data entry view's state each time the page reappears, for instance after
        /// returning from a pushed ResultsPage or ImagesPage.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.DataEntryView != null)
            {
                DataEntryView.CallScreenStateChanged();
            }
        }
        /// <summary>
        /// Every allocation, including one from rotation, rebuilds the whole grid; the flag stops
        /// an allocation raised while CreatePanels assigns Content from starting a nested rebuild.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            mWidth = width;
            mHeight = height;

            if(!mBuilding)
            {
                mBuilding = true;
                CreatePanels();
                // Relies on DataEntryView already existing, which the constructor's CreateScreen
                // call provides.
                DataEntryView.CallScreenStateChanged();
                mBuilding = false;
            }
        }

        /// <summary>
        /// Builds a fresh grid on every call. Layout: an optional 20-unit caption row, then a star
        /// content row. On tablets in landscape a second 2* column holds the right panel; in
        /// portrait an extra star row holds it under the left stack. Phones get a single column.
        /// </summary>
        private void CreatePanels()
        {
            try
            {
                // Content goes in row 1 when a caption row occupies row 0, otherwise in row 0.
                int RowNo = 0;

                double ScreenCaptionRowHt = 0;
                double ScreenCaptionFont = 14;

                mGrid = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                if (mLargeTitle)
                {
                    RowNo = 1;
                    ScreenCaptionRowHt = 20;

                    StackLayout ScreenCaptionStk = new StackLayout()
                    {
                        BackgroundColor = (Color)Application.Current.Resources["CALSAVIK100"],
                        HeightRequest = ScreenCaptionRowHt
                    };

                    mScreenCaption = new Label()
                    {
                        Text = mPhoneCaption,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = ScreenCaptionFont,
                        TextColor = (Color)Application.Current.Resources["CHHORANGE"],
                        LineBreakMode = LineBreakMode.TailTruncation,
                    };

                    ScreenCaptionStk.Children.Add(mScreenCaption);
                    mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20, GridUnitType.Absolute) });
                    mGrid.Children.Add(ScreenCaptionStk, 0, 0);
                    // In tablet landscape the caption spans both columns, so it also sits above
                    // the right panel added further down.
                    if (Device.Idiom != TargetIdiom.Phone && mWidth > mHeight)
                    {
                        Grid.SetColumnSpan(ScreenCaptionStk, 2);
                    }
                }

                LHSstck.BackgroundColor = (Color)Application.Current.Resources["CALSAVIK20"];

                mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

                mGrid.Children.Add(LHSstck, 0, RowNo);

                // Kept across rebuilds so that the panel last shown stays visible after rotation.
                if (RHSstck == null)
                {
                    RHSstck = new RelativeLayout()
                    {
                        BackgroundColor = (Color)Application.Current.Resources["CALSAVIK40"],
                    };
                }

                if (Device.Idiom != TargetIdiom.Phone)
                {
                    if (mWidth > mHeight)
                    {
                        // Left and right columns split the width 1:2; for example, a 1024-wide
                        // landscape page gives roughly 341 to the entry stack and 683 to the
                        // panel.
                        mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
                        mGrid.Children.Add(RHSstck, 1, RowNo);
                    }
                    else
                    {
                        // Portrait tablets stack the panel under the entry view; the two star rows
                        // share the height remaining after any caption row equally.
                        mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                        mGrid.Children.Add(RHSstck, 0, RowNo + 1);
                    }
                }

                this.Content = mGrid;

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Each click resets the loads on the shared view model, builds a new LiveLoadView and
        /// replaces whatever the right panel held.
        /// </summary>
        private void DataEntryView_LiveLoadsClicked(object sender, EventArgs e)
        {
            ViewModel.ResetLoads();

            mLiveLoadView = new LiveLoadView(ViewModel);
            mLiveLoadView.UpdateMainPage += LoadView_UpdateMainPage;

            RHSstck.Children.Clear();

            mLiveLoadView.HorizontalOptions= LayoutOptions.FillAndExpand;
            mLiveLoadView.VerticalOptions= LayoutOptions.FillAndExpand;

            // The panel height is half the right panel's height; for example, a 700-high panel
            // gives a 350-high load view.
            Constraint RHSstckconstraintheight = Constraint.RelativeToParent((parent) => { return parent.Height / 2; });

            RHSstck.Children.Add(mLiveLoadView, null, null, null, RHSstckconstraintheight);
        }

        /// <summary>
        /// Follows the same steps as the live loads handler, including the reset of loads and the
        /// half-height constraint, but for dead loads.
        /// </summary>
        private void DataEntryView_DeadLoadsClicked(object sender, EventArgs e)
        {
            ViewModel.ResetLoads();

            mDeadLoadView = new DeadLoadView(ViewModel);
            mDeadLoadView.UpdateMainPage += LoadView_UpdateMainPage;

            RHSstck.Children.Clear();

            mDeadLoadView.HorizontalOptions = LayoutOptions.FillAndExpand;
            mDeadLoadView.VerticalOptions = LayoutOptions.FillAndExpand;

            Constraint RHSstckconstraintheight = Constraint.RelativeToParent((parent) => { return parent.Height / 2; });

            RHSstck.Children.Add(mDeadLoadView, null, null, null, RHSstckconstraintheight);
        }
   
        /// <summary>
        /// Both load views report through here, so edits made in either one reach the data entry
        /// view through UpdateDLLoadsColl.
        /// </summary>
        private void LoadView_UpdateMainPage(object sender, EventArgs e)
        {
            DataEntryView.UpdateDLLoadsColl(sender, e);
        }

        /// <summary>
        /// Unlike the load handlers, this does not reset loads first; the view gets two-thirds of
        /// the panel height, for example 600 of 900.
        /// </summary>
        private void DataEntryView_SpansAndSupportsClicked(object sender, EventArgs e)
        {
            mSpansAndSupportsView = new SpansAndSupportsView(ViewModel);
            mSpansAndSupportsView.UpdateMainPage += MSpansAndSupportsView_UpdateMainPage;

            RHSstck.Children.Clear();

            mSpansAndSupportsView.HorizontalOptions = LayoutOptions.FillAndExpand;
            mSpansAndSupportsView.VerticalOptions = LayoutOptions.FillAndExpand;

            Constraint RHSstckconstraintheight = Constraint.RelativeToParent((parent) => { return parent.Height * 2 / 3; });

            RHSstck.Children.Add(mSpansAndSupportsView, null, null, null, RHSstckconstraintheight);
        }

        private void MSpansAndSupportsView_UpdateMainPage(object sender, SpanSupportEventArgs e)
        {
            DataEntryView.UpdateSpansSuppColl(sender, e);
        }


        /// <summary>
        /// Clears the left stack and creates a new DataEntryContentView bound to the current
        /// ScreenObj, wiring its events afresh each time. The panel events are only subscribed off
        /// phones, since phones have no right panel.
        /// </summary>
        void CreateScreen()
        {
            try
            {
                LHSstck.Children.Clear();

                DataEntryView = new DataEntryContentView(ViewModel);

                DataEntryView.SimpleCalcClicked += CalcClicked;
                DataEntryView.SettingsClicked += SettingsClicked;
                DataEntryView.ImgBtnClicked += ImgButtonClicked;
                DataEntryView.MemberAdded += DataEntryView_MemberAdded;
                DataEntryView.VerticalOptions = LayoutOptions.FillAndExpand;
                if (Device.Idiom != TargetIdiom.Phone)
                {
                    DataEntryView.SpansAndSupportsClicked += DataEntryView_SpansAndSupportsClicked;
                    DataEntryView.DeadLoadsClicked += DataEntryView_DeadLoadsClicked;
                    DataEntryView.LiveLoadsClicked += DataEntryView_LiveLoadsClicked;
                }

                LHSstck.Children.Add(DataEntryView);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void DataEntryView_MemberAdded(object sender, EventArgs e)
        {
            ReloadIcons();
        }

        /// <summary>
        /// Fetches a fresh screen object and rebuilds the entry view, then copies each prior value
        /// onto the first field whose ID matches its key; keys with no matching field are ignored.
        /// </summary>
        void ReLoadScreen(Dictionary<string, string> PriorValues = null) //optional input value to carry over after a screen reload
        {
            try
            {
                ViewModel.ScreenObj = Globals.AllScreens.Screen(mDITMenuItem.Screen, Globals.CurrentJobElement.CurrentAnalysis, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass);

                CreateScreen();

                if (PriorValues != null) //optional put prior values back and refresh
                {
                    foreach (var Itm in PriorValues) //get the values that were changed
                    {
                        foreach (calsavikSCR_InputField field in ViewModel.ScreenObj.InputFieldsRecursive)
                        {
                            if (Itm.Key == field.ID) //found the matching field
                            {
                                field.Value = Itm.Value; //set it to user selected value
                                field.RefreshUIValue = true; //set fields to refresh on next cycle flag to trigger update
                                break;
                            }
                        }
                    }
                    // Only runs when prior values were restored, so the fields flagged with
                    // RefreshUIValue get redrawn.
                    DataEntryView.CallScreenStateChanged(); //call the appearing function
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// On tablets the ResultsSummaryView fills the full width and height of the right panel; on
        /// phones the result is shown on a pushed ResultsPage. The try block also catches failures
        /// from the awaited push.
        /// </summary>
        async void CalcClicked(object Sender, EventArgs<calsavikCS_SimpleDesign> args)
        {
            try
            {
                if (Device.Idiom != TargetIdiom.Phone)
                {
                    RHSstck.Children.Clear();
                    var panelresultsview = new ResultsSummaryView(args.Value);
                    Constraint RHSstckconstraintheight = Constraint.RelativeToParent((parent) => { return parent.Height; });
                    Constraint RHSstckconstraintwidth = Constraint.RelativeToParent((parent) => { return parent.Width; });
                    RHSstck.Children.Add(panelresultsview, null, null, RHSstckconstraintwidth, RHSstckconstraintheight);
                }
                else
                {
                    await this.Navigation.PushAsync(new ResultsPage(args.Value, designITNavigationPage.eBackButtonStyle.Back));
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Chooses which image or action screen to show: the alternate display action when one is
        /// supplied, otherwise the field's focus action. A null or blank ID does nothing.
        /// </summary>
        async void ImgButtonClicked(object Sender, ImageClickedEventArgs args)
        {
            try
            {
                string ID;

                if (args.AltDisplyActn != null) //some input fields like span and Floor open up different Actions when clicked
                {
                    ID = args.AltDisplyActn.ID; //get alternate display action
                }
                else
                {
                    //Get the ID to feed into a different screen to display data
                    ID = args.InptField.FocusAction;
                }

                //need to get the ID to feed into a different screen to display data
                if (!string.IsNullOrWhiteSpace(ID))
                {
                    // For the span fields, the clicked caption text overrides the ID. For example,
                    // a caption containing "single" in any case gives the single-span alternate
                    // action; if neither word appears, the ID stays unchanged.
                    if (args.InptField.ID == "SPAN_M" || args.InptField.ID == "SPANTYPE")
                    {
                        if (args.Caption.ToUpper().Contains("SINGLE"))
                        {
                            ID = ViewModel.ScreenObj.GetAltFocusAction(args.InptField, calsavikSpanType.PlankSingleSpan);
                        }
                        else if (args.Caption.ToUpper().Contains("CONTINUOUS"))
                        {
                            ID = ViewModel.ScreenObj.GetAltFocusAction(args.InptField, calsavikSpanType.PlankContinuousSpan);
                        }
                    }


                    if (Device.Idiom != TargetIdiom.Phone)
                    {
                        RHSstck.Children.Clear();
                        var imageview = new ImagesContentView(ID);
                        imageview.HorizontalOptions = LayoutOptions.FillAndExpand;
                        imageview.VerticalOptions = LayoutOptions.FillAndExpand;
                        // Passes the whole page size rather than the right panel's size.
                        var mysize = new Size(mWidth, mHeight);
                        imageview.DisplayAction(mysize);
                        Constraint RHSstckconstraintheight = Constraint.RelativeToParent((parent) => { return parent.Height / 2; });
                        RHSstck.Children.Add(imageview, null, null, null, RHSstckconstraintheight);
                    }
                    else
                    {
                        await this.Navigation.PushAsync(new ImagesPage(ID));
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the screen with the carried-over values, then refreshes the view state whether
        /// or not any prior values were given.
        /// </summary>
        void SettingsClicked(object Sender, TempSettingsEventArgs e)
        {
            ReLoadScreen(e.PriorValues);
            DataEntryView.CallScreenStateChanged();
        }
    }

    /// <summary>
    /// Lets the user type a value for a combo picker; Accept is enabled only for text that parses
    /// as a double inside the field's MinValue to MaxValue range.
    /// </summary>
    public class UserEntryPage : BaseContentPage
    {
        private calsavikLabel lblError;
        private calsavikEntry txtText;
        private calsavikButton btnAccept;
        private calsavikPicker mPicker;
        private calsavikSCR_InputFieldCombo mInpFld;

        /// <summary>
        /// Carries the picker and the raw entered text, not a parsed number.
        /// </summary>
        public event EventHandler<UserComboEntryEventArgs> AcceptPressed;

        public UserEntryPage(calsavikPicker pckr)
            : base(designITNavigationPage.eBackButtonStyle.Discard)
        {
            this.mPicker = pckr;
            // The picker's input field must be a combo field, since this cast throws
            // InvalidCastException for any other type.
            mInpFld = ((calsavikSCR_InputFieldCombo)pckr.calsavikInputFld);
            var sl = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 5 };

            var slInner = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                Orientation = StackOrientation.Horizontal
            };

            var lblInst = new calsavikLabel()
            {
                Text = "User entered value",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 60,
                Style = (Style)Application.Current.Resources["CALSAVIKLabel1"],
            };

            sl.Children.Add(lblInst);

            BoxView divInst = new BoxView()
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["CALSAVIK80"],
            };

            sl.Children.Add(divInst);

            var lblVal = new Label
            {
                Text = pckr.calsavikInputFld.Caption,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            slInner.Children.Add(lblVal);

            txtText = new calsavikEntry
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Keyboard = Keyboard.Numeric,
                WidthRequest = 75,
            };

            txtText.TextChanged += TxtText_TextChanged;

            slInner.Children.Add(txtText);

            sl.Children.Add(slInner);

            lblError = new calsavikLabel
            {
                TextColor = Xamarin.Forms.Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            sl.Children.Add(lblError);

            btnAccept = new calsavikButton
            {
                Text = "Accept",
                WidthRequest = 150,
                IsEnabled = false,
            };

            btnAccept.Clicked += BtnAccept_Clicked;

            sl.Children.Add(btnAccept);

            Content = sl;
        }

        /// <summary>
        /// Re-checks the text on every change. For example, with min 0 and max 10, "12" shows
        /// "Input must be &gt;= 0 and &lt;= 10" and disables Accept, "abc" shows the numeric
        /// message, and "5" hides the error and enables Accept.
        /// </summary>
        private void TxtText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                #region Edit double check value
                // user entry for combo box - must be in valid range and numeric
                lblError.IsVisible = false;

                if (!string.IsNullOrEmpty(txtText.Text)) // if there is something entered
                {

                    if (!IsNumeric(txtText.Text))             // not numeric
                    {
                        lblError.Text = "Input must be numeric";
                        lblError.IsVisible = true;
                    }
                    else                                    // entered value is numberic
                    {
                        // The parse cannot fail here, because IsNumeric has just accepted the same
                        // text.
                        double.TryParse(txtText.Text, out double val);
                        double min = -1;
                        double max = -1;
                        min = mInpFld.MinValue;
                        max = mInpFld.MaxValue;
                        // Both bounds are inclusive, so values equal to min or max pass.
                        if (val < min | val > max)    //valid range
                        {
                            lblError.Text = "Input must be >= " + min.ToString() + " and <= " + max.ToString();
                            lblError.IsVisible = true;
                        }
                    }
                }
                else  // text not entered
                {
                    btnAccept.IsEnabled = false;
                }

                // turn Accept on or off depening on lblError visibility
                btnAccept.IsEnabled = !lblError.IsVisible && !string.IsNullOrEmpty(txtText.Text);   // on if error not visible and text entered
                #endregion
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Uses double.TryParse with the current culture, so the accepted decimal and thousands
        /// separators depend on the device settings.
        /// </summary>
        private bool IsNumeric(string val)
        {
            double result;
            return (double.TryParse(val, out result));
        }

        /// <summary>
        /// Raises AcceptPressed before popping, so subscribers see the picker and text while this
        /// page is still on the stack; the pop goes through the main page's navigation.
        /// </summary>
        private void BtnAccept_Clicked(object sender, EventArgs e)
        {
            if (AcceptPressed != null)
            {
                AcceptPressed(this, new UserComboEntryEventArgs(this.mPicker, this.txtText.Text));
            }

            Application.Current.MainPage.Navigation.PopAsync();
        }
    }

    /// <summary>
    /// Displays a named PDF in a custom web view filling the page.
    /// </summary>
    public class ViewPDFPage : BaseContentPage
    {
        private string mPDFName;

        private ContentPage contentpage;

        StackLayout mSL = new StackLayout();

        /// <summary>
        /// Only stores the name and sets up an empty stack; the web view is added later, in
        /// OnAppearing.
        /// </summary>
        public ViewPDFPage(string PDFName, ContentPage pg) : base(designITNavigationPage.eBackButtonStyle.Back)
        {
            contentpage = pg;

            mPDFName = PDFName;

            mSL.HorizontalOptions = LayoutOptions.FillAndExpand;
            mSL.VerticalOptions = LayoutOptions.FillAndExpand;
            Content = mSL;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowPDF();
        }


        private void ShowPDF()
        {
            try
            {
                // The string Globals.GetPDF returns for the name becomes the web view's Uri.
                string PDF_URI = Globals.GetPDF(mPDFName);

                var pdf = new CustomWebView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Uri = PDF_URI
                };

                mSL.Children.Add(pdf);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }

        }

        /// <summary>
        /// Closes by popping the modal stack of the page supplied to the constructor.
        /// </summary>
        private void Handle_Clicked(object sender, EventArgs e)
        {
            contentpage.Navigation.PopModalAsync();
        }
    }
}
