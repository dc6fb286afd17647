/*
 * Shows one literature PDF, either from a copy already on the device or by asking the user whether
 * to download it or view it from the web. DisplayLiterature checks CALSAVIKImagery.ImageExists for
 * the item's PDF and, if it is there, shows the path from Globals.GetPDF. Otherwise
 * ProcessDownLoad looks in the downloads folder and repeats a prompt until the file is found, the
 * user cancels or the web is chosen. The resulting action decides what goes into stckPDF: a
 * CustomWebView on a local path, a WebView on the remote URL, or a pop back to the previous page.
 * The pdfurl field is set in ProcessDownLoad and read by the web branches.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Xamarin.Forms;

using CALSAVIKImagery;

using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using designIT_Mobile.CustomControls;

namespace designIT_Mobile.Views.Literature
{
    public partial class LiteratureItemView : ContentView
    {
        DetailItemViewModel ViewModel;
        /// <summary>
        /// The constructor's instance is never added to stckPDF; ProcessDownLoad replaces it before
        /// showing a web view.
        /// </summary>
        WebView wv;
        /// <summary>
        /// Remote PDF address, built from the item's PDFPath followed by its PDF name.
        /// </summary>
        string pdfurl;
        public LiteratureItemView()
        {
            InitializeComponent();
            wv = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            wv.Source = pdfurl;
            // On Android this lets the web view load http content inside https pages.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WebView.SetMixedContentMode(wv.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.MixedContentHandling.AlwaysAllow);
            wv.Navigated += Wv_Navigated;
            wv.Navigating += Wv_Navigating;
            NavigationPage.SetBackButtonTitle(this, Constants.Back);
            ViewModel = new DetailItemViewModel();
            this.BindingContext = ViewModel;
        }
        public async void DisplayLiterature(LiteratureItem LitItm)
        {
            try
            {
                if (CALSAVIKImagery.CALSAVIKImagery.ImageExists(LitItm.PDF))
                {
                    string pdfpath = Globals.GetPDF(LitItm.PDF);
                    // LiteraturePage reuses one instance of this view for every item, so earlier
                    // viewers are removed before the new one is added.
                    this.stckPDF.Children.Clear();
                    CustomWebView cwv = new CustomWebView { Uri = pdfpath, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    this.stckPDF.Children.Add(cwv);
                }
                else
                {
                    ProcessDownLoad(LitItm);
                }
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }

        }
        async private void ProcessDownLoad(LiteratureItem LitItm)
        {
            // exitloop ends the prompt loop, and act records which outcome the code after the loop
            // should show.
            bool exitloop = false;
            chhAnimationAction act = chhAnimationAction.Cancel;
            string PDFName = LitItm.PDF;
            this.pdfurl = LitItm.PDFPath + PDFName;
            string downpth = Path.Combine(Globals.GetDownloadsFolder().FullName, PDFName);
            // The loop repeats after a finished download because DownLoadThis does not set
            // exitloop; on the next pass File.Exists finds the file and act becomes Found. For
            // example, the user picks download, the progress page completes, the loop runs again
            // and the local copy is shown.
            do
            {
                if (File.Exists(downpth))
                {
                    act = chhAnimationAction.Found;
                    exitloop = true;
                }
                else
                {
                    // If LordeZoAvailable(true) is false, the loop ends as Cancel, which pops the
                    // page.
                    if (await Globals.LordeZoAvailable(true))
                    {
                        string ans = await Application.Current.MainPage.DisplayActionSheet(Globals.GetStringForAll("DOWNLOAD_VIDEO"), null, "Cancel", "Download and View this PDF", "View from the web");
                        // Answers are matched on the exact button text, so these strings must stay
                        // identical to the ones passed to DisplayActionSheet.
                        if (ans == "Cancel")
                        {
                            act = chhAnimationAction.Cancel;
                            exitloop = true;
                        }
                        else
                        {
                            if (ans == "Download and View this PDF")
                            {
                                List<DownLoadItem> lstdls = new List<DownLoadItem>();
                                DownLoadItem dli = new DownLoadItem(pdfurl, Globals.GetDownloadsFolder().FullName, PDFName);
                                lstdls.Add(dli);
                                DownLoadProgressPage np = new DownLoadProgressPage(lstdls);
                                await Navigation.PushModalAsync(np);
                                await np.PerformDownLoad();
                                // A cancelled download ends the loop as Cancel instead of
                                // prompting again.
                                if (np.Cancelled)
                                {
                                    exitloop = true;
                                    act = chhAnimationAction.Cancel;
                                }
                                else
                                {
                                    act = chhAnimationAction.DownLoadThis;
                                }
                            }
                            else
                            {
                                act = chhAnimationAction.RunFromWeb;
                                exitloop = true;
                            }
                        }
                    }
                    else
                    {
                        exitloop = true;
                        act = chhAnimationAction.Cancel;
                    }
                }
            } while (!exitloop);
            // Clears any earlier viewer before the outcome is shown; in the Cancel case stckPDF
            // stays empty.
            this.stckPDF.Children.Clear();
            if (act == chhAnimationAction.Found)
            {
                CustomWebView cwv = new CustomWebView { Uri = downpth, 
                    HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                this.stckPDF.Children.Add(cwv);
                return;
            }
            else
            {
                if (act == chhAnimationAction.RunFromWeb)
                {
                    // Android downloads the remote PDF into tmp.pdf and shows that file in a
                    // CustomWebView, while other platforms point a WebView at the URL directly.
                    if(Device.RuntimePlatform == "Android")
                    {
                        string tmppth = Path.Combine(Globals.GetDownloadsFolder().FullName, "tmp.pdf");
                        // Deleting the old temporary copy first means the File.Exists check after
                        // the download reflects only this download.
                        if (File.Exists(tmppth))
                        {
                            File.Delete(tmppth);
                        }

                        DownLoadItem dli = new DownLoadItem(pdfurl, Globals.GetDownloadsFolder().FullName, "tmp.pdf");
                        DownLoads dls = new DownLoads(dli);
                        // Downloads without the progress page and without a cancellation token; if
                        // no file appears, nothing is added.
                        await dls.PerformDownLoadQuietly(System.Threading.CancellationToken.None);
                        if (File.Exists(tmppth))
                        {
                            CustomWebView cwv = new CustomWebView { Uri = tmppth, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                            this.stckPDF.Children.Add(cwv);
                        }
                    }
                    else
                    {
                        wv = new WebView
                        {
                            Source = pdfurl,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.Green,
                        };
                        wv.Navigated += Wv_Navigated;
                        wv.Navigating += Wv_Navigating;
                        this.stckPDF.Children.Add(wv);
                    }
                    return;
                }
                else
                {
                    // Pops the top page off the main page's navigation stack, which is the page
                    // LiteraturePage pushed to show this view.
                    if (act == chhAnimationAction.Cancel)
                    {
                        // pop back to previous screen
                            await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
            }
        }

        private void Wv_Navigated(object sender, WebNavigatedEventArgs e)
        {
            string url = e.Url;
        }
        private void Wv_Navigating(object sender, WebNavigatingEventArgs e)
        {
            string url = e.Url;
        }

    }
}
