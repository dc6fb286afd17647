/*
 * Lets the user enter a circular web hole by position and height, checks it live against the beam
 * and the view model, and draws it on a JoistHoles image. Accepted holes are then added to a
 * member in the current project or a new one. The constructor snapshots the view model's design in
 * OrigDesign, and each Add restores the view model from that snapshot before adding the hole, so
 * every add starts from the design as it was when the view opened. ValidateEntry alone enables
 * btnAdd, and it does nothing until construction has finished. The first Add-to-project creates a
 * member. Later presses ask whether to create another member or add the hole as a case on the
 * remembered one.
 */
using System;
using System.Linq;
using solsaFen;
using solsaFen.Members;
using solsaFen.Results;
using designIT_Mobile.CustomControls;
using static designIT_Mobile.CustomControls.designITNavigationPage;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.Calculators
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class SolidHoleView : ContentView
    {
        public event EventHandler MemberAdded;
        public event EventHandler RedrawBeam;

        public ScreenViewModel ViewModel;
        public TwoDImageView WebImg { get; set; }
        /// <summary>
        /// Stays false until the constructor completes, so ValidateEntry ignores text changes
        /// raised before WebImg and the view model fields are ready.
        /// </summary>
        bool mAfterLoad;

        public byte[] SpanSupportImage;
        /// <summary>
        /// Null until the first new member is added. Once it is set, btnAddToProject_Clicked asks
        /// the user how to add instead of always creating a new member.
        /// </summary>
        calsavikCS_MemberCalculator mMember;
        calsavikCS_ScenarioDesign OrigDesign;
        public SolidHoleView(ScreenViewModel viewmodel)
        {
            try
            {

                ViewModel = viewmodel;

                // The design is copied in two steps, first without results and then with the
                // results cloned separately. btnAdd_Clicked repeats the same pair to restore it.
                OrigDesign = viewmodel.dit6Member.CloneWithoutResults();
                OrigDesign.Results = viewmodel.dit6Member.Results.Clone();

                viewmodel.ResetSpans();
                InitializeComponent();
                BindingContext = ViewModel;

                txtPosition.Keyboard = Keyboard.Numeric;
                txtHgt.Keyboard = Keyboard.Numeric;

                WebImg = new TwoDImageView(viewmodel);
                WebImg.HeightRequest = 200;
                WebImg.Context = TwoDImageView.eContext.JoistHoles;

                stckAdd.Children.Add(WebImg);

                if (Globals.CurrentJobElement.CurrentJob == null)
                {
                    viewmodel.AddMemberText = Models.Constants.Add_Member_NewProject;
                }
                else
                {
                    viewmodel.AddMemberText = Models.Constants.Add_Member_CurrentProject;
                }

                stckAdd.Children.Add(new Label { Text = viewmodel.ProductAndSection.ToStringPretty(), HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center });

                mAfterLoad = true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        void DoRedrawBeam(HoleModel temphole)
        {
            WebImg.Context = TwoDImageView.eContext.JoistHoles;
            // ValidateEntry passes the hole being typed. The add, delete and redesign handlers
            // pass null or a removed hole instead.
            WebImg.Rebuild(temphole);
            WebImg.canvasView.InvalidateSurface();



        }

        void btnAdd_Clicked(object sender, EventArgs e)
        {
            // Restores the view model's design from the snapshot before each add, rather than
            // building on whatever the previous add left.
            ViewModel.dit6Member = OrigDesign.CloneWithoutResults();
            ViewModel.dit6Member.Results = OrigDesign.Results.Clone();

            // The shape is always "Circular", which matches the HoleModel that ValidateEntry
            // builds with the height used for both dimensions.
            ViewModel.AddWebHole("Circular");

            btnAdd.IsEnabled = false;
            DoRedrawBeam(null);
            btnAddToProject.IsEnabled = true;


        }


        void ValidateEntry()
        {
            int iPos = -1;
            int iHgt = -1;

            lblError.Text = "";
            if (mAfterLoad == true)
            {
                if (!string.IsNullOrWhiteSpace(txtPosition.Text))
                {
                    if (!int.TryParse(txtPosition.Text, out iPos))
                    {
                        lblError.Text = "Invalid Position";
                    }
                    // if we do have a position, validate that it is between 0 and beam length
                    else
                    {
                        // Uses the same inclusive 0-to-total-length range as the live-load
                        // positions. With a total of 6000, "6000" passes and "6001" gives the
                        // outside-the-beam message.
                        if (iPos < 0 || iPos > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports)
                        {
                            lblError.Text = "Hole position is outside the beam length";
                        }
                    }
                }


                // The height is only parsed here. Any further checks come from ValidateHoleEntry
                // through HoleErrorMessage.
                if (!string.IsNullOrWhiteSpace(txtHgt.Text))
                {
                    if (!int.TryParse(txtHgt.Text, out iHgt))
                    {
                        lblError.Text = "Invalid Height";
                    }

                }

                // A parse or range error shows the 50-high error area and stops before any hole is
                // built or drawn.
                if (lblError.Text != "")
                {
                    btnAdd.IsEnabled = false;
                    stckError.IsVisible = true;
                    stckError.HeightRequest = 50;
                    return;
                }

                HoleModel tempHole = null;



                // A blank field leaves its value at -1. For example, position "1200" with no
                // height builds HoleModel(1200, Circular, -1, -1) and draws it while the user is
                // still typing.
                tempHole = new HoleModel(iPos, calsavikEnumHoleShape.Circular, iHgt, iHgt);

                ViewModel.ValidateHoleEntry(tempHole);

                DoRedrawBeam(tempHole);


                // ValidateHoleEntry reports through the hole itself, and any message it sets
                // blocks the add in the same way as a parse error.
                lblError.Text = tempHole.HoleErrorMessage;

                if (lblError.Text != "")
                {
                    btnAdd.IsEnabled = false;

                    stckError.IsVisible = true;
                    stckError.HeightRequest = 50;
                    return;
                }

                // The button is enabled only once both fields hold text and both validation stages
                // have passed.
                if (!string.IsNullOrWhiteSpace(txtPosition.Text) && !string.IsNullOrWhiteSpace(txtHgt.Text))
                {
                    btnAdd.IsEnabled = true;
                }

                stckError.IsVisible = false;
                stckError.HeightRequest = 0;
            }
        }

        void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateEntry();
        }

        void btnDeleteRow_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            var item = button.BindingContext as HoleModel;

            ViewModel.RemoveHoleCommand.Execute(item);

            DoRedrawBeam(null);

            // Add-to-project stays enabled only while at least one hole remains in HoleItems.
            if (ViewModel.HoleItems.Count == 0)
            {
                btnAddToProject.IsEnabled = false;
            }
            else
            {
                btnAddToProject.IsEnabled = true;
            }

        }
        void btnRedesign_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            HoleModel item = button.BindingContext as HoleModel;
            // RedesignHole runs before the hole is removed from the list. The removed hole is then
            // drawn as the candidate, the same way ValidateEntry draws typed input.
            ViewModel.RedesignHole(item);


            ViewModel.RemoveHoleCommand.Execute(item);
            DoRedrawBeam(item);
        }

        async void btnAddToProject_Clicked(object sender, EventArgs e)
        {
            // Spans are committed and the hole image is captured before the user is asked
            // anything, so these steps still run even if the user then cancels.
            ViewModel.AcceptTempSpans();

            byte[] webimg = WebImg.GetImageBytes();

            bool NewProject = Globals.CurrentJobElement.CurrentJob == null;

            bool AddAsNew = true;
            if (mMember != null)
            {
                var Action = await Application.Current.MainPage.DisplayActionSheet("Create new member or add as an option?", "Cancel", null, new string[] { "Create new member", "Add hole to existing member" });
                // A dismissed sheet or Cancel returns without adding anything and leaves
                // btnAddToProject enabled.
                if (Action == null || Action == "Cancel")
                {
                    return;
                }
                if (Action == "Create new member")
                {
                    AddAsNew = true;
                }
                else
                {
                    AddAsNew = false;
                }
            }

            if (AddAsNew)
            {
                // The returned member is kept, so the next press offers adding a hole to it.
                mMember = await ViewModel.AddMemberToProject(SpanSupportImage, webimg);

                if (MemberAdded != null)
                {
                    MemberAdded(this, new EventArgs());

                    // The add-to-project message and the pop to root happen only when MemberAdded
                    // has a subscriber.
                    if (await Globals.AddToProjectMessage(NewProject, "Check web holes"))
                    {
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                    }
                }
            }
            else
            {
                // mMember is passed by ref, so AddWebHoleCase can replace the remembered member.
                ViewModel.AddWebHoleCase(ref mMember, webimg);
            }

            // Disabled after either path, and enabled again by the next hole add or delete.
            btnAddToProject.IsEnabled = false;



        }


    }
}
