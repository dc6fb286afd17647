/*
 * Builds the literature page, a relative layout filling the page that holds a
 * LiteratureMasterView, and keeps one LiteratureItemView for reuse. When the master view reports a
 * selection, a new page with a back button is pushed with that shared item view as content, and
 * DisplayLiterature is started on it. CheckLitVerison compares a version string fetched over HTTP
 * with the stored literature version and offers to clear the downloads folder when they differ.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using System.Net.Http;
using System.Security.Cryptography;
using designIT_Mobile.Helpers;
using System.IO;

namespace designIT_Mobile.Views.Literature
{
    public class LiteraturePage: BaseContentPage
    {
        RelativeLayout LitPageRL;
        /// <summary>
        /// A single instance is reused for every selected item, so each pushed page gets the same
        /// view object.
        /// </summary>
        LiteratureItemView mLiteratureItemView;
        public LiteraturePage(): base(designITNavigationPage.eBackButtonStyle.Back)
        {
            LitPageRL = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };

            LiteratureMasterView LV = new LiteratureMasterView();
            LV.LiteratureItemSelected += OnLiteratureSelected;

            mLiteratureItemView = new LiteratureItemView();

            this.Title = "View Literature";
            // The master view is pinned at the top-left and sized to the parent's full width and
            // height.
            Constraint cnstTop = Constraint.Constant(0);
            Constraint cnstVert = Constraint.RelativeToParent((parent) =>
            {
                return parent.Height;
            });
            Constraint cnstHoriz = Constraint.RelativeToParent((parent) =>
            {
                return parent.Width;
            });
            LitPageRL.Children.Add(LV,
                Constraint.Constant(0),
                cnstTop,
                cnstHoriz, cnstVert
                );

            this.Content = LitPageRL;
     
        }
        void OnLiteratureSelected(object sender, EventArgs<LiteratureItem> e)
        {
            try
            {
                LiteratureItem LitItem = e.Value;
                BaseContentPage bcp = new BaseContentPage(designITNavigationPage.eBackButtonStyle.Back);
                bcp.Title = "Literature";
                bcp.Content = mLiteratureItemView;
                // Not awaited, so DisplayLiterature starts while the push is still in progress.
                Application.Current.MainPage.Navigation.PushAsync(bcp);
                mLiteratureItemView.DisplayLiterature(LitItem);
            }
            catch (Exception exc)
            {
                Globals.HandleException(exc);
            }
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
        }
        async void CheckLitVerison()
        {

            // Passing true makes the client dispose the cache-bypassing handler along with itself.
            HttpClient httpclient = new HttpClient(new Helpers.BypassCacheHttpRequestHandler(), true);

            if (await Globals.LordeZoAvailable(true))
            {
                //   ******** ALSO CHECK LITERATURE VERSION FOR INVALIDATION OF ANY CACHED PDFS
                using (var response = await httpclient.GetAsync("http://downloads.example/designIT/dit_literature/fblit.ver",
                                    HttpCompletionOption.ResponseHeadersRead))
                {
                    // A failed request leaves the stored version unchanged.
                    if (!response.IsSuccessStatusCode)
                    {
                        return;
                    }
                    string str = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(str))
                    {
                        string curVersion = DITSettings.LitVersion;
                        // A stored "-1" gives nothing to compare against, so the fetched version
                        // is saved and no PDFs are cleared.
                        if (curVersion == "-1")
                        {
                            DITSettings.LitVersion = str;
                            DITSettings.SaveLitVersion(str);
                            return;
                        }
                        else
                        {
                            // Any difference in the text, even in whitespace, counts as a new
                            // version.
                            if (curVersion != str)
                            {
                                if (await Application.Current.MainPage.DisplayActionSheet(
                                    "There are new versions of literature available. Do you wish to clear downloaded PDFs to enable new versions to be viewed?",
                                    null, "Cancel", "Yes, clear", "No, leave downloaded literature") == "Yes, clear")
                                {

                                    try
                                    {
                                        // A failure deleting the folder goes to HandleException,
                                        // and the new version is still saved below.
                                        Directory.Delete(Globals.GetDownloadsFolder().FullName);
                                    }
                                    catch (Exception exc)
                                    {
                                        Globals.HandleException(exc);
                                    }

                                }
                                // The new version is saved whether the user cleared the PDFs or
                                // kept them, so the prompt appears once per version change.
                                DITSettings.LitVersion = str;
                                DITSettings.SaveLitVersion(str);
                            }
                        }
                    }
                }
            }
        }
    }
}
