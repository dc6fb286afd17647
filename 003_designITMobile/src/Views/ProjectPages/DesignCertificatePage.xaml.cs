/*
 * Renders the current job's design certificate as HTML in a web view, in two forms: a page that
 * rebuilds the HTML each time it is given a size, and a view that builds it only when PrintCert is
 * called with a width. Both pass Globals.CurrentJobElement.CurrentJob.DesignCertificate(true) and
 * a pixel width to Globals.CreateHtmlFromReportElements, so a current job must be set before
 * either runs.
 */
using Xamarin.Forms;
using solsaFen;
using solsaFen.Members;
using solsaFen.Results;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class DesignCertificatePage : BaseContentPage
    {
        public DesignCertificatePage(CustomControls.designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            this.ShowMenu = true;
            

            InitializeComponent();
            
        }



        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The width is cast to int, so 411.6 becomes 411; the certificate is regenerated from
            // the job on every size allocation, including each rotation.
            string html = Globals.CreateHtmlFromReportElements(
                Globals.CurrentJobElement.CurrentJob.DesignCertificate(true),
                (int)width);

            webViewCert.Source = new HtmlWebViewSource
                                    {
                                        Html = html
                                    };
        }


    }
    public class DesignCertificateView : ContentView
    {

        WebView mWebView;

        public DesignCertificateView()
        {
            ScrollView scrol = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            mWebView = new WebView();
            scrol.Content = mWebView;
            this.Content = scrol;

        }

        /// <summary>
        /// Regenerates the certificate from the current job on each call, laid out for the given
        /// width in pixels.
        /// </summary>
        public void PrintCert(int wid)
        {
            string html = Globals.CreateHtmlFromReportElements(Globals.CurrentJobElement.CurrentJob.DesignCertificate(true), wid);
            mWebView.Source = new HtmlWebViewSource
            {
                Html = html
            };

        }
    }
}
