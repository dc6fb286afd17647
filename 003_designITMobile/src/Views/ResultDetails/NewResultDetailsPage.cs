/*
 * Shows the results of one calculated member across several panes: an HTML member report, a
 * serviceability table, a reaction table and, when installation notes qualify as details, an SVG
 * viewer for them. Each pane can be built from simple-calc results, which are first turned into a
 * member by the current analysis's SimpleDesign, or from an existing member. ResultDetailsPage
 * owns one of each pane and a button group at the top; each selection or size change clears and
 * rebuilds its RelativeLayout, placing two panes side by side or stacked on non-phone devices and
 * one pane on phones. The web-view panes keep the report elements made at construction and
 * regenerate HTML at the width they receive.
 */
using System;
using System.Collections.Generic;


using Xamarin.Forms;
using CALSAVIKImagery;

using solsaFen;
using solsaFen.Engineering_Simple;


using solsaFen.Members;
using solsaFen.Results;


using designIT_Mobile.CustomControls;


namespace designIT_Mobile.Views.ResultDetails
{
    public class ResultDetailsInstallationView : ContentView
    {
        /// <summary>
        /// Notes and ImageNames are parallel lists: the picker index chosen for Notes is used
        /// directly as the index into ImageNames.
        /// </summary>
        calsavikPicker mPicker;
        List<string> ImageNames = new List<string>();
        List<string> Notes = new List<string>();

        StackLayout mStack;
        CustomControls.InteractiveSvg mSvgView;

        /// <summary>
        /// Keeps notes whose caption key starts with "detail", ignoring case, and stores the paired
        /// value as the image name. Any exception, including one from CreateControls, goes to
        /// Globals.HandleException instead of out of the constructor.
        /// </summary>
        public ResultDetailsInstallationView(calsavikCS_SimpleCalcResults Results)
        {
            try
            {

                foreach (KeyValuePair<string, string> kvp in Results.NoteCaptionsAndImages())
                {
                    if (kvp.Key.StartsWith("detail", StringComparison.OrdinalIgnoreCase))
                    {
                        Notes.Add(kvp.Key);
                        ImageNames.Add(kvp.Value);
                    }
                }
                CreateControls();
            }
            catch(Exception ex)
            {

                Globals.HandleException(ex);
            }
            
        }
        /// <summary>
        /// Filters on the image name instead of the caption: notes with a null or empty image name
        /// are skipped, and the rest qualify when the name starts with "detail", ignoring case.
        /// </summary>
        public ResultDetailsInstallationView(calsavikCS_MemberBase memb)
        {
            try
            {

                foreach (calsavikCS_InstallationNote cin in memb.ResultsBase().Notes)
                {
                    if (!string.IsNullOrEmpty(cin.ImageName))
                    {
                        if (cin.ImageName.StartsWith("detail", StringComparison.OrdinalIgnoreCase))
                        {
                            Notes.Add(cin.Caption);
                            ImageNames.Add(cin.ImageName);
                        }
                    }

                }
                CreateControls();
            }
            catch (Exception ex)
            {

                Globals.HandleException(ex);
            }

        }

        /// <summary>
        /// With two or more notes a label and picker are added above the SVG view; with one note
        /// the picker is left out and the single image loads directly. With zero notes
        /// ImageNames[0] throws, and the constructor's catch passes it on, but ResultDetailsPage
        /// only builds this view after finding at least one qualifying note by the same test.
        /// </summary>
        void CreateControls()
        {
            mStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };


            if (Notes.Count > 1)
            {
                Label lbl1 = new Label()
                {
                    Text = "Select a detail to view:",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                };

                mPicker = new calsavikPicker()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 60,
                };

                mPicker.ItemsSource = Notes;

                mPicker.SelectedIndexChanged += PickerSelectedIndexChanged;
                mStack.Children.Add(lbl1);
                mStack.Children.Add(mPicker);
            }

            mSvgView = new CustomControls.InteractiveSvg(true)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            mStack.Children.Add(mSvgView);

            this.Content = mStack;


            // Setting the index goes through the SelectedIndexChanged handler attached above to
            // load the first image, so it has to follow the creation of mSvgView.
            if (Notes.Count > 1)
            {
                mPicker.SelectedIndex = 0;
            }
            else
            {

                LoadSVG(0);
            }


        }

        /// <summary>
        /// Turns the image name into an embedded resource id for the current country number and
        /// hands it to the SVG view, which draws it.
        /// </summary>
        void LoadSVG(int index)
        {
            string resid = CALSAVIKImagery.CALSAVIKImagery.GetResourceId(ImageNames[index], Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryNumber);
            mSvgView.ResourceId = resid;
        }


        void PickerSelectedIndexChanged(object sender, EventArgs e)
        {
            LoadSVG(mPicker.SelectedIndex);
        }


    }

    public class ResultDetailsMemberView : ContentView
    {
        List<calsavikCS_DCElement> ReportElements;
        WebView wv;

        /// <summary>
        /// The member is rebuilt from the results by the current analysis, so
        /// Globals.CurrentJobElement must be set here. The number passed to the report is the
        /// member's 1-based position in the job's members: the third member gives 3, a member not
        /// in the list gives IndexOf -1 and so 0, and 1 is used when there is no current job.
        /// </summary>
        public ResultDetailsMemberView(calsavikCS_SimpleCalcResults results)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            calsavikCS_Member smemb = Globals.CurrentJobElement.CurrentAnalysis.SimpleDesign.CreateMember(results);

            wv = new WebView();
            int mcount = 1;
            if (Globals.CurrentJobElement!=null && Globals.CurrentJobElement.CurrentJob!=null)
            {
                mcount = Globals.CurrentJobElement.CurrentJob.Members.IndexOf(smemb) + 1;

            }
            this.ReportElements = smemb.GenerateMemberOnlyDesignCert(mcount, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass, calsavikEnumSystem.designIT);
            scrol.Content = wv;
            this.Content = scrol;
        }

        /// <summary>
        /// Same report as the results constructor, but for an existing member; the position rule is
        /// the same, e.g. index 0 gives 1.
        /// </summary>
        public ResultDetailsMemberView(calsavikCS_MemberBase member)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            wv = new WebView();
            int mcount = 1;
            
            if (Globals.CurrentJobElement != null && Globals.CurrentJobElement.CurrentJob != null)
            {
                mcount = Globals.CurrentJobElement.CurrentJob.Members.IndexOf(member) + 1;

            }
            this.ReportElements = member.GenerateMemberOnlyDesignCert(mcount, Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass, calsavikEnumSystem.designIT);
            scrol.Content = wv;
            this.Content = scrol;
        }

        /// <summary>
        /// The report elements are fixed at construction; only the HTML is rebuilt here, at the
        /// allocated width truncated to an int, so the table refits after each resize or rotation.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            string html = Globals.CreateHtmlFromReportElements(ReportElements, (int)width);
            wv.Source = new HtmlWebViewSource
            {
                Html = html
            };
        }
    }

    public class ResultDetailsPage : BaseContentPage
    {
        ButtonGroup mBtnGrp1;

        ScrollView mScroll1;
        ScrollView mScroll2;
        ResultDetailsMemberView mMemberView;
        ResultDetailsServiceabilityView mServiceabilityView;
        ResultDetailsReactionsView mReactionsView;
        ResultDetailsInstallationView mDetailsView;

        RelativeLayout mRel;
        /// <summary>
        /// Stays false, leaving mDetailsView null, unless a qualifying detail note is found in the
        /// constructor.
        /// </summary>
        bool ShowDetails = false;

        bool mLandscape;
        /// <summary>
        /// Set while SizeHasChanged rebuilds the layout, so that size or selection events raised
        /// during the rebuild do not start a nested rebuild.
        /// </summary>
        bool mBuildingPage;

        public ResultDetailsPage(calsavikCS_SimpleCalcResults results) : base(CustomControls.designITNavigationPage.eBackButtonStyle.Back)
        {
            mMemberView = new ResultDetailsMemberView(results);
            mServiceabilityView = new ResultDetailsServiceabilityView(results);
            mReactionsView = new ResultDetailsReactionsView(results);

            // Uses the same caption test as ResultDetailsInstallationView, so that view is only
            // built when it will have at least one note; the loop stops at the first match.
            foreach (KeyValuePair<string, string> kvp in results.NoteCaptionsAndImages())
            {
                if (kvp.Key.StartsWith("detail", StringComparison.OrdinalIgnoreCase))
                {
                    mDetailsView = new ResultDetailsInstallationView(results);
                    ShowDetails = true;
                    break;
                }

            }

            this.Title = results.ProductAndSectionPretty;

            DoCtor();
        }

        public ResultDetailsPage(calsavikCS_MemberBase member) : base(CustomControls.designITNavigationPage.eBackButtonStyle.Back)
        {
            mMemberView = new ResultDetailsMemberView(member);
            mServiceabilityView = new ResultDetailsServiceabilityView(member);
            mReactionsView = new ResultDetailsReactionsView(member);

            // Uses the same image-name test as the member constructor of
            // ResultDetailsInstallationView, so the details view always gets at least one note.
            foreach(calsavikCS_InstallationNote cin in member.ResultsBase().Notes)
            {
                if (!string.IsNullOrEmpty(cin.ImageName))
                {
                    if (cin.ImageName.StartsWith("detail", StringComparison.OrdinalIgnoreCase))
                    {
                        mDetailsView = new ResultDetailsInstallationView(member);
                        ShowDetails = true;
                        break;
                    }
                }
                
            }

            this.Title = member.ProductAndSection().ToStringPretty();

            DoCtor();
        }

        /// <summary>
        /// Shared tail of both constructors; it needs ShowDetails to be settled already, since that
        /// decides the tab captions. Non-phone devices get two tabs that each fill two panes;
        /// phones get one tab per pane, with a fourth for installation details only when
        /// ShowDetails is true.
        /// </summary>
        void DoCtor()
        {

            mRel = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Content = mRel;

            mBtnGrp1 = new ButtonGroup()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            mBtnGrp1.PropertyChanged += Btngrp_PropertyChanged;

            Globals.SetButtonGroupProperties(mBtnGrp1, 55);
            // Tablet tab 0 pairs the member report with the details, or with an empty pane; tab 1
            // pairs serviceability with reactions. The caption text follows ShowDetails to name
            // these pairs.
            if  (Device.Idiom!= TargetIdiom.Phone)
            {
                if (ShowDetails)
                {
                    mBtnGrp1.ButtonHeight = 90;
                    mBtnGrp1.Items = new List<string>() { "Member details and Installation notes", "Serviceability and Reactions" };
                }
                else
                {
                    mBtnGrp1.ButtonHeight = 90;
                    mBtnGrp1.Items = new List<string>() { "Member details and Serviceability", "Reactions" };
                }
            }
            else
            {
                if (ShowDetails)
                {
                    mBtnGrp1.ButtonHeight = 90;
                    mBtnGrp1.RowsColumns = 2;
                    mBtnGrp1.Items = new List<string>() { "Member", "Serviceability", "Reactions", "Installation" };
                }
                else
                {
                    // With three phone tabs the buttons are shorter and use a micro font; the
                    // layout still reserves a fixed 90-unit strip for the group.
                    mBtnGrp1.ButtonHeight = 45;
                    mBtnGrp1.ButtonFontSize = NamedSize.Micro;
                    mBtnGrp1.Items = new List<string>() { "Member", "Serviceability", "Reactions" };
                }
            }


            // If the group reports this change through PropertyChanged, Btngrp_PropertyChanged
            // lays out the page at once; OnSizeAllocated lays it out again when a size is given.
            mBtnGrp1.SelectedIndex = 0;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Only a width strictly greater than the height counts as landscape; a square page is
            // laid out as portrait.
            if (width > height)
            {
                mLandscape = true;
            }
            else
            {
                mLandscape = false;
            }

            if (mBuildingPage==false)
            {
                SizeHasChanged();
            }

            
        }

        /// <summary>
        /// Rebuilds the whole layout from scratch: the button group across a 90-unit strip at the
        /// top, then new scroll views holding the panes for the selected tab. On tablets in
        /// landscape, a 1200x800 page gives two 600x710 panes at x 0 and 600; in portrait, an
        /// 800x1200 page gives two 800x555 panes at y 90 and 645. The flag is cleared only at the
        /// end, so any event raised while children are added is ignored.
        /// </summary>
        void SizeHasChanged()
        {
            
            mBuildingPage = true;
            mRel.Children.Clear();

            Constraint cx = Constraint.Constant(0);
            Constraint cy = Constraint.Constant(0);
            Constraint cw = Constraint.RelativeToParent((parent) => { return parent.Width; });
            Constraint ch = Constraint.Constant(90);

            mRel.Children.Add(mBtnGrp1, cx, cy, cw, ch);

            // New scroll views are made on each rebuild, and the pane views are reassigned into
            // them, so the old scrolls removed by Clear no longer show any pane.
            CreateScrolls();

            if (Device.Idiom != TargetIdiom.Phone)
            {
                if (mBtnGrp1.SelectedIndex == 0)
                {
                    mScroll1.Content = mMemberView;
                    if (ShowDetails)
                    {
                        mScroll2.Content = mDetailsView;
                    }
                    else
                    {
                        mScroll2.Content = null;
                    }

                }
                else
                {
                    mScroll1.Content = mServiceabilityView;
                    mScroll2.Content = mReactionsView;
                }

                if (mLandscape)
                {

                    cy = Constraint.Constant(90);
                    cw = Constraint.RelativeToParent((parent) => { return parent.Width / 2; });
                    ch = Constraint.RelativeToParent((parent) => { return parent.Height - 90; });

                    mRel.Children.Add(mScroll1, cx, cy, cw, ch);

                    cx = Constraint.RelativeToParent((parent) => { return parent.Width / 2; });

                    mRel.Children.Add(mScroll2, cx, cy, cw, ch);
                }
                else
                {
                    cy = Constraint.Constant(90);
                    cw = Constraint.RelativeToParent((parent) => { return parent.Width; });
                    ch = Constraint.RelativeToParent((parent) => { return (parent.Height - 90) / 2; });

                    mRel.Children.Add(mScroll1, cx, cy, cw, ch);

                    // The lower pane's top is bound to the upper pane's bottom, so it follows the
                    // upper pane's computed height.
                    cy = Constraint.RelativeToView(mScroll1, (parent, sibling) => { return sibling.Bounds.Bottom; });

                    mRel.Children.Add(mScroll2, cx, cy, cw, ch);
                }

            }
            else
            {
                // On phones only mScroll1 is placed, and the selected index picks its pane; index
                // 3 exists only when the fourth "Installation" tab was created, which requires
                // mDetailsView.
                switch (mBtnGrp1.SelectedIndex)
                {
                    case 0:
                        mScroll1.Content = mMemberView;
                        break;
                    case 1:
                        mScroll1.Content = mServiceabilityView;
                        break;
                    case 2:
                        mScroll1.Content = mReactionsView;
                        break;
                    case 3:
                        mScroll1.Content = mDetailsView;
                        break;
                }

                cy = Constraint.Constant(90);
                cw = Constraint.RelativeToParent((parent) => { return parent.Width; });
                ch = Constraint.RelativeToParent((parent) => { return parent.Height - 90; });

                mRel.Children.Add(mScroll1, cx, cy, cw, ch);
            }

            mBuildingPage = false;
        }

        void CreateScrolls()
        {
            mScroll1 = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            mScroll2 = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
        }

        /// <summary>
        /// Reacts only to SelectedIndex changes, and not while a rebuild is already running, since
        /// SizeHasChanged reads SelectedIndex to choose the panes.
        /// </summary>
        void Btngrp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedIndex")
            {
                if (mBuildingPage == false)
                {
                    SizeHasChanged();
                }
           }

        }


    }

    public class ResultDetailsReactionsView : ContentView
    {
        List<calsavikCS_DCElement> ReportElements;
        WebView wv;

        /// <summary>
        /// Builds the reaction table once from a member made out of the results by the current
        /// analysis, passing the member's ScreenId; the HTML is produced later in OnSizeAllocated.
        /// </summary>
        public ResultDetailsReactionsView(calsavikCS_SimpleCalcResults Results)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            calsavikCS_Member smemb = Globals.CurrentJobElement.CurrentAnalysis.SimpleDesign.CreateMember(Results);
            wv = new WebView();
            this.ReportElements = smemb.ResultsBase().GenerateReactionTableWithStyle(smemb.ScreenId, true);
            scrol.Content = wv;
            this.Content = scrol;

        }
        public ResultDetailsReactionsView(calsavikCS_MemberBase memb)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

           wv = new WebView();
            this.ReportElements = memb.ResultsBase().GenerateReactionTableWithStyle(memb.ScreenId, true);
            scrol.Content = wv;
            this.Content = scrol;

        }
        /// <summary>
        /// Regenerates HTML from the stored reaction table at the new width each time, e.g. 600.0
        /// gives 600.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            string html = Globals.CreateHtmlFromReportElements(ReportElements, (int)width);


            wv.Source = new HtmlWebViewSource
            {
                Html = html
            };
        }
    }

    public class ResultDetailsServiceabilityView : ContentView
    {
        List<calsavikCS_DCElement> ReportElements;
        WebView wv;

        /// <summary>
        /// Builds the serviceability table once from a member made out of the results; the current
        /// analysis must be set when this runs.
        /// </summary>
        public ResultDetailsServiceabilityView(calsavikCS_SimpleCalcResults Results)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            calsavikCS_Member smemb = Globals.CurrentJobElement.CurrentAnalysis.SimpleDesign.CreateMember(Results);
            wv = new WebView();
            this.ReportElements = smemb.ResultsBase().GenerateServiceabilityTableWithStyle(true, calsavikEnumSystem.designIT);
            scrol.Content = wv;
            this.Content = scrol;

        }

        public ResultDetailsServiceabilityView(calsavikCS_MemberBase memb)
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            wv = new WebView();
            this.ReportElements = memb.ResultsBase().GenerateServiceabilityTableWithStyle(true, calsavikEnumSystem.designIT);
            scrol.Content = wv;
            this.Content = scrol;

        }

        /// <summary>
        /// Regenerates the stored serviceability table as HTML at the truncated width on each size
        /// allocation.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            string html = Globals.CreateHtmlFromReportElements(ReportElements, (int)width);
            wv.Source = new HtmlWebViewSource
            {
                Html = html
            };
        }
    }

}
