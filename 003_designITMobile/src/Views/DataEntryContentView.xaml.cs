/*
 * Builds a data-entry form at run time from the input-field tree in ScreenViewModel.ScreenObj.
 * Each field becomes a row of Xamarin.Forms controls, stacked inside nested relative layouts, and
 * the code keeps the model and those controls in step. As controls are built, each one goes into
 * UIItems together with its row container and its model field, and later lookups by model ID or
 * control name search that list. When the user edits a control, the value is written back to the
 * field, the model's ScreenStateChanged runs, and PostProcessScreenEvents walks the tree again to
 * reapply visibility, enabled state, captions and flagged values and to decide whether the
 * calculate button is enabled. Spans and loads are edited on pushed pages on phones, or through
 * events raised to the host on other devices.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.Views.Calculators;
using designIT_Mobile.Views.Settings;
using Newtonsoft.Json;
using solsaFen;
using solsaFen.calsavikLoads;
using galriTia;
using solsaFen.Members;
using solsaFen.Parameters;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using designIT_Mobile.ViewModels;
using solsaFen.Engineering_Simple;
using Plugin.Messaging;

namespace designIT_Mobile.Views
{
    public partial class DataEntryContentView : ContentView
    {
        const string BULLET = @"	•";

        private const int mInpHgt = 50;
        private const int mPadding = 5;

        /// <summary>
        /// Set by ProcessFocusAction to the most recent field whose change or toggle ran its focus
        /// action. Calculator input fields are skipped.
        /// </summary>
        private calsavikSCR_InputField mLastInputFieldFocused;
        /// <summary>
        /// Holds the action ID most recently passed to ProcessAction. A null or blank ID is
        /// recorded here as well.
        /// </summary>
        private string mLastActionId;
        /// <summary>
        /// These events go to the hosting page. SimpleCalcClicked carries the analysed simple
        /// design, ImgBtnClicked carries a field with its help action, RedrawBeam asks for the beam
        /// drawing to be refreshed, and the spans and loads events stand in for page navigation
        /// when the device is not a phone.
        /// </summary>
        public event EventHandler<EventArgs<calsavikCS_SimpleDesign>> SimpleCalcClicked;
        public event EventHandler<EventArgs<calsavikCS_MemberCalculator>> ComplexCalcClicked;
        public event EventHandler<ImageClickedEventArgs> ImgBtnClicked;
        public event EventHandler MemberAdded;
        public event EventHandler<EventArgs<bool>> RedrawBeam;
        public event EventHandler<TempSettingsEventArgs> SettingsClicked;
        public event EventHandler SpansAndSupportsClicked;
        public event EventHandler DeadLoadsClicked;
        public event EventHandler LiveLoadsClicked;

        /// <summary>
        /// Cross-reference between each rendered control, its row container and its model field,
        /// filled in creation order. Every Find method scans this list from the start and returns
        /// the first match, so two fields with the same ID resolve to the one created earlier.
        /// </summary>
        private List<InpFldXrefItem> UIItems = new List<InpFldXrefItem>();
        private ScreenViewModel ViewModel;

        /// <summary>
        /// Image bytes that the spans-and-supports page hands back through SpanSupportEventArgs.
        /// They are passed on to CalcResultsPage and stay null until that page reports back.
        /// </summary>
        private byte[] mSpanImg;
        /// <summary>
        /// Stays false while CreateScreen builds the controls. While false, the change handlers
        /// ignore the events raised when initial text, check states and selections are assigned. It
        /// becomes true once building finishes.
        /// </summary>
        bool mInpFldsCreated;

        /// <summary>
        /// Only loads the XAML: no form is built and ViewModel stays null.
        /// </summary>
        public DataEntryContentView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the view model before InitializeComponent and binding, then builds the form. The
        /// calculate button starts disabled and is enabled only by ScreenStateChanged, once the
        /// post-processing pass finds no missing required value and no visible error label.
        /// </summary>
        public DataEntryContentView(ScreenViewModel viewmodel)
        {
            try
            {
                ViewModel = viewmodel;
                InitializeComponent();
                BindingContext = viewmodel;

                btnCalc.IsEnabled = false;
                CreateScreen();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }

        }

        /// <summary>
        /// Finds the StackLayout named DataEntryLayout in the XAML content and appends one root
        /// relative layout that holds the whole field tree. If that layout is missing, nothing is
        /// added, yet mInpFldsCreated is still set, so the change handlers become active anyway.
        /// </summary>
        private void CreateScreen()
        {
            try
            {
                var AllLbl = (StackLayout)this.Content.FindByName("DataEntryLayout");
                if (AllLbl != null)
                {
                    // The root layout has no model field of its own. Top-level fields are laid out
                    // inside it with no caption, no border and no minimise image.
                    var allinputlayout = new CustomControls.chhRelativeLayout(null);

                    CreateScreenInputs("", false, allinputlayout, ViewModel.ScreenObj.InputFields, 2, 2, false, false, null);

                    // A non-empty AltCalcCaption replaces the calculate button's text defined in
                    // XAML.
                    if (!string.IsNullOrEmpty(ViewModel.ScreenObj.AltCalcCaption))
                    {
                        btnCalc.Text = ViewModel.ScreenObj.AltCalcCaption;
                    }
                    AllLbl.Children.Add(allinputlayout);
                }
                mInpFldsCreated = true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Lays out one level of fields as a vertical chain of rows inside parentview: an optional
        /// border bar, an optional caption row, then one row per field in list order. Each creator
        /// returns its row, which becomes PriorLayout, so the next row is constrained to sit 5
        /// units below it. Group boxes recurse back into this method with their child list.
        /// </summary>
        private void CreateScreenInputs(string Caption, bool DrawBorder, CustomControls.chhRelativeLayout parentview, List<calsavikSCR_InputField> InputFields, int X1pos, int X2pos, bool ForCalculator, bool KeepCurrentValue, Image btnMinimise = null, int HdrLevel = 1)
        {
            try
            {
                CustomControls.chhRelativeLayout PriorLayout = null;

                if (DrawBorder)
                {
                    // The border row is a 2-high black bar stretched to the parent's width, placed
                    // at the top of the group.
                    PriorLayout = AddRelativeLayout(parentview, PriorLayout, null);
                    var bv = new BoxView();
                    bv.HeightRequest = 2;
                     
                    bv.HorizontalOptions = LayoutOptions.FillAndExpand;
                    bv.BackgroundColor = Color.Black;

                    PriorLayout.BackgroundColor = Color.White;
                    PriorLayout.HeightRequest = 5; // increase size a little if drawing border
                    PriorLayout.Children.Add(bv,
                                         null,
                                        null,
                                        Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); }),
                                        null);
                }


                if (!(string.IsNullOrWhiteSpace(Caption)))
                {
                    // The caption uses HdrLevel as its label level, which selects one of the
                    // CHHLabel1 to CHHLabel3 styles. No field is passed, so this caption gets no
                    // help icon and is not recorded in UIItems.
                    PriorLayout = AddRelativeLayout(parentview, PriorLayout, null);
                    var lbl = AddLabelToContainer(Caption, PriorLayout, null, HdrLevel);
                }

                // The minimise image goes into the row created just above it, which is the caption
                // row or the border row. It sits 42 in from the parent's right edge, or 25 for a
                // level-2 heading.
                if (btnMinimise != null)
                {
                    int deduct = 42;
                    if (HdrLevel == 2)
                    {
                        deduct = 25;
                    }

                    var hConst = Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width - deduct); });
                    PriorLayout.Children.Add(btnMinimise, hConst, null);
                }



                double Wid = parentview.Width;

                // Dispatch is by runtime type, except that the ID "LINE" is tested right after
                // numeric text boxes. A field that matches no branch produces no row and leaves
                // PriorLayout unchanged. A creator that fails returns null, so the next row
                // restarts at the top of parentview.
                foreach (calsavikSCR_InputField Inp in InputFields)
                {

                    if (Inp is calsavikSCR_InputFieldNumericTextBox)
                    {
                        PriorLayout = CreateNumericTextInput((calsavikSCR_InputFieldNumericTextBox)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    }
                    else if (Inp.ID == "LINE")
                    {
                        PriorLayout = CreateLine(Inp, parentview, PriorLayout);
                    }
                    else if (Inp is calsavikSCR_InputFieldGroupBox)
                    {
                        PriorLayout = CreateGroupInput((calsavikSCR_InputFieldGroupBox)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    }
                    else if (Inp is calsavikSCR_InputFieldRadioButton)
                    {
                        PriorLayout = CreateRadioButtonInput((calsavikSCR_InputFieldRadioButton)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    }
                    else if (Inp is calsavikSCR_InputFieldCheckBox)
                    {
                        PriorLayout = CreateCheckboxInput((calsavikSCR_InputFieldCheckBox)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    }
                    else if (Inp is calsavikSCR_InputFieldCombo)
                    {
                        PriorLayout = CreateComboInput((calsavikSCR_InputFieldCombo)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    }
                    else if (Inp is calsavikSCR_InputFieldLabelAndCommand)
                    {
                        PriorLayout = CreateLabelAndCommand((calsavikSCR_InputFieldLabelAndCommand)Inp, parentview, PriorLayout, X1pos, X2pos, ForCalculator, KeepCurrentValue);
                    } 
                    else if (Inp is calsavikSCR_InputFieldLabel)
                    {
                        // Plain labels are tested after the label-and-command type. If that type
                        // derives from this one, this order is what gives command fields their
                        // button row.
                        PriorLayout = CreateLabel((calsavikSCR_InputFieldLabel)Inp, parentview, PriorLayout, X1pos, X2pos);
                    }
                }
            }

            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds a horizontal rule row for a field whose ID is "LINE": a 2-high gray bar across
        /// the width, inside a white row 3 high. The row is not recorded in UIItems, so later
        /// lookups by ID or container name do not find it.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateLine(calsavikSCR_InputField inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout)
        {
            try
            {
                PriorLayout = AddRelativeLayout(parentview, PriorLayout, null);
                var bv = new BoxView();
                bv.HeightRequest = 2;
                

                bv.BackgroundColor = Color.Gray;
                bv.HorizontalOptions = LayoutOptions.FillAndExpand;

                PriorLayout.BackgroundColor = Color.White;
                PriorLayout.HeightRequest = 3; // reduce size a little if drawing line
                PriorLayout.Children.Add(bv,
                                     null,
                                    null,
                                    Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); }),
                                    null);


                return PriorLayout;

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }
        /// <summary>
        /// Works like CreateGroupInput but has no minimise image and does not apply the field's
        /// initial Visible and Enabled flags. The child rows are built first; then the group layout
        /// is registered and added at x 0, full width, either at y 0 or 5 below PriorLayout.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateColumnGroupInput(calsavikSCR_InputFieldGroupBox inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = new CustomControls.chhRelativeLayout(inp);
                if (inp.ChildInputFields != null && inp.ChildInputFields.Count > 0)
                {
                    CreateScreenInputs(inp.Caption, inp.DrawBorder, tview, inp.ChildInputFields, x1pos, x2pos, ForCalculator, KeepCurrentValue, null, inp.HeadingLevel);
                }

                // The group layout is stored as both container and control, and its name becomes
                // the field's ContainerResourceId. FindContainerView can then find the whole group
                // so post-processing can hide or disable it.
                UIItems.Add(new InpFldXrefItem(tview.Name, tview, tview, inp));
                inp.ControlResourceId.Add(tview.Name);
                inp.ContainerResourceId = tview.Name;


                var hConst = Constraint.Constant(0);

                var wConst = Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); });
                Constraint vConst;
                if (PriorLayout == null)
                {
                    vConst = Constraint.Constant(0);
                }
                else
                {
                    vConst = Constraint.RelativeToView(PriorLayout, (parent, sibling) => { return sibling.Bounds.Height + sibling.Bounds.Y + 5; });
                }
                parentview.Children.Add(tview,
                                        hConst,
                                        vConst,
                                        wConst,
                                        null);

                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a nested relative layout for a group-box field and fills it by recursing into
        /// CreateScreenInputs with the children. The layout is registered in UIItems and added to
        /// parentview at full width, either at the top or 5 below PriorLayout. The bottom padding
        /// of 2 keeps the next row from touching the group's last child.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateGroupInput(calsavikSCR_InputFieldGroupBox inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = new CustomControls.chhRelativeLayout(inp);
                tview.Padding = new Xamarin.Forms.Thickness(0, 0, 0, 2);

                Image btn = null;
                // A minimisable group gets a toggle image whose source matches IsMinimised, plus a
                // minimum height of 40. Tapping it flips both the flag and the image, then runs
                // ScreenStateChanged and the group's focus action, so the model's reaction to the
                // new state is pushed back to the views.
                if (inp.CanMinimise)
                {
                    tview.MinimumHeightRequest = 40;
                    btn = new Image();
                    if (inp.IsMinimised)
                    {
                        btn.Source = "maximise_21.png";
                    }
                    else
                    {
                        btn.Source = "minimise_21.png";
                    }

                    TapGestureRecognizer Tag = new TapGestureRecognizer();
                    Tag.Tapped += (s, e) =>
                    {
                        if (!inp.IsMinimised)
                        {
                            btn.Source = "maximise_21.png";
                            inp.IsMinimised = true;
                        }
                        else
                        {
                            btn.Source = "minimise_21.png";
                            inp.IsMinimised = false;
                        }
                        ScreenStateChanged(inp);
                        ProcessFocusAction(inp, inp.FocusAction);
                    };


                    btn.GestureRecognizers.Add(Tag);

                }


                // The header (border, caption and minimise image) is built inside the recursive
                // call, so a group with no children renders as an empty layout with no header.
                if (inp.ChildInputFields != null && inp.ChildInputFields.Count > 0)
                {
                    CreateScreenInputs(inp.Caption, inp.DrawBorder, tview, inp.ChildInputFields, x1pos, x2pos, ForCalculator, KeepCurrentValue, btn, inp.HeadingLevel);
                }

                UIItems.Add(new InpFldXrefItem(tview.Name, tview, tview, inp));
                inp.ControlResourceId.Add(tview.Name);
                inp.ContainerResourceId = tview.Name;

                var hConstant = Constraint.Constant(0);

                var wConstant = Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); });
                Constraint vConstant;
                if (PriorLayout == null)
                {
                    vConstant = Constraint.Constant(0);
                }
                else
                {
                    vConstant = Constraint.RelativeToView(PriorLayout, (parent, sibling) => { return sibling.Bounds.Height + sibling.Bounds.Y + 5; });
                }
                // Initial visibility and enabled state come from the field. Later changes arrive
                // through PostProcessScreenEventsRecursive, which finds this layout by
                // ContainerResourceId.
                tview.IsVisible = inp.Visible;
                tview.IsEnabled = inp.Enabled;
                parentview.Children.Add(tview,
                                        hConstant,
                                        vConstant,
                                        wConstant,
                                        null);

                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a row holding a single caption label, inset 5 on the left with a width of the row
        /// minus 10. The label itself is the xref control, which lets
        /// PostProcessScreenEventsRecursive rewrite its text whenever the field's Caption changes.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateLabel(calsavikSCR_InputFieldLabel inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                var lbl = new CustomControls.calsavikLabel(inp);
                lbl.Text = inp.Caption;
                inp.ControlResourceId.Add(lbl.Name);
                inp.ContainerResourceId = tview.Name;

                var hConstraint = Constraint.Constant(5);

                tview.Children.Add(lbl,
                    hConstraint,
                    Constraint.Constant(0),
                    Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width - 10); }),
                    null);

                var tviewObj = new InpFldXrefItem(lbl.Name, tview, lbl, inp);
                UIItems.Add(tviewObj);

                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a row with a styled button on the right and the caption, with its hidden error
        /// label, on the left. The field's ID later decides in LabelBtn_Clicked what the button
        /// does.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateLabelAndCommand(calsavikSCR_InputFieldLabelAndCommand inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                var btn = new CustomControls.chhLabelButton(inp);

                btn.Style = (Style)Xamarin.Forms.Application.Current.Resources["calsavikButton"];
                

                btn.Text = inp.ButtonText;
                btn.WidthRequest = inp.width;
                btn.Clicked += LabelBtn_Clicked;
                inp.ControlResourceId.Add(btn.Name);
                inp.ContainerResourceId = tview.Name;

                // x is the parent width minus the computed input width minus 5, so the button's
                // right edge sits 5 in from the row edge. For example, a field width of -1 gives
                // an input width of 75, which places the button at parent width minus 80, 5 down,
                // and 40 high.
                var hConst = Constraint.RelativeToParent((parent) => { return parent.Width - (GetInputWidth(inp) + 5); });

                tview.Children.Add(btn,
               hConst,
                Constraint.Constant(5),
                    Constraint.Constant(GetInputWidth(inp)),
                    Constraint.Constant(40));
                InpFldXrefItem tviewObj = new InpFldXrefItem(btn.Name, tview, btn, inp);

                // tviewObj is passed by ref so AddLabelToContainer can store the caption label and
                // error label on the xref before it is registered. RefreshCommandLabel later
                // writes new captions through that FieldLabel.
                AddLabelToContainer(inp.Caption, tview, inp, ref tviewObj, 3);

                UIItems.Add(tviewObj);


                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Routes a command button by its field ID. On phones it pushes the matching editor page
        /// and subscribes to that page's UpdateMainPage callback, so the form is refreshed when the
        /// page reports back. On other devices it raises the matching event for the host instead.
        /// </summary>
        private async void LabelBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                chhLabelButton btn = (chhLabelButton)sender;
                switch (((calsavikSCR_InputFieldLabelAndCommand)(calsavikSCR_InputField)btn.calsavikInputFld).ID)
                {
                    case "SPANS_AND_SUPPORTS_CMD":
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            SpanAndSupportsPage page = new SpanAndSupportsPage(ViewModel, designITNavigationPage.eBackButtonStyle.Discard);
                            page.UpdateMainPage += UpdateSpansSuppColl;
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                        }
                        else
                        {
                            SpansAndSupportsClicked.Invoke(this, new EventArgs());
                        }
                        break;
                    case "CALC_DEADLOAD_CMD":
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            DeadLoadsPage page = new DeadLoadsPage(ViewModel, designITNavigationPage.eBackButtonStyle.Discard);
                            page.UpdateMainPage += UpdateDLLoadsColl;
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                        }
                        else
                        {
                            DeadLoadsClicked.Invoke(this, new EventArgs());
                        }
                        break;
                    case "CALC_LIVELOAD_CMD":
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            LiveLoadPage page = new LiveLoadPage(ViewModel, designITNavigationPage.eBackButtonStyle.Discard);
                            page.UpdateMainPage += UpdateLLLoadsColl;
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                        }
                        else
                        {
                            LiveLoadsClicked.Invoke(this, new EventArgs());
                        }
                        break;
                    case "CALC_PERPWALLS_CMD":
                        break;

                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Called after dead loads are edited: marks the command field's caption as applied, reruns
        /// the post-processing pass so the views follow the model, and raises RedrawBeam with true.
        /// The calc flag gathered here stays local and is not applied to the button.
        /// </summary>
        public void UpdateDLLoadsColl(object sender, EventArgs args)
        {
            try
            {
                // This local btnCalc hides the XAML button of the same name for the rest of the
                // method.
                bool btnCalc = false;

                calsavikSCR_InputFieldLabelAndCommand inpcmd = (calsavikSCR_InputFieldLabelAndCommand)FindInputFieldByInputFieldName("CALC_DEADLOAD_CMD").InpFld;
                inpcmd.Caption = "Floor Dead Loads applied";
                PostProcessScreenEvents(ref btnCalc);
                RedrawBeam?.Invoke(this, true);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Live-load counterpart of UpdateDLLoadsColl: the same caption, post-processing and redraw
        /// steps, applied to CALC_LIVELOAD_CMD.
        /// </summary>
        public void UpdateLLLoadsColl(object sender, EventArgs args)
        {
            try
            {
                bool btnCalc = false;

                calsavikSCR_InputFieldLabelAndCommand inpcmd = (calsavikSCR_InputFieldLabelAndCommand)FindInputFieldByInputFieldName("CALC_LIVELOAD_CMD").InpFld;
                inpcmd.Caption = "Floor Live Loads applied";
                PostProcessScreenEvents(ref btnCalc);
                RedrawBeam?.Invoke(this, true);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Callback from the spans-and-supports page, and it does nothing unless the form has a
        /// SPANSANDSUPPORTS field. Otherwise it keeps the span drawing for the results page,
        /// derives default loads on the two screens that use them, and runs the usual state-change
        /// pass before asking for a redraw.
        /// </summary>
        public void UpdateSpansSuppColl(object sender, SpanSupportEventArgs args)
        {
            try
            {
                InpFldXrefItem SSuiitem = FindInputFieldByInputFieldName("SPANSANDSUPPORTS");
                if (SSuiitem != null)
                {
                    mSpanImg = args.SpanSupportImage;
                    // Only FLOORJOIST_HOLES and SIMPLE_DECK4 derive captions and loads from the
                    // spans. Other screens just get the state refresh below.
                    switch ((calsavikEnumScreenNames)ViewModel.ScreenObj.ScreenID)
                    {
                        case calsavikEnumScreenNames.FLOORJOIST_HOLES:
                        case calsavikEnumScreenNames.SIMPLE_DECK4:
                            UpdateSpansSuppColl_Simple(SSuiitem);
                            break;
                        default:
                            break;
                    }

                    // Fire screen event
                    ScreenStateChanged(SSuiitem.InpFld);
                    // ScreenStateChanged has already set the calculate button. This second pass
                    // only resyncs the views, and its flag is discarded.
                    bool btnCalcEnabled = false;
                    PostProcessScreenEvents(ref btnCalcEnabled);
                    RedrawBeam?.Invoke(this, true);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Derives captions, completion markers and default loads from ViewModel.SpanSuppColl. All
        /// six fields are looked up by ID and three of them are cast to the label-and-command type.
        /// If a screen lacks any of them, execution ends in the catch block and nothing after the
        /// failed lookup is changed.
        /// </summary>
        private void UpdateSpansSuppColl_Simple(InpFldXrefItem SSuiitem)
        {
            try
            {
                InpFldXrefItem SSi = FindInputFieldByInputFieldName("SPANSANDSUPPORTS");
                InpFldXrefItem DLi = FindInputFieldByInputFieldName("CALC_DEADLOAD");
                InpFldXrefItem LLi = FindInputFieldByInputFieldName("CALC_LIVELOAD");
                InpFldXrefItem SSuiXi = FindInputFieldByInputFieldName("SPANS_AND_SUPPORTS_CMD");
                InpFldXrefItem DLuiXi = FindInputFieldByInputFieldName("CALC_DEADLOAD_CMD");
                InpFldXrefItem LLuiXi = FindInputFieldByInputFieldName("CALC_LIVELOAD_CMD");
                calsavikSCR_InputFieldLabelAndCommand SSpsui = (calsavikSCR_InputFieldLabelAndCommand)SSuiXi.InpFld;
                calsavikSCR_InputFieldLabelAndCommand DLpsui = (calsavikSCR_InputFieldLabelAndCommand)DLuiXi.InpFld;
                calsavikSCR_InputFieldLabelAndCommand LLpsui = (calsavikSCR_InputFieldLabelAndCommand)LLuiXi.InpFld;
                bool BtnCalcEnabled = false;
                if (ViewModel.SpanSuppColl.IsValidFordrawing)
                {
                    string s = "";
                    if (ViewModel.SpanSuppColl.SpanCount > 1)
                    {
                        s = "s";
                    }
                    // For a total of 4800 and a SpanCount of 2, the caption reads "Beam length:
                    // 4800 mm, 2 spans"; a single span drops the trailing s. Setting Value to
                    // "true" gives the field a non-empty value, so it counts as filled in the
                    // required-value check.
                    SSpsui.Caption = "Beam length: " + ViewModel.SpanSuppColl.TotalLengthSpansAndSupports.ToString() + " mm, " + ViewModel.SpanSuppColl.SpanCount.ToString() + " span" + s;
                    SSuiXi.InpFld.Value = "true";

                    // Dead loads are regenerated when there is no load set, no dead UDL, or when
                    // the dead-load length no longer equals the total length, for example after
                    // the beam changes from 4800 to 5400. A user's dead loads whose length still
                    // matches are kept.
                    if (ViewModel.AllLoads == null || ViewModel.AllLoads.DeadLoadUDLColl.Count == 0 || ViewModel.AllLoads.DeadLoadLength() != ViewModel.SpanSuppColl.TotalLengthSpansAndSupports)
                    {
                        if (ViewModel.AllLoads == null)
                        {
                            ViewModel.AllLoads = new calsavikAllLoads();
                        }
                        ViewModel.AllLoads.DeadLoadUDLColl = new List<calsavikDeadLoadUDL>();
                        // The default is a single dead UDL with the position pair (0, total
                        // length) and the value 40.
                        ViewModel.AllLoads.DeadLoadUDLColl.Add(new calsavikDeadLoadUDL(new calsavikCS_Position(0, ViewModel.SpanSuppColl.TotalLengthSpansAndSupports), 40));
                        DLpsui.Caption = "Default Floor Dead Loads applied";
                        DLuiXi.InpFld.Value = "true";
                    }

                    // Live loads use the same regeneration test. With cantilever A at 600,
                    // TotalLengthSpansAndSupportsNoOH at 4000 and cantilever B at 300, three UDLs
                    // are added in order: (0, 600) with LiveLoadCollection[1], (600, 4000) with
                    // LiveLoadCollection[0], and (4600, 300) with LiveLoadCollection[1]. A
                    // cantilever of length 0 is skipped, so a beam with none gets only the [0]
                    // segment.
                    if (ViewModel.AllLoads == null || ViewModel.AllLoads.LiveLoadUDLColl.Count == 0 || ViewModel.AllLoads.LiveLoadLength() != ViewModel.SpanSuppColl.TotalLengthSpansAndSupports)
                    {
                        if (ViewModel.AllLoads == null)
                        {
                            ViewModel.AllLoads = new calsavikAllLoads();
                        }

                        ViewModel.AllLoads.LiveLoadUDLColl = new List<calsavikLiveLoadUDL>();
                        calsavikCS_LiveLoad LL;
                        if (ViewModel.SpanSuppColl.CantileverALength > 0)
                        {
                            LL = Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[1];
                            ViewModel.AllLoads.LiveLoadUDLColl.Add(new calsavikLiveLoadUDL(new calsavikCS_Position(0, ViewModel.SpanSuppColl.CantileverALength), LL));
                        }

                        LL = Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[0];
                        ViewModel.AllLoads.LiveLoadUDLColl.Add(new calsavikLiveLoadUDL(new calsavikCS_Position(ViewModel.SpanSuppColl.CantileverALength, ViewModel.SpanSuppColl.TotalLengthSpansAndSupportsNoOH), LL));

                        if (ViewModel.SpanSuppColl.CantileverBLength > 0)
                        {
                            LL = Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[1];
                            ViewModel.AllLoads.LiveLoadUDLColl.Add(new calsavikLiveLoadUDL(new calsavikCS_Position(ViewModel.SpanSuppColl.CantileverALength + ViewModel.SpanSuppColl.TotalLengthSpansAndSupportsNoOH, ViewModel.SpanSuppColl.CantileverBLength), LL));
                        }

                        LLpsui.Caption = "Default Floor Live Loads applied";
                        LLuiXi.InpFld.Value = "true";
                    }
                    // Runs once both load sets are settled, whether or not either set was
                    // replaced.
                    ViewModel.RefreshObservableCollections();
                    BtnCalcEnabled = true;
                }
                else
                {
                    // Without a drawable span set, each caption asks for entry and the three
                    // command values are cleared. Empty values then count as missing in the
                    // required-value check.
                    SSpsui.Caption = "Spans and supports need to be entered";
                    DLpsui.Caption = "Floor Dead Loads need to be entered";
                    LLpsui.Caption = "Floor Live Loads need to be entered";

                    DLuiXi.InpFld.Value = "";
                    LLuiXi.InpFld.Value = "";
                    SSuiXi.InpFld.Value = "";
                    BtnCalcEnabled = false;
                }

                // The dead and live load fields and their command buttons are enabled only when
                // the spans are valid, and disabled otherwise.
                FindInputFieldByInputFieldName("CALC_DEADLOAD").InpFld.Enabled = BtnCalcEnabled;
                FindInputFieldByInputFieldName("CALC_LIVELOAD").InpFld.Enabled = BtnCalcEnabled;
                LLpsui.Enabled = BtnCalcEnabled;
                DLpsui.Enabled = BtnCalcEnabled;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// A variant of UpdateSpansSuppColl_Simple that also handles a CALC_PERPWALLS command. It
        /// fills loads only when none exist, with no length comparison, sets no completion values,
        /// and puts a single live UDL over (0, total length) using LiveLoadCollection[0]. The dead
        /// and live command fields are read both as labels and as label-and-command objects.
        /// </summary>
        private void UpdateSpansSuppColl_Calc1(InpFldXrefItem SSuiitem)
        {
            try
            {

                InpFldXrefItem DLuiitem = FindInputFieldByInputFieldName("CALC_DEADLOAD_CMD");
                InpFldXrefItem LLuiitem = FindInputFieldByInputFieldName("CALC_LIVELOAD_CMD");
                InpFldXrefItem PPuiitem = FindInputFieldByInputFieldName("CALC_PERPWALLS_CMD");



                calsavikSCR_InputFieldLabel SSpsui = (calsavikSCR_InputFieldLabel)SSuiitem.InpFld;

                calsavikSCR_InputFieldLabel DLpsui = (calsavikSCR_InputFieldLabel)DLuiitem.InpFld;
                calsavikSCR_InputFieldLabelAndCommand DLui2 = (calsavikSCR_InputFieldLabelAndCommand)DLuiitem.InpFld;

                calsavikSCR_InputFieldLabel LLpsui = (calsavikSCR_InputFieldLabel)LLuiitem.InpFld;
                calsavikSCR_InputFieldLabelAndCommand LLui2 = (calsavikSCR_InputFieldLabelAndCommand)LLuiitem.InpFld;

                calsavikSCR_InputFieldLabelAndCommand PPui2 = (calsavikSCR_InputFieldLabelAndCommand)PPuiitem.InpFld;

                bool BtnCalcEnabled = false;

                if (ViewModel.SpanSuppColl.IsValidFordrawing)
                {
                    string s = "";
                    if (ViewModel.SpanSuppColl.SpanCount > 1)
                    {
                        s = "s";
                    }
                    SSpsui.Caption = "Beam length: " + ViewModel.SpanSuppColl.TotalLengthSpansAndSupports.ToString() + " mm, " + ViewModel.SpanSuppColl.SpanCount.ToString() + " span" + s;

                    if (ViewModel.AllLoads == null || ViewModel.AllLoads.DeadLoadUDLColl.Count == 0)
                    {
                        if (ViewModel.AllLoads == null)
                        {
                            ViewModel.AllLoads = new calsavikAllLoads();
                        }
                        ViewModel.AllLoads.DeadLoadUDLColl = new List<calsavikDeadLoadUDL>();
                        ViewModel.AllLoads.DeadLoadUDLColl.Add(new calsavikDeadLoadUDL(new calsavikCS_Position(0, ViewModel.SpanSuppColl.TotalLengthSpansAndSupports), 40));
                        DLpsui.Caption = "Default Floor Dead Loads appllied";
                    }

                    if (ViewModel.AllLoads == null || ViewModel.AllLoads.LiveLoadUDLColl.Count == 0)
                    {
                        if (ViewModel.AllLoads == null)
                        {
                            ViewModel.AllLoads = new calsavikAllLoads();
                        }
                        ViewModel.AllLoads.LiveLoadUDLColl = new List<calsavikLiveLoadUDL>();
                        calsavikCS_LiveLoad LL = Globals.CurrentJobElement.CurrentAnalysis.LiveLoadCollection[0];
                        ViewModel.AllLoads.LiveLoadUDLColl.Add(new calsavikLiveLoadUDL(new calsavikCS_Position(0, ViewModel.SpanSuppColl.TotalLengthSpansAndSupports), LL));
                        LLpsui.Caption = "Default Floor Live Loads appllied";
                    }
                    ViewModel.RefreshObservableCollections();
                    BtnCalcEnabled = true;
                }
                else
                {
                    SSpsui.Caption = "Spans and supports need to be entered";
                    DLpsui.Caption = "Floor Dead Loads need to be entered";
                    LLpsui.Caption = "Floor Live Loads need to be entered";
                    BtnCalcEnabled = false;
                }

                FindInputFieldByInputFieldName("CALC_DEADLOAD").InpFld.Enabled = BtnCalcEnabled;
                FindInputFieldByInputFieldName("CALC_LIVELOAD").InpFld.Enabled = BtnCalcEnabled;
                FindInputFieldByInputFieldName("CALC_PERPWALLS").InpFld.Enabled = BtnCalcEnabled;

                LLui2.Enabled = BtnCalcEnabled;
                DLui2.Enabled = BtnCalcEnabled;
                PPui2.Enabled = BtnCalcEnabled;

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds a row with a right-aligned numeric Entry 40 high and, on the left, a caption with
        /// its error label. The initial text is the field's current Value when KeepCurrentValue is
        /// set, otherwise its default. During the first build mInpFldsCreated is still false, so
        /// this assignment does not run Txt_TextChanged's model update.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateNumericTextInput(calsavikSCR_InputFieldNumericTextBox inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                calsavikEntry txt = new calsavikEntry(inp);
                txt.TextChanged += Txt_TextChanged;
                txt.Focused += Txt_Focused;
                txt.Unfocused += Txt_Unfocused;

                txt.Keyboard = Keyboard.Numeric;
                txt.ReturnType = ReturnType.Next;
                txt.HorizontalTextAlignment = TextAlignment.End;
                txt.CornerRadius = 3;
                txt.BorderWidth = 2;
                // txt.UIItems refers to this view's own list, so rows registered later are also
                // visible through it.
                txt.UIItems = UIItems;

                inp.ControlResourceId.Add(txt.Name);
                inp.ContainerResourceId = tview.Name;
                if (KeepCurrentValue)
                {
                    txt.Text = inp.Value;
                }
                else
                {
                    txt.Text = inp.GetDefaultValue();
                }

                // Despite its name, wConst is the x constraint: parent width minus input width
                // minus 5. The Entry is GetInputWidth wide, so a field width of 40 gives 70 and
                // the Entry starts at parent width minus 75.
                var wConst = Constraint.RelativeToParent((parent) => { return parent.Width - (GetInputWidth(inp) + 5); });
                tview.Children.Add(txt,
                wConst,
                    Constraint.Constant(5),
                    Constraint.Constant(GetInputWidth(inp)),
                    Constraint.Constant(40));

                InpFldXrefItem UIItem = new InpFldXrefItem(txt.Name, tview, txt, inp);

                AddLabelToContainer(inp.Caption, tview, inp, ref UIItem, 3);

                UIItems.Add(UIItem);


                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a row with a picker. Narrow pickers sit right-aligned beside the caption; wide
        /// ones go on their own line under the caption. Only editable combos get an error label,
        /// because inp.Editable is passed as AddErrorLabel.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateComboInput(calsavikSCR_InputFieldCombo inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                calsavikPicker cmb = new calsavikPicker(inp);
                cmb.Focused += Pckr_Focused;
                cmb.Unfocused += Pckr_Unfocused;
                cmb.SelectedIndexChanged += Pckr_SelectedIndexChanged;
                cmb.CornerRadius = 3;
                cmb.BorderWidth = 2;

                inp.ControlResourceId.Add(cmb.Name);
                inp.ContainerResourceId = tview.Name;

                double wid = GetInputWidth(inp);

                InpFldXrefItem cmui = new InpFldXrefItem(cmb.Name, tview, cmb, inp);

                Constraint Color1, Color2, FontAttr, Width;
                // Above 250, the picker starts at x 5, 5 below the caption label's bottom, and
                // spans the row width minus 10. A field width of 150 gives 262.5 and stacks; 100
                // gives 175 and stays inline. Color1, Color2, FontAttr and Width hold x, y, width
                // and height respectively.
                if (wid > 250)
                {
                    var lbl = AddLabelToContainer(inp.Caption, tview, inp, ref cmui, 3, inp.Editable);

                    Color1 = Constraint.Constant(5);
                    FontAttr = Constraint.RelativeToParent((parent) => { return parent.Width - 10; });
                    Color2 = Constraint.RelativeToView(lbl, (parent, Sibling) => { return Sibling.Bounds.Bottom + 5; });
                    Width = Constraint.Constant(50);
                    tview.Children.Add(cmb,
                    Color1,
                    Color2,
                    FontAttr,
                    null);

                }
                else
                {
                    Color1 = Constraint.RelativeToParent((parent) => { return parent.Width - (GetInputWidth(inp) + 5); });
                    FontAttr = Constraint.Constant(GetInputWidth(inp));
                    Color2 = Constraint.Constant(5);
                    Width = Constraint.Constant(50);

                    tview.Children.Add(cmb,
               Color1,
                Color2,
                    FontAttr,
                    Width);

                    AddLabelToContainer(inp.Caption, tview, inp, ref cmui, 3, inp.Editable);
                }




                // Items are loaded after the picker is placed. The default index is then the last
                // option whose caption or value equals the default, or -1 for no selection. vbo is
                // indexed in step with the captions, so the values array must be at least as long.
                AddComboItems(cmb);
                int DefIdx = -1;
                int ctr = 0;
                string[] vbo = inp.GetSelectionValues();
                foreach (string s in inp.GetSelectionCaptions())
                {
                    if (s == inp.GetDefaultValue() || vbo[ctr] == inp.GetDefaultValue())
                    {
                        DefIdx = ctr;
                    }
                    ctr++;
                }

                cmb.SelectedIndex = DefIdx;

                UIItems.Add(cmui);
                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the picker's item list from the field's captions and appends
        /// Constants.EnterAValue last when the field is editable or numeric. A non-null
        /// ValueEntered is first added to the field as both caption and value. The list is handed
        /// to ViewModel.RefreshCombo under the field ID, and the picker is bound to
        /// ViewModel.ComboLists for that ID.
        /// </summary>
        public void AddComboItems(calsavikPicker Pckr, string ValueEntered = null)
        {
            try
            {

                List<string> Captions = new List<string>();
                if (ValueEntered != null)
                {
                    ((calsavikSCR_InputFieldMultiOption)(calsavikSCR_InputFieldCombo)Pckr.calsavikInputFld).AddCaptionAndValue(ValueEntered, ValueEntered);
                }
                var inpfld = (calsavikSCR_InputFieldCombo)Pckr.calsavikInputFld;

                foreach (string s in inpfld.GetSelectionCaptions())
                {
                    Captions.Add(s);
                }

                if (inpfld.Editable | inpfld.IsNumeric)
                {
                    Captions.Add(Constants.EnterAValue);
                }




                ViewModel.RefreshCombo(inpfld.ID, Captions);

                Pckr.ItemsSource = ViewModel.ComboLists[inpfld.ID];
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds a row with a BindableRadioGroup starting at x 2 across the full width, filled
        /// with the captions. The default selection is the last option whose value, not caption,
        /// equals the default, or -1. Label taps inside the group go through OnLabelClicked to
        /// ImgBtnClicked.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateRadioButtonInput(calsavikSCR_InputFieldRadioButton inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                string[] lbo = inp.GetSelectionCaptions();
                string[] vbo = inp.GetSelectionValues();
                List<string> captions = new List<string>(lbo);
                BindableRadioGroup btns = new BindableRadioGroup(inp);
                btns.ItemsSource = captions;
                btns.CheckedChanged += Brg_CheckedChanged;


                InpFldXrefItem rbui = new InpFldXrefItem(btns.Name, tview, btns, inp);

                UIItems.Add(rbui);


                 // The group's chhId, not its Name, is recorded as the control resource ID, while
                 // the xref item is keyed by Name.
                 inp.ControlResourceId.Add(btns.chhId);
                inp.ContainerResourceId = tview.Name;

                tview.Children.Add(btns,
                     Constraint.Constant(2), null,
                     Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); }),
                     null);
                btns.LabelClicked += OnLabelClicked;
                int DefIdx = -1;
                int ctr = 0;
                foreach (string s in vbo)
                {
                    if (s == inp.GetDefaultValue())
                    {
                        DefIdx = ctr;
                    }
                    ctr++;
                }

                btns.SelectedIndex =  DefIdx;
                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a row with a right-aligned check box 35 wide and 50 high. Its initial state is
        /// the field Value parsed as a bool, and false when Value is empty or unparsable, whatever
        /// KeepCurrentValue says.
        /// </summary>
        private CustomControls.chhRelativeLayout CreateCheckboxInput(calsavikSCR_InputFieldCheckBox inp, CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, int x1pos, int x2pos, bool ForCalculator, bool KeepCurrentValue)
        {
            try
            {
                var tview = AddRelativeLayout(parentview, PriorLayout, inp);

                CustomControls.calsavikCheckBox btn = new CustomControls.calsavikCheckBox(inp);
                btn.CheckedChanged += Chk_Toggled;
                btn.Focused += Chk_Focused;
                btn.Unfocused += Chk_Unfocused;
                inp.ControlResourceId.Add(btn.Name);
                inp.ContainerResourceId = tview.Name;

                bool val = false;
                bool.TryParse(inp.Value, out val);
                btn.Checked = val;

                tview.Children.Add(btn,
                    Constraint.RelativeToParent((parent) => { return parent.Width - (GetInputWidth(inp) + 5); }),
                Constraint.Constant(5),
                    Constraint.Constant(GetInputWidth(inp)),
                    Constraint.Constant(50));
                InpFldXrefItem tviewObj = new InpFldXrefItem(btn.Name, tview, btn, inp);

                AddLabelToContainer(inp.Caption, tview, inp, ref tviewObj, 3);

                UIItems.Add(tviewObj);

                return tview;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Stores the new state as "True" or "False" (the bool.ToString form), then runs the
        /// state-change pass and the field's focus action. RefreshCheckBox lowercases before
        /// comparing, so both spellings read back correctly.
        /// </summary>
        private void Chk_Toggled(object sender, EventArgs e)
        {
            try
            {
                if (mInpFldsCreated)
                {
                    calsavikCheckBox chk = (calsavikCheckBox)sender;
                    calsavikSCR_InputFieldCheckBox inp = (calsavikSCR_InputFieldCheckBox)chk.calsavikInputFld;
                    inp.Value = chk.Checked.ToString();
                    ScreenStateChanged(inp);
                    ProcessFocusAction(inp, inp.FocusAction);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// A false toggle makes ToggleImageContextButton take no action, so this handler has no
        /// effect while the form is being built.
        /// </summary>
        private void Txt_Unfocused(object sender, FocusEventArgs e)
        {
            calsavikEntry txt = (calsavikEntry)sender;
            ToggleImageContextButton(txt.Name, false);
        }

        /// <summary>
        /// On devices other than phones, focusing an entry offers its help content to the host
        /// through ImgBtnClicked.
        /// </summary>
        private void Txt_Focused(object sender, FocusEventArgs e)
        {
            if (mInpFldsCreated)
            {
                calsavikEntry txt = (calsavikEntry)sender;
                ToggleImageContextButton(txt.Name, true);
            }

        }
        private void Chk_Unfocused(object sender, FocusEventArgs e)
        {
            var chk = (chhSwitch)sender;
            ToggleImageContextButton(chk.Name, false);
        }

        private void Chk_Focused(object sender, FocusEventArgs e)
        {
            var chk = (chhSwitch)sender;
            ToggleImageContextButton(chk.Name, true);
        }

        /// <summary>
        /// Each text change writes the raw text into the model, revalidates it, runs the
        /// state-change pass, then runs the field's focus action. Validation comes first so the
        /// error label's visibility is current when PostProcessScreenEvents checks it to decide the
        /// button state.
        /// </summary>
        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (mInpFldsCreated)
                {
                    calsavikEntry txt = (calsavikEntry)sender;
                    calsavikSCR_InputFieldNumericTextBox inp = (calsavikSCR_InputFieldNumericTextBox)txt.calsavikInputFld;
                    inp.Value = txt.Text;
                    ValidateEntry(txt.Name, inp);

                    ScreenStateChanged(inp);
                    ProcessFocusAction(inp, inp.FocusAction);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }


        /// <summary>
        /// Choosing the trailing Constants.EnterAValue item opens UserEntryPage for free entry and
        /// leaves the model unchanged for now. Any other item is passed to OptionChanged as its
        /// caption text and triggers the state-change pass. A null SelectedItem, as at index -1, is
        /// ignored.
        /// </summary>
        private async void Pckr_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (mInpFldsCreated)
                {
                    calsavikPicker cmb = (calsavikPicker)sender;
                    if (cmb.SelectedItem != null)
                    {
                        calsavikSCR_InputFieldCombo inp = (calsavikSCR_InputFieldCombo)cmb.calsavikInputFld;

                        if ((cmb.SelectedItem).ToString() == Constants.EnterAValue)
                        {
                            UserEntryPage page = new UserEntryPage(cmb);
                            page.AcceptPressed += ComboUserEntryAccepted;
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
                        }
                        else
                        {
                            if (cmb.SelectedItem != null)
                            {
                                inp.OptionChanged((cmb.SelectedItem).ToString());
                            }

                            ScreenStateChanged(inp);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// The entered value is added to the field, and the list is rebuilt with
        /// Constants.EnterAValue again as the last item, so Count - 2 selects the item just before
        /// it. Setting SelectedIndex raises Pckr_SelectedIndexChanged, which passes that item to
        /// the model.
        /// </summary>
        private void ComboUserEntryAccepted(object sender, UserComboEntryEventArgs e)
        {
            try
            {
                AddComboItems(e.thePicker, e.ValueEntered);
                e.thePicker.SelectedIndex = e.thePicker.Items.Count - 2;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void Pckr_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (mInpFldsCreated)
                {
                    calsavikPicker cmb = (calsavikPicker)sender;
                    ToggleImageContextButton(cmb.Name, false);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void Pckr_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (mInpFldsCreated)
                {
                    calsavikPicker cmb = (calsavikPicker)sender;
                    ToggleImageContextButton(cmb.Name, true);
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// For a list-view field: passes the selected item's text to OptionChanged and runs the
        /// state-change pass.
        /// </summary>
        private void Lv_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (mInpFldsCreated)
            {
                chhListView lv = (chhListView)sender;
                var inp = lv.calsavikInputFld;
                ((calsavikSCR_InputFieldMultiOption)inp).OptionChanged((lv.SelectedItem).ToString());

                ScreenStateChanged(inp);
            }
        }

        /// <summary>
        /// rb.Parent.Parent is taken to be the BindableRadioGroup, and rb.Id is used as an index
        /// into the field's captions, so button IDs must be 0-based positions matching
        /// GetSelectionCaptions. The model receives the caption, then the group's help content is
        /// offered to the host.
        /// </summary>
        private void Brg_CheckedChanged(object sender, int e)
        {
            if (mInpFldsCreated)
            {
                CustomControls.CustomRadioButton rb = (CustomControls.CustomRadioButton)sender;
                BindableRadioGroup theGrp = (BindableRadioGroup)rb.Parent.Parent;

                var inp = theGrp.calsavikInputFld;
                string[] capts = ((calsavikSCR_InputFieldMultiOption)inp).GetSelectionCaptions();
                ((calsavikSCR_InputFieldMultiOption)inp).OptionChanged(capts[rb.Id]);

                ScreenStateChanged(inp);

                ToggleImageContextButton(theGrp.Name, true);

            }
        }

        /// <summary>
        /// SIMPLE_DECK4 and FLOORJOIST_HOLES open the results page through PerformComplexCalculate.
        /// Other screens analyse a simple design and raise SimpleCalcClicked, and only when a
        /// subscriber exists. Nothing is raised when the analysis returns null, as it does when
        /// there are no engineering inputs.
        /// </summary>
        private void OnCalcClicked(object Sender, EventArgs args)
        {
            if ((calsavikEnumScreenNames)ViewModel.ScreenObj.ScreenID == calsavikEnumScreenNames.SIMPLE_DECK4 || (calsavikEnumScreenNames)ViewModel.ScreenObj.ScreenID == calsavikEnumScreenNames.FLOORJOIST_HOLES)
            {
                PerformComplexCalculate();
            }
            else
            {
                if (SimpleCalcClicked != null)
                {

                    calsavikCS_SimpleDesign sd = PerformSimpleCalculate();
                    if (sd != null)
                    {
                        SimpleCalcClicked.Invoke(this, sd);
                    }

                }
            }

        }

        /// <summary>
        /// Forwards help taps from labels, help icons and radio-group labels to the host unchanged.
        /// </summary>
        private void OnLabelClicked(object sender, ImageClickedEventArgs e)
        {
            ImgBtnClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Collects every field's ID and value from the recursive field list for the temporary
        /// settings page; when an ID repeats, the first value is kept. The page reports back
        /// through TempSettingsClosed.
        /// </summary>
        private async void OnSettingsClicked(object Sender, EventArgs args)
        {
            Dictionary<string, string> vals = new Dictionary<string, string>();

            foreach (calsavikSCR_InputField inp in ViewModel.ScreenObj.InputFieldsRecursive)
            {
                if (!vals.ContainsKey(inp.ID))
                {
                    vals.Add(inp.ID, inp.Value);
                }
            }
            ChangeTempSettingsPage page = new ChangeTempSettingsPage(vals);

            page.TempSettingsPageClosed += TempSettingsClosed;
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
        }

        /// <summary>
        /// Acts only when the user accepted. When a job is open and the new environment settings
        /// fail its project validation, a warning is shown and SettingsClicked is not raised.
        /// </summary>
        private void TempSettingsClosed(object sender, TempSettingsEventArgs e)
        {
            if (e.AcceptClicked)
            {
                if (Globals.CurrentJobElement.CurrentJob != null)
                {
                    if (!(Globals.CURRENT_ENVIRONMENT_SETTINGS.ValidateProjectSettings(Globals.CurrentJobElement.CurrentJob)))
                    {
                        Globals.MessageBox("Warning: The new environmental settings do not match those of the current opened Project and therefore any calculated members cannot be added to it.", "");
                        return;
                    }
                }
                SettingsClicked?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Public refresh that replays the model's ScreenStateChanged for each top-level field,
        /// with a post-processing pass after each one. The calc flag is recomputed each time but
        /// the calculate button is left as it was.
        /// </summary>
        public void CallScreenStateChanged()
        {
            try
            {
                foreach (calsavikSCR_InputField inp in ViewModel.ScreenObj.InputFields)
                {

                    bool btnCalc = true;
                    ViewModel.ScreenObj.ScreenStateChanged(inp, false);
                    PostProcessScreenEvents(ref btnCalc);
                }

                this.ForceLayout();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// The model reacts first, so the post-processing pass sees its updated Visible, Enabled,
        /// Caption and RefreshUIValue values. The flag starts true and only that pass can clear it.
        /// A calsavikSCR_Exception from the model is shown to the user as a note, and the button is
        /// then left unchanged.
        /// </summary>
        private void ScreenStateChanged(calsavikSCR_InputField inp)
        {
            try
            {
                bool btnCalcEnabled = true;
                ViewModel.ScreenObj.ScreenStateChanged(inp, false);
                PostProcessScreenEvents(ref btnCalcEnabled);
                ClearCalcResults();
                btnCalc.IsEnabled = btnCalcEnabled;
                this.ForceLayout();
            }
            catch (calsavikSCR_Exception ex)
            {
                Globals.MessageBox(ex.Message, "Note");
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }




        /// <summary>
        /// Hides the field's error label first, then shows it for a non-numeric value or one
        /// outside the inclusive range. For example, with MinValue 0 and MaxValue 100, "150" shows
        /// "Input must be &gt;= 0 and &lt;= 100". An empty value leaves the label hidden; emptiness
        /// is handled by the required-value check instead.
        /// </summary>
        private void ValidateEntry(string FieldName, calsavikSCR_InputFieldNumericTextBox inp)
        {
            try
            {
                Label Lbl = FindErrorLabel(FieldName);
                if (Lbl != null)
                {
                    Lbl.IsVisible = false;
                    if (!(string.IsNullOrEmpty(inp.Value)))
                    {

                        if (!(IsNumeric(inp.Value)))
                        {
                            Lbl.Text = "Input must be numeric";
                            Lbl.IsVisible = true;
                        }
                        else
                        {
                            double doub;
                            double.TryParse(inp.Value, out doub);
                            if (doub < inp.MinValue | doub > inp.MaxValue)
                            {
                                Lbl.Text = "Input must be >= " + inp.MinValue.ToString() + " and <= " + inp.MaxValue.ToString();
                                Lbl.IsVisible = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }





        /// <summary>
        /// Numeric means anything double.TryParse accepts under the current culture.
        /// </summary>
        private bool IsNumeric(string val)
        {
            double i;
            return double.TryParse(val, out i);
        }

        private void ClearCalcResults()
        {
        }

        /// <summary>
        /// Walks the whole field tree from the top-level fields, then clears the flag if any
        /// registered row shows its error label. It never sets the flag to true, so callers start
        /// it at true to mean enabled unless something objects.
        /// </summary>
        private void PostProcessScreenEvents(ref bool btnCalcEnabled)
        {
            try
            {
                foreach (calsavikSCR_InputField inp in ViewModel.ScreenObj.InputFields)
                {
                    PostProcessScreenEventsRecursive(inp, ref btnCalcEnabled);
                }

                foreach (InpFldXrefItem xrefItem in UIItems)
                {
                    if (xrefItem.ErrorLabel != null)
                    {
                        if (xrefItem.ErrorLabel.IsVisible)
                        {
                            btnCalcEnabled = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Syncs one field's row with the model, after first handling its children when the field
        /// has children and is active. It also clears the calc flag when a required field that is
        /// enabled and visible has an empty value.
        /// </summary>
        private void PostProcessScreenEventsRecursive(calsavikSCR_InputField inp, ref bool btnCalcEnabled)
        {
            try
            {
                RelativeLayout tv = null;
                if (inp.HasChildInputs & inp.Active)
                {
                    foreach (calsavikSCR_InputField child in inp.ChildInputFields)
                    {
                        PostProcessScreenEventsRecursive(child, ref btnCalcEnabled);
                    }
                }


                if (!(string.IsNullOrWhiteSpace(inp.ContainerResourceId)))
                {
                    tv = FindContainerView(inp.ContainerResourceId);
                }

                if (tv != null)
                {

                    bool refreshlayout = false;
                    if ((inp.Visible) && (!(tv.IsVisible)))
                    {
                        refreshlayout = true;
                    }
                    // A visible row gets HeightRequest -1 so it sizes to its content. A hidden row
                    // gets height 0, and because later rows sit at the prior row's bottom plus 5,
                    // the rows below move up, leaving a gap of only 5. Rows that were hidden and
                    // reappear are re-laid out.
                    if (inp.Visible)
                    {
                        tv.HeightRequest = -1;
                        tv.VerticalOptions = LayoutOptions.FillAndExpand;
                        tv.IsVisible = true;
                    }
                    else
                    {
                        tv.HeightRequest = 0;
                        tv.IsVisible = false;
                    }
                    SetEnabled(tv, inp);

                    if (refreshlayout)
                    {
                        tv.ForceLayout();
                    }
                }

                // Plain label rows pick up the field's current Caption on every pass.
                if (inp != null)
                {
                    InpFldXrefItem aa = FindInputFieldByInputFieldName(inp.ID);
                    if (aa != null)
                    {
                        if (aa.ViewFld is calsavikLabel)
                        {
                            calsavikLabel LbU = (calsavikLabel)aa.ViewFld;
                            LbU.Text = inp.Caption;
                        }
                    }
                }

                // RefreshUIValue is cleared before the refresh, so the model's value is pushed
                // into the control once per request.
                if (inp.RefreshUIValue)
                {
                    inp.RefreshUIValue = false;
                    if (inp is calsavikSCR_InputFieldCombo)
                    {
                        RefreshCombo((calsavikSCR_InputFieldCombo)inp);
                    }
                    else if (inp is calsavikSCR_InputFieldNumericTextBox)
                    {
                        RefreshNumericTextbox((calsavikSCR_InputFieldNumericTextBox)inp);
                    }
                    else if (inp is calsavikSCR_InputFieldCheckBox)
                    {
                        RefreshCheckBox((calsavikSCR_InputFieldCheckBox)inp);
                    }
                    else if (inp is calsavikSCR_InputFieldRadioButton)
                    {
                        RefreshRadioButton((calsavikSCR_InputFieldRadioButton)inp);
                    }
                    else if (inp is calsavikSCR_InputFieldLabelAndCommand)
                    {
                        RefreshCommandLabel((calsavikSCR_InputFieldLabelAndCommand)inp);
                    }
                }

                // Fields with AllowNull set are never treated as missing; the others block
                // calculation only while they are enabled and visible.
                if (!inp.AllowNull)
                {
                    if ((inp.Enabled) && (inp.Visible))
                    {
                        if (string.IsNullOrEmpty(inp.Value))
                        {
                            btnCalcEnabled = false;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }


        /// <summary>
        /// Copies a changed caption onto the command row's label. Rows without a FieldLabel are
        /// skipped.
        /// </summary>
        private void RefreshCommandLabel(calsavikSCR_InputFieldLabelAndCommand inpcmd)
        {
            try
            {
                InpFldXrefItem cmdUIitem = FindInputFieldByInputFieldName(inpcmd.ID);
                if (cmdUIitem != null && cmdUIitem.FieldLabel != null)
                {
                    cmdUIitem.FieldLabel.Text = inpcmd.Caption;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Writing the Entry's text raises Txt_TextChanged, which writes the same value back,
        /// validates it and runs another state-change pass.
        /// </summary>
        private void RefreshNumericTextbox(calsavikSCR_InputFieldNumericTextBox inptxt)
        {
            try
            {
                InpFldXrefItem entxtUIitem = FindInputFieldByInputFieldName(inptxt.ID);
                if (entxtUIitem != null)
                {
                    if (entxtUIitem.ViewFld is calsavikEntry)
                    {
                        ((calsavikEntry)(entxtUIitem.ViewFld)).Text = inptxt.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Checks the radio button at the position of the first option whose value equals the
        /// field's Value; when none matches, the group is left as it is.
        /// </summary>
        private void RefreshRadioButton(calsavikSCR_InputFieldRadioButton inpchk)
        {
            try
            {
                InpFldXrefItem chkUIitem = FindInputFieldByInputFieldName(inpchk.ID);
                if (chkUIitem != null)
                {
                    if (chkUIitem.ViewFld is BindableRadioGroup)
                    {
                        BindableRadioGroup rbg = (BindableRadioGroup)chkUIitem.ViewFld;

                        int ctr = 0;
                        foreach (var sl in inpchk.CaptionsAndValues)
                        {
                            if (sl.Value == inpchk.Value)
                            {
                                rbg.rads[ctr].Checked = true;
                                break;
                            }
                            ctr++;
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Comparison is case-insensitive against "true". A null Value throws inside ToLower and
        /// ends in Globals.HandleException, leaving the box unchanged.
        /// </summary>
        private void RefreshCheckBox(calsavikSCR_InputFieldCheckBox inpchk)
        {
            try
            {
                InpFldXrefItem chkUIitem = FindInputFieldByInputFieldName(inpchk.ID);
                if (chkUIitem != null)
                {
                    if (chkUIitem.ViewFld is calsavikCheckBox)
                    {
                        calsavikCheckBox chk = (calsavikCheckBox)chkUIitem.ViewFld;
                        chk.Checked = (inpchk.Value.ToLower() == "true");
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }





        /// <summary>
        /// Republishes the field's captions through ViewModel.RefreshCombo, then selects the
        /// caption whose value or caption equals the field's current value; when several match, the
        /// last one wins. If the caption is not in the published list, index 0 is selected. When
        /// nothing matches, the selection is left alone.
        /// </summary>
        private void RefreshCombo(calsavikSCR_InputFieldCombo inpcmb)
        {
            try
            {
                List<string> Caps = new List<string>();
                foreach (KeyValuePair<string, string> kv in inpcmb.CaptionsAndValues)
                {
                    Caps.Add(kv.Key);
                }


                InpFldXrefItem cbUIitem = FindInputFieldByInputFieldName(inpcmb.ID);
                if (cbUIitem != null)
                {
                    if (cbUIitem.ViewFld is calsavikPicker)
                    {
                        string CapLbl = "";


                        List<string> Vals = new List<string>();
                        foreach (KeyValuePair<string, string> kv in inpcmb.CaptionsAndValues)
                        {
                            Vals.Add(kv.Key);
                            if ((kv.Value == cbUIitem.InpFld.Value) || (kv.Key == cbUIitem.InpFld.Value))
                            {
                                CapLbl = kv.Key;
                            }
                        }

                        ViewModel.RefreshCombo(inpcmb.ID, Vals);

                        if ((!(string.IsNullOrEmpty(CapLbl))))
                        {

                            int SelIdx = ViewModel.ComboLists[inpcmb.ID].IndexOf(CapLbl);
                            if (SelIdx >= 0)
                            {
                                ((calsavikPicker)cbUIitem.ViewFld).SelectedIndex = SelIdx;
                            }
                            else
                            {
                                ((calsavikPicker)cbUIitem.ViewFld).SelectedIndex = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Sets the row's enabled state, and for button, command, numeric and combo fields also
        /// sets each child label button, entry or picker directly, so those controls follow the
        /// model on their own.
        /// </summary>
        private void SetEnabled(RelativeLayout theview, calsavikSCR_InputField inp)
        {
            theview.IsEnabled = inp.Enabled;
            if ((inp is calsavikSCR_InputFieldButton) | (inp is calsavikSCR_InputFieldLabelAndCommand) | (inp is calsavikSCR_InputFieldNumericTextBox) | (inp is calsavikSCR_InputFieldCombo))
            {
                foreach (View view in theview.Children)
                {
                    if (view is chhLabelButton)
                    {
                        ((chhLabelButton)view).IsEnabled = inp.Enabled;
                    }
                    else if (view is calsavikEntry)
                    {
                        ((calsavikEntry)view).IsEnabled = inp.Enabled;
                    }
                    else if (view is calsavikPicker)
                    {
                        ((calsavikPicker)view).IsEnabled = inp.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the field's focus action, remembers the field unless it is a calculator input,
        /// and stores the action's InputFieldCalculator on the field. When no action or calculator
        /// is found, the stored calculator is cleared.
        /// </summary>
        private void ProcessFocusAction(calsavikSCR_InputField inp, string FocusActionId)
        {
            try
            {
                calsavikSCR_DisplayAction act = ProcessAction(FocusActionId, false, inp.IsCalculatorInputField);
                if (!inp.IsCalculatorInputField)
                {
                    mLastInputFieldFocused = inp;
                }

                if (inp != null && act != null && act.InputFieldCalculator != null)
                {
                    inp.ActionCalculator = act.InputFieldCalculator;
                }
                else
                {
                    inp.ActionCalculator = null;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        /// <summary>
        /// Records the ID and returns its action from Globals.AllScreens, or null for a blank ID.
        /// If the action or its FilePaths is null, the Length read throws, and the error is passed
        /// to Globals.HandleException with null returned.
        /// </summary>
        private calsavikSCR_DisplayAction ProcessAction(string ActionId, bool KeepBackButton = false, bool CalledByCalcInput = false)
        {
            try
            {
                mLastActionId = ActionId;
                if (!string.IsNullOrWhiteSpace(ActionId))
                {
                    calsavikSCR_DisplayAction act = Globals.AllScreens.GetActionObject(ActionId);
                    int fileCount = act.FilePaths.Length;
                    return act;
                }
                return null;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Matches on the model field ID. The callers that dereference InpFld straight after this
        /// call need the field to exist on the current screen.
        /// </summary>
        private InpFldXrefItem FindInputFieldByInputFieldName(string InpName)
        {
            foreach (var inp in UIItems)
            {
                if (inp.InpFld.ID == InpName)
                {
                    return inp;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the container's Name, the same value stored in the field's
        /// ContainerResourceId during creation.
        /// </summary>
        private RelativeLayout FindContainerView(string ViewName)
        {
            foreach (var inp in UIItems)
            {
                if (inp.Container.Name == ViewName)
                {
                    return inp.Container;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the control name stored in the xref and returns that control's row container.
        /// </summary>
        private RelativeLayout FindContainerForControl(string ViewName)
        {
            try
            {
                foreach (var inp in UIItems)
                {
                    if (inp.Name == ViewName)
                    {
                        return inp.Container;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return null;
        }

        /// <summary>
        /// Matches on the control name, as passed by the focus handlers.
        /// </summary>
        private InpFldXrefItem FindXrefByName(string nme)
        {
            foreach (var inp in UIItems)
            {
                if (nme == inp.Name)
                {
                    return inp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the error label linked to the named control, or null when the control has none
        /// or is not registered.
        /// </summary>
        private Label FindErrorLabel(string ViewName)
        {
            foreach (var inp in UIItems)
            {
                if (inp.Name == ViewName)
                {
                    return inp.ErrorLabel;
                }
            }
            return null;
        }



        /// <summary>
        /// Runs only on devices other than phones, only with an ImgBtnClicked subscriber, and only
        /// when toggle is true. It then sends the field, its focus action and its caption to the
        /// host. Any exception is dropped without logging.
        /// </summary>
        private void ToggleImageContextButton(string nme, bool toggle)
        {
            try
            {
                if (Device.Idiom != TargetIdiom.Phone)
                {
                    if (ImgBtnClicked != null)
                    {
                        if (toggle)
                        {
                            var xref = FindXrefByName(nme);
                            if (xref != null)
                            {
                                var inpfld = xref.InpFld;
                                calsavikSCR_DisplayAction act = Globals.AllScreens.GetActionObject(inpfld.FocusAction);

                                ImgBtnClicked.Invoke(this, new ImageClickedEventArgs(inpfld, act, inpfld.Caption));
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Adds a caption without recording the labels on any xref item.
        /// </summary>
        private calsavikLabel AddLabelToContainer(string Caption, chhRelativeLayout rl, calsavikSCR_InputField inp, int LabelLevel = 3, bool AddErrorLabel = true)
        {
            InpFldXrefItem UIItm = null;
            return AddLabelToContainer(Caption, rl, inp, ref UIItm, LabelLevel);
        }

        /// <summary>
        /// Adds a styled caption at (5, 0) and, by default, a hidden red error label below it, and
        /// records both on UIItm when one is given. On phones, a level-3 caption for a field with a
        /// resolvable focus action whose InputType is not "GB" also gets an underline, a help icon
        /// and tap handlers that send the field's help to OnLabelClicked.
        /// </summary>
        private calsavikLabel AddLabelToContainer(string Caption, chhRelativeLayout rl, calsavikSCR_InputField inp, ref InpFldXrefItem UIItm, int LabelLevel = 3, bool AddErrorLabel = true)
        {

            try
            {
                var lbl = new calsavikLabel(inp);

                Constraint bvLbl1, bvLbl2;

                Label LabelErr = null;
                View bv = lbl;
                double Wid = 0;

                // Levels outside 1 to 3 fall back to 3, so the style key is always one of
                // CHHLabel1 to CHHLabel3.
                if (LabelLevel < 1 | LabelLevel > 3)
                {
                    LabelLevel = 3;
                }

                if (LabelLevel == 3)
                {
                    bvLbl1 = Constraint.Constant(5);
                }
                else
                {
                    bvLbl1 = Constraint.Constant(5);
                }
                bvLbl2 = Constraint.Constant(0);

                if (inp != null)
                {
                    if (inp.FocusAction != null)
                    {
                        Wid = GetInputWidth(inp);

                        if (Device.Idiom == TargetIdiom.Phone & LabelLevel == 3 && inp.InputType != "GB")
                        {

                            calsavikSCR_DisplayAction Act = Globals.AllScreens.GetActionObject(inp.FocusAction);
                            if (Act != null)
                            {
                                TapGestureRecognizer TapMessage = new TapGestureRecognizer();
                                TapMessage.Tapped += (s, e) =>
                                {
                                    OnLabelClicked(s, new ImageClickedEventArgs(inp, Act, Caption));
                                };
                                lbl.GestureRecognizers.Add(TapMessage);

                                // The 1-high underline starts under the label and extends 21 past
                                // its right edge so it also runs under the help icon. It becomes
                                // the view the error label is placed below.
                                BoxView bv1 = new BoxView();
                                bv1.HeightRequest = 1;
                                bv1.BackgroundColor = Color.Gray;

                                rl.Children.Add(bv1
                                        , Constraint.RelativeToView(lbl, (parent, sibling) => { return (sibling.Bounds.X); })
                                        , Constraint.RelativeToView(lbl, (parent, sibling) => { return (sibling.Bounds.Height + sibling.Bounds.Y); })
                                        , Constraint.RelativeToView(lbl, (parent, sibling) => { return (sibling.Bounds.Width + 5 + 16); })
                                        , null);

                                bv = bv1;

                                var picInfo = new CustomControls.chhImage(inp);
                                picInfo.Source = "help.png";

                                // The help icon sits 5 to the right of the label, 8 above the
                                // label's vertical midpoint.
                                rl.Children.Add(picInfo
                                    , Constraint.RelativeToView(lbl, (parent, sibling) => { return (sibling.Bounds.X + sibling.Bounds.Width + 5); })
                                    , Constraint.RelativeToView(lbl, (parent, sibling) => { return (sibling.Bounds.Y + (sibling.Bounds.Height / 2 - 8)); })
                                    , null
                                    , null
                                    );

                                TapGestureRecognizer TapMessage1 = new TapGestureRecognizer();
                                TapMessage1.Tapped += (s, e) =>
                                {
                                    OnLabelClicked(s, new ImageClickedEventArgs(inp, Act, Caption));
                                };
                                picInfo.GestureRecognizers.Add(TapMessage1);


                            }
                        }
                    }
                }
                lbl.Style = (Style)Xamarin.Forms.Application.Current.Resources["CHHLabel" + LabelLevel.ToString()];

                lbl.Text = Caption;

                rl.Children.Add(lbl, bvLbl1, bvLbl2, null, null);

                // The error label starts at x 10 under the underline, or under the caption when
                // there is no underline. Its width is the row width minus the input width minus
                // 10, so it does not run under the input; Wid stays 0 when the field has no focus
                // action.
                if (AddErrorLabel)
                {
                    LabelErr = new Xamarin.Forms.Label();
                    LabelErr.TextColor = Xamarin.Forms.Color.Red;
                    LabelErr.FontSize = 12;

                    rl.Children.Add(LabelErr, Constraint.Constant(10),
                      Constraint.RelativeToView(bv, (parent, sibling) => { return (sibling.Bounds.Height + sibling.Bounds.Y); }),
                      Constraint.RelativeToParent((parent) => { return parent.Bounds.Width - Wid - 10; }),
                      null);

                    LabelErr.IsVisible = false;


                }

                if (UIItm != null)
                {
                    UIItm.ErrorLabel = LabelErr;
                    UIItm.FieldLabel = lbl;
                }

                return lbl;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Adds a new chhStackLayout for the field as the last child of parentview and returns it.
        /// </summary>
        private CustomControls.chhStackLayout AddStackLayout(CustomControls.chhStackLayout parentview, calsavikSCR_InputFieldNumericTextBox inp, StackOrientation thisorientation = StackOrientation.Horizontal)
        {
            var view = new CustomControls.chhStackLayout(inp);
            parentview.Children.Add(view);
            return view;
        }
        /// <summary>
        /// Adds a new row in the CHHLayout style at x 0 and full parent width. The first row sits
        /// at y 4; later rows sit 5 below the prior row's bottom. For example, a prior row at y 4
        /// and 50 high puts the next row at y 59.
        /// </summary>
        private CustomControls.chhRelativeLayout AddRelativeLayout(CustomControls.chhRelativeLayout parentview, CustomControls.chhRelativeLayout PriorLayout, calsavikSCR_InputField inp)
        {
            try
            {
                var view = new CustomControls.chhRelativeLayout(inp);
                view.Style = (Style)Xamarin.Forms.Application.Current.Resources["CHHLayout"];
                var wConstant = Constraint.RelativeToParent((parent) => { return (parent.Bounds.Width); });

                var hConstant = Constraint.Constant(0);
                Constraint vConstant;
                if (PriorLayout == null)
                {
                    vConstant = Constraint.Constant(4);
                }
                else
                {
                    vConstant = Constraint.RelativeToView(PriorLayout, (parent, sibling) => { return sibling.Bounds.Height + sibling.Bounds.Y + 5; });
                }


                parentview.Children.Add(view, hConstant, vConstant, wConstant, null);

                return view;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Check boxes are 35 wide. Other fields use 75 when their width is -1, otherwise 1.75
        /// times their width, so 40 gives 70 and 200 gives 350.
        /// </summary>
        private double GetInputWidth(calsavikSCR_InputField inp)
        {
            if (inp is calsavikSCR_InputFieldCheckBox)
            {
                return 35;
            }
            else
            {


                double iw = 50;

                double wid;
                if( inp.width == -1)
                {
                    wid =  iw * 1.5;
                }
                else
                {
                    wid = inp.width * 1.75;
                }

                return wid;
            }
        }


        /// <summary>
        /// Creates a simple design for the current analysis with the default wind and snow classes,
        /// then analyses the screen's engineering input string. It returns null when that string is
        /// blank or anything throws. The per-member results from AnalyseMember are not kept.
        /// </summary>
        public calsavikCS_SimpleDesign PerformSimpleCalculate()
        {
            try
            {
                var engi = Globals.CurrentJobElement.CurrentAnalysis.CreateSimpleDesign(Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultWindClass, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass);


                calsavikColl_CalcResults_AllSimple allres = null;

                string s = CreateEngineeringInterfaceInputs();

                if (!(string.IsNullOrWhiteSpace(s)))
                {
                    engi.AnalyseMember(s, out allres, false);
                    return engi;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return null;
        }

        /// <summary>
        /// Builds a scenario member from the screen's product, section, joist spacing and ceiling
        /// choices plus the current spans and loads, stores it and its settings on the view model,
        /// and opens CalcResultsPage with the saved span image. Spacing falls back to 0 and ceiling
        /// attachment to false when they do not parse.
        /// </summary>
        public async void PerformComplexCalculate()
        {
            try
            {
                calsavikCS_Settings SCen = new calsavikCS_Settings(Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryEnum, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultRegion);
                SCen.K6HighTempFactor = 1;
                SCen.GLTAAMode = false;

                var prodline = FindInputFieldByInputFieldName("PRODUCT_CMB");
                var sec = FindInputFieldByInputFieldName("SECTION_CMB");

                // The product and section values are read from the PRODUCT_CMB and SECTION_CMB
                // fields, so both must exist on the screen.
                ViewModel.SetProductSection(1, prodline.InpFld.Value, sec.InpFld.Value);
                int joist_spacing = 0;
                int.TryParse(FindInputFieldByInputFieldName("JOIST_SPACING").InpFld.Value, out joist_spacing);

                bool ceilAttached = false;
                bool.TryParse(FindInputFieldByInputFieldName("CEILING_ATTACHED_CHK").InpFld.Value, out ceilAttached);

                calsavikCS_ScenarioDesign dit6sm = Globals.CurrentJobElement.CurrentAnalysis.CreateScenarioMember(
                         ViewModel.SpanSuppColl.TotalLengthInSpansAndCantilevers,
                        ViewModel.ProductAndSection,
                        joist_spacing,
                Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultWindClass, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass, SCen);

                dit6sm.CeilingAttached = ceilAttached;
                ViewModel.dit6Member = dit6sm;
                ViewModel.Settings = SCen;
                // Holes are reset before the spans and loads are attached to the new member.
                ViewModel.ResetHoles();
                dit6sm.SpanSupportList = ViewModel.SpanSuppColl;
                dit6sm.AllLoads = ViewModel.AllLoads;

                CalcResultsPage page = new CalcResultsPage(ViewModel, dit6sm, mSpanImg);
                // The results page's MemberAdded is passed on to this view's subscribers through
                // OnMemberAdded.
                page.MemberAdded += OnMemberAdded;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void OnMemberAdded(object sender, EventArgs e)
        {
            MemberAdded.Invoke(this, new EventArgs());
        }

        private void PopulateOutput(calsavikColl_CalcResults_AllSimple Allresults)
        {
        }

        /// <summary>
        /// Serialises the screen's inputs through ScreenObj. With no screen object the result is an
        /// empty string, which makes PerformSimpleCalculate return null.
        /// </summary>
        private string CreateEngineeringInterfaceInputs()
        {
            if (ViewModel.ScreenObj != null)
            {
                return ViewModel.ScreenObj.CreateEngineeringInputs();
            }
            else
            {
                return "";
            }

        }
    }
}
