/*
 * Modal page that runs one batch download for a list of DownLoadItem and shows its progress.
 * PerformDownLoad creates the CancellationTokenSource, hands a progress reporter and the token to
 * DownLoads, and moves each report into the bar and the file-name label. When the download ends,
 * it pops itself as a modal and returns the download's bool result. The Cancel button cancels that
 * token, so PerformDownLoad must already have been called.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace designIT_Mobile.Views
{
    public class DownLoadProgressPage : BaseContentPage
    {
        Button btnCancel;
        Label lblCancelling;
        /// <summary>
        /// Public so the caller can tell, after awaiting PerformDownLoad, whether the user pressed
        /// Cancel.
        /// </summary>
        public bool Cancelled = false;
        CancellationTokenSource cts;
        private string titleText;
        private ProgressBar prog;
        private Label lblFileName;
        List<DownLoadItem> mList;
        /// <summary>
        /// Hides the button and shows the "Cancelling ..." label, because the download only stops
        /// once it notices the token.
        /// </summary>
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            cts.Cancel();
            btnCancel.IsVisible = false;
            lblCancelling.IsVisible = true;
            Cancelled = true;
        }

        public DownLoadProgressPage(List<DownLoadItem> lst) : base(designITNavigationPage.eBackButtonStyle.None)
        {
            mList = lst;
            BackgroundColor = Color.Transparent;;
            string s = "";
            // Pluralises the title. For example, two items give "Downloading files...", and one or
            // zero give "Downloading file...".
            if (lst.Count > 1)
            {
                s = "s";
            }
            titleText = "Downloading file" + s + "...";

            Label lblTitle = new Label { FontAttributes = FontAttributes.Bold, Text = titleText, HorizontalTextAlignment = TextAlignment.Center };
            lblFileName = new Label() { HorizontalOptions = LayoutOptions.FillAndExpand };

            prog = new ProgressBar { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 20, Margin = 10 };
            StackLayout containerStack = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Padding = 5 };
            StackLayout cont = containerStack;
            cont.BackgroundColor = Color.Transparent;
            cont.Children.Add(lblTitle);
            cont.Children.Add(this.lblFileName);
            cont.Children.Add(prog);
            btnCancel = new Button() { Text = " Cancel " };
            btnCancel.Style = (Style)Xamarin.Forms.Application.Current.Resources["calsavikButton"];
            btnCancel.Clicked += BtnCancel_Clicked;
            cont.Children.Add(btnCancel);
            lblCancelling = new Label { Text = "Cancelling ...", IsVisible = false, HorizontalTextAlignment = TextAlignment.Center };
           cont.Children.Add(lblCancelling);
            this.Content = cont;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async Task<bool> PerformDownLoad()
        {
            cts = new CancellationTokenSource();
            DownLoads dls = new DownLoads(mList);
            prog.Progress = 0;


            // Progress<T> posts its ProgressChanged event to the context it was created on, so
            // when this runs on the UI thread the handler may touch the controls.
            Progress<DownloadBytesProgress> progressIndicator = new Progress<DownloadBytesProgress>();
            progressIndicator.ProgressChanged += (s, args) =>
            {
                prog.Progress = args.PercentComplete;
                lblFileName.Text = args.Filename;
            };
            bool dwnld = await dls.PerformDownLoad(progressIndicator, cts.Token);
            // Pops the modal whatever the outcome, including after a cancel, and the result is
            // then passed back to the caller.
            await Navigation.PopModalAsync();
            return dwnld;

        }
    }
}
