/*
 * Lists downloadable animation files with their on-device state and lets the user fetch or delete
 * them, one at a time or all at once. The constructor binds a DownLoadsViewModel and calls
 * ListContent, which reloads the items and sets the two buttons from how many are already
 * downloaded. Tapping a row, the Download button and the Remove button each change files in the
 * downloads folder and then call ListContent so the buttons follow the files. Downloads go through
 * DownLoadItems, which shows a modal progress page, while removals delete the files directly.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Xamarin.Forms;

using CALSAVIKImagery;

using designIT_Mobile.ViewModels;
using designIT_Mobile.Models;
using System.Runtime.CompilerServices;

namespace designIT_Mobile.Views.Literature
{
	public partial class DownloadsView : ContentView
	{
        /// <summary>
        /// Flips on each ItemAppearing call, so every second cell that appears gets the shaded
        /// background; nothing else in this view sets it.
        /// </summary>
        bool isRowEven = false;
        DownLoadsViewModel ViewModel;
        List<string> lstFilesDown = new List<string>();
        public DownloadsView ()
		{
			InitializeComponent ();
            ViewModel = new DownLoadsViewModel();
            this.BindingContext = ViewModel;
            // Both buttons stay disabled until ListContent has loaded the items and counted what
            // is on the device.
            this.btnDownload.IsEnabled = false;
            this.btnRemove.IsEnabled = false;
            ListContent();
        }
        /// <summary>
        /// Picks the button state from the count of downloaded items: none gives "Download all"
        /// with Remove off, some gives "Download rest" with both on, and all gives a disabled
        /// download button. For example, 2 of 5 downloaded shows "Download rest". An empty list
        /// counts 0 and so takes the "Download all" branch.
        /// </summary>
        async private void ListContent()
        {
            int dwncntr = 0;
            await ViewModel.AskListAnimations();
            foreach (DownLoadFileStatus o in ViewModel.Items)
            {
                if(o.DownLoaded)
                {
                    dwncntr++;
                }
            }
            if(dwncntr == 0)
            {
                this.btnDownload.Text = "Download all";
                this.btnDownload.IsEnabled = true;
                this.btnRemove.IsEnabled = false;
            }
            else
            {
                if(dwncntr < ViewModel.Items.Count)
                {
                    this.btnDownload.Text = "Download rest";
                    this.btnDownload.IsEnabled = true;
                    this.btnRemove.IsEnabled = true;
                }
                else
                {
                    this.btnDownload.Text = "None to download";
                    this.btnDownload.IsEnabled = false;
                    this.btnRemove.IsEnabled = true;
                }

            }
            // Lays out the button stack again so the changed button text is measured.
            this.stckButtons.ForceLayout();
        }
        /// <summary>
        /// The sender is cast to ViewCell, and only a cell whose View is set gets the CHH10
        /// resource colour.
        /// </summary>
        void LV_ItemAppearing(object sender, EventArgs e)
        {
            if (isRowEven == true)
            {
                var c = (ViewCell)sender;
                if (c.View != null)
                    c.View.BackgroundColor = (Color)Application.Current.Resources["CHH10"];
            }
            isRowEven = !isRowEven;
        }
        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                DownLoadFileStatus fs = (DownLoadFileStatus)e.SelectedItem;
                // A tap on a missing file offers to download it, and a tap on a downloaded file
                // offers to delete it.
                if(!fs.DownLoaded)
                {
                    if (await Globals.LordeZoAvailable(true))
                    {
                        if (await Application.Current.MainPage.DisplayActionSheet($"Ok to download?", null, null, "Yes", "No") == "Yes")
                        {
                            List<DownLoadItem> lstdls = new List<DownLoadItem>();
                            // The source URL is the ANIMATIONURI string with the file name
                            // appended, and the file is saved under the same name in the downloads
                            // folder.
                            DownLoadItem dli = new DownLoadItem(Globals.GetStringForAll("ANIMATIONURI") + fs.FileName, Globals.GetDownloadsFolder().FullName, fs.FileName);
                            lstdls.Add(dli);
                            DownLoadItems(lstdls);
                            ListContent();
                        }
                    }
                }
                else
                {
                    if (await Application.Current.MainPage.DisplayActionSheet($"Remove from device?", null, null, "Yes", "No") == "Yes")
                    {
                        // The path is built from the downloads folder and the item's name, which
                        // is where downloads are saved.
                        File.Delete(Path.Combine(Globals.GetDownloadsFolder().FullName, fs.FileName));
                        ListContent();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception in either branch, including a null or non-DownLoadFileStatus
                // selection, ends here.
                Globals.HandleException(exc);
            }

        }
        async void btnDownload_Clicked(object sender, EventArgs e)
        {
            // Only the Cancel answer stops the bulk download; already downloaded items are
            // skipped, so this fetches just the rest.
            if (await Application.Current.MainPage.DisplayActionSheet(Globals.GetStringForAll("ASK_DOWNLOAD"), null, Models.Constants.Cancel, "Yes") != Models.Constants.Cancel)
            {

                List<DownLoadItem> lstdls = new List<DownLoadItem>();
                string url = Globals.GetStringForAll("ANIMATIONURI");
                foreach (DownLoadFileStatus fs in ViewModel.Items)
                {
                    if(!fs.DownLoaded)
                    {
                        DownLoadItem dli = new DownLoadItem(url + fs.FileName, Globals.GetDownloadsFolder().FullName, fs.FileName);
                        lstdls.Add(dli);
                    }
                }
                DownLoadItems(lstdls);
            }

        }
        /// <summary>
        /// Shows the progress page modally, waits for it to process the whole list and then
        /// refreshes the buttons. If LordeZoAvailable(true) returns false, nothing is downloaded.
        /// </summary>
        async void DownLoadItems(List<DownLoadItem> lstDownLoads)
        {
            if (await Globals.LordeZoAvailable(true))
            {
                DownLoadProgressPage np = new DownLoadProgressPage(lstDownLoads);
                await Navigation.PushModalAsync(np);
                await np.PerformDownLoad();
                ListContent();
            }

        }
        async void btnRemove_Clicked(object sender, EventArgs e)
        {
            // Names are collected first; then each downloaded file is deleted from the downloads
            // folder and the list is reloaded.
            if (await Application.Current.MainPage.DisplayActionSheet(Globals.GetStringForAll("ASK_REMOVE"), null, Models.Constants.Cancel, "Yes") != Models.Constants.Cancel)
            {

                List<string> lstfnames = new List<string>();
                foreach (DownLoadFileStatus fs in ViewModel.Items)
                {
                    if (fs.DownLoaded)
                    {
                        lstfnames.Add(fs.FileName);
                    }
                }
                DirectoryInfo di = Globals.GetDownloadsFolder();
                foreach (string s in lstfnames)
                {
                    File.Delete(Path.Combine(di.FullName, s));
                }
                ListContent();
            }

        }
    }
}
