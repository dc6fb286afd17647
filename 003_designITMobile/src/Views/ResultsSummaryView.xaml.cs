/*
 * Shows the calculation results for one simple design through a ResultsSummaryViewModel, which
 * serves as the binding context. Tapping the rigidity-ratio or capacity-ratio header or image
 * opens a page of HTML explanation. Picking a result in the list, or in the view model's detail
 * selection, enables the add button. The add button creates a project if none is open, adds a
 * member built from the selected result and raises MemberAdded. It may then return to the root
 * page.
 */
using solsaFen;
using solsaFen.Engineering_Simple;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.ResultDetails;
using System;
using System.Text;

using Xamarin.Forms;

namespace designIT_Mobile.Views
{
    public partial class ResultsSummaryView : ContentView
    {
        /// <summary>
        /// Button_Clicked raises this after a member is added successfully, and ResultsPage uses it
        /// to reload its icons.
        /// </summary>
        public EventHandler MemberAdded;

        public ResultsSummaryViewModel viewModel;

        public ResultsSummaryView()
        {
            InitializeComponent();
        }

        public ResultsSummaryView(calsavikCS_SimpleDesign simple)
        {
            InitializeComponent();

            // The button label tells the user whether a new project will be created, because
            // Button_Clicked creates one when no job is open.
            if (Globals.CurrentJobElement.CurrentJob == null)
            {
                btnAdd.Text = Constants.Add_Member_NewProject;
            }
            else
            {
                btnAdd.Text = Constants.Add_Member_CurrentProject;
            }

            viewModel = new ResultsSummaryViewModel(simple);
            BindingContext = viewModel;

            // A detail chosen in the view model opens ResultDetailsPage through OnDetailsSelected.
            viewModel.ItemDetailSelected += OnDetailsSelected;

            // Each control gets its own recognizer, and both the label and the image go to the
            // same handler.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnRRClicked(s, new EventArgs());
            };
            lblRRHdr.GestureRecognizers.Add(tapGestureRecognizer);

            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnRRClicked(s, new EventArgs());
            };
            imgRR.GestureRecognizers.Add(tapGestureRecognizer);

            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnCRClicked(s, new EventArgs());
            };
            lblCCHdr.GestureRecognizers.Add(tapGestureRecognizer);

            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnCRClicked(s, new EventArgs());
            };
            imgCR.GestureRecognizers.Add(tapGestureRecognizer);

            cmbDepth.SelectedIndex = 0;
        }

        private async void OnRRClicked(object sender, EventArgs e)
        {
            BaseContentPage H = new BaseContentPage(CustomControls.designITNavigationPage.eBackButtonStyle.Back);

            H.Title = "Rigidity Ratio Explained";

            H.ShowLogo = true;

            // If the stored HTML is null or empty, nothing is pushed and the tap has no visible
            // effect.
            var html = CALSAVIKExternal.GetString("RREXPLAINED");

            if (!string.IsNullOrEmpty(html))
            {
                WebView W = new WebView()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                HtmlWebViewSource S = new HtmlWebViewSource
                {
                    Html = html
                };

                W.Source = S;

                H.Content = W;

                await Navigation.PushAsync(H);
            }

           
        }

        private async void OnCRClicked(object sender, EventArgs e)
        {
            BaseContentPage H = new BaseContentPage(CustomControls.designITNavigationPage.eBackButtonStyle.Back);

            H.Title = "Capacity Ratio Explained";

            H.ShowLogo = true;

            // As with the rigidity page, nothing opens when this text is null or empty.
            var html = CALSAVIKExternal.GetString("CREXPLAINED");

            if (!string.IsNullOrEmpty(html))
            {
                WebView W = new WebView()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                HtmlWebViewSource S = new HtmlWebViewSource
                {
                    Html = html
                };

                W.Source = S;

                H.Content = W;

                await Navigation.PushAsync(H);
            }


        }


        private void Depth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker's text is passed on, so SelectedItem must be non-null when this runs.
            viewModel.SetDepthOption(cmbDepth.SelectedItem.ToString());
        }


        async void OnDetailsSelected(object sender, EventArgs<calsavikCS_SimpleCalcResults> e)
        {
            // The button is enabled before the null check, so a null result still leaves it
            // enabled.
            btnAdd.IsEnabled = true;

            calsavikCS_SimpleCalcResults result = e.Value;
            if (result == null) return;

            // Syncing the list selection makes Button_Clicked add the same result the user opened.
            ResultsListView1.SelectedItem = result;

            var detailsPage = new ResultDetailsPage(result);

            await Application.Current.MainPage.Navigation.PushAsync(detailsPage);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {



                // Deal with the current project

                bool bNew = false; 

                // With no open job a project is created first, and bNew lets AddToProjectMessage
                // say that the project is new.
                if (Globals.CurrentJobElement.CurrentJob == null)
                {
                    bNew = true;

                    Globals.CurrentJobElement.CurrentJob = await Globals.CreateNewProject();                    

                }

                // Now add the member


                
                calsavikCS_SimpleCalcResults sr = (calsavikCS_SimpleCalcResults)ResultsListView1.SelectedItem;

                // The member is built from the current analysis's SimpleDesign and the selected
                // result, and the notification and message follow only when AddMemberToProject
                // returns true.
                if (await Globals.AddMemberToProject(Globals.CurrentJobElement.CurrentAnalysis.SimpleDesign.CreateMember(sr)))
                {

                    // Good

                    btnAdd.Text = "Add to current project ";

                    // Notify the caller
                    MemberAdded?.Invoke(this, new EventArgs());

                    // Puts up a message and, if requested, pops back to the root page
                    if (await Globals.AddToProjectMessage(bNew, "results"))                      
                    {
                        // Show the root page (the project page)
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                    }
                }

                ResultsListView1.SelectedItem = null;

                // This runs after the selection is cleared, whether or not the add succeeded, so
                // the ItemSelected handler cannot leave the button enabled. The user must pick
                // again before adding another member.
                btnAdd.IsEnabled = false; 

            }
            catch (Exception ex)
            {
                // When an exception occurs, the selection and the button state stay as they were.
                Globals.HandleException(ex);
            }
            return;
        }

        private void ResultsListView1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Any selection change enables adding, because Button_Clicked reads
            // ResultsListView1.SelectedItem directly.
            btnAdd.IsEnabled = true;
        }

    }
}
