/*
 * Hosts the results summary for one simple design. The second constructor turns on the menu and
 * project display, builds a ResultsSummaryView from the design and places it in ResultsStack. It
 * then listens to that view's MemberAdded so the page's icons refresh once a member has been added
 * to a project. Any constructor failure goes to Globals.HandleException.
 */
using System;

using Xamarin.Forms;

namespace designIT_Mobile.Views
{
    public partial class ResultsPage : BaseContentPage
    {
        // Constructor

        public ResultsPage(CustomControls.designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            InitializeComponent();
        }

        private solsaFen.Engineering_Simple.calsavikCS_SimpleDesign mSimple;

        public ResultsPage(solsaFen.Engineering_Simple.calsavikCS_SimpleDesign simple, CustomControls.designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            try
            {
                ShowMenu = true;

                ShowProject = true;

                InitializeComponent();

                Title = "Calculation results";

                mSimple = simple;

                ResultsSummaryView R = new Views.ResultsSummaryView(simple);

                // Adding a member changes the project, so the icons must be reloaded through
                // ReloadIcons.
                R.MemberAdded += MemberAdded;

                ResultsStack.Children.Add(R);
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        private void MemberAdded(object sender, EventArgs e)
        {
            ReloadIcons(); ;
        }
    }
}
