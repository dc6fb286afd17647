/*
 * Shows one member's design certificate as HTML in a web view, and regenerates it each time the
 * page is given a size, so that a rotation reflows the report to the new width.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.Models;
using designIT_Mobile.CustomControls;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class MemberViewPage : BaseContentPage
    {
        calsavikCS_MemberBase mMember;

        public MemberViewPage(calsavikCS_MemberBase inMember, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            ShowMenu = true;
            mMember = inMember;
            InitializeComponent();
        }

        /// <summary>
        /// memberposition is the member's 1-based place in the current job's Members: the third
        /// member, at index 2, gives 3. Without a current job it stays 1, and a member not in the
        /// list gives an IndexOf of -1 and so 0.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            //Support orientation change and subequuent shifting of items
            var memberposition = 1;
            if (Globals.CurrentJobElement != null)
            {
                if (Globals.CurrentJobElement.CurrentJob != null)
                {
                    memberposition = Globals.CurrentJobElement.CurrentJob.Members.IndexOf(mMember) + 1;
                }
            }

            // The report uses the environment's default snow class and the page width cast to int.
            string report =Globals.CreateHtmlFromReportElements(mMember.GenerateMemberOnlyDesignCert(memberposition,
                                                                                                     Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass,
                                                                                                     calsavikEnumSystem.designIT),
                                                                 (int)width);

            viewMember.Source = new HtmlWebViewSource { Html = report };
        }

    }
}
