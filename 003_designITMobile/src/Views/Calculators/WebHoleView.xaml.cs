/*
 * Lets the user enter web holes for a member, checks each hole as it is typed and adds the
 * accepted holes to the current project. The constructor snapshots the member design into
 * OrigDesign, and each Add restores the view model's member from that snapshot before adding the
 * hole. Every add or delete reruns the hole analysis on a copy carrying the current hole list, and
 * its outcome enables or disables the project button. Drawing goes to an inline image on phones
 * and to the RedrawBeam event elsewhere, so a host page has to handle that event off phones.
 */
using System;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public partial class WebHoleView : ContentView
    {
        /// <summary>
        /// Raised after a new member has been added, before the add-to-project prompt.
        /// </summary>
        public EventHandler MemberAdded;
        /// <summary>
        /// Receives the hole being entered as a preview, or null after the list changes; it is
        /// invoked without a null check whenever the device isn't a phone.
        /// </summary>
        public EventHandler<HoleModel> RedrawBeam;
        ScreenViewModel ViewModel;
        TwoDImageView WebImg;
        byte[] mSpanImg;
        /// <summary>
        /// Stays false until the constructor finishes, so ValidateEntry ignores text and selection
        /// events raised while the controls are set up.
        /// </summary>
        bool mAfterLoad;
        /// <summary>
        /// Null until the first add to the project; once set, a later add asks whether to create
        /// another member or add the holes to this one.
        /// </summary>
        calsavikCS_MemberCalculator mMember;
        /// <summary>
        /// Design and results captured at construction and restored before each Add.
        /// </summary>
        calsavikCS_ScenarioDesign OrigDesign;

        public WebHoleView(ScreenViewModel viewmodel, byte[] SpanImg)
        {
            try
            {
                ViewModel = viewmodel;
                // Results are cloned separately and attached to the copy.
                OrigDesign = viewmodel.dit6Member.CloneWithoutResults();
                OrigDesign.Results = viewmodel.dit6Member.Results.Clone();

                mSpanImg = SpanImg;
                ViewModel.ResetSpans();

                InitializeComponent();

                BindingContext = ViewModel;

                txtPosition.Keyboard = Keyboard.Numeric;

                txtHgt.Keyboard = Keyboard.Numeric;

                txtWid.Keyboard = Keyboard.Numeric;

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    WebImg = new TwoDImageView(viewmodel);
                    WebImg.HeightRequest = 150;
                    WebImg.Context = TwoDImageView.eContext.JoistHoles;
                    stckAdd.Children.Add(WebImg);
                    stckAdd.Children.Add(new Label { Text = viewmodel.ProductAndSection.ToStringPretty(), HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center });
                }
                if (Globals.CurrentJobElement.CurrentJob is null)
                {
                    viewmodel.AddMemberText = Constants.Add_Member_NewProject;
                }
                else
                {
                    viewmodel.AddMemberText = Constants.Add_Member_CurrentProject;
                }

                mAfterLoad = true;

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }

        }

        public void LoadCombos()
        {
            // Selecting index 0 fires cmbGeometry_SelectedIndexChanged when the index actually
            // changes, which sets up the width field and checks the entries.
            cmbGeometry.SelectedIndex = 0;
        }

        void DoRedrawBeam(HoleModel temphole)
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                WebImg.Context = TwoDImageView.eContext.JoistHoles;

                WebImg.Rebuild(temphole);

                WebImg.canvasView.InvalidateSurface();
            }
            else
            {
                // Off phones the host page draws the beam.
                RedrawBeam(this, temphole);
            }
        }
        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            // Restoring the snapshot first means each hole is added to the original design, not to
            // a member already changed by earlier adds.
            ViewModel.dit6Member = OrigDesign.CloneWithoutResults();
            ViewModel.dit6Member.Results = OrigDesign.Results.Clone();
            ViewModel.AddWebHole(cmbGeometry.SelectedItem.ToString());

            // Add stays disabled until a later edit passes validation; the project button follows
            // the analysis of the whole list.
            this.cmbGeometry.SelectedIndex = 0;
            this.btnAdd.IsEnabled = false;
            this.DoRedrawBeam(null);
            this.btnAddToProject.IsEnabled = VerifyHoles();

        }
        private void ValidateEntry()
        {
            // Fields left blank keep -1 and still reach the hole built below.
            int x, y, z; 
            x = -1; y = -1; z = -1;

            lblError.Text = "";

            if (mAfterLoad)
            {
                if (!string.IsNullOrWhiteSpace(txtPosition.Text))
                {


                    if (!int.TryParse(txtPosition.Text, out x))
                    {
                        this.lblError.Text = "Invalid Position";
                    }
                    else if ((x < 0) | (x > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports))
                    {
                        this.lblError.Text = "Hole position is outside the beam length";
                    }
                }
                if (!string.IsNullOrWhiteSpace(txtHgt.Text))
                {
                    if (!int.TryParse(txtHgt.Text, out y))
                    {
                        this.lblError.Text = "Invalid Height";
                    }
                }

                if (!string.IsNullOrWhiteSpace(txtWid.Text))
                {
                    if (!int.TryParse(txtWid.Text, out z))
                    {
                        this.lblError.Text = "Invalid Width";
                    }
                }

                // Only the last failing field's message remains, since each check overwrites
                // lblError.
                if (lblError.Text != "")
                {
                    this.btnAdd.IsEnabled = false;
                    this.stckError.IsVisible = true;
                    this.stckError.HeightRequest = 50;
                    return;
                }



                HoleModel HM = null;

                // Square and rectangular holes move the entered position right by half their width
                // using integer division, the height for a square and the width field for a
                // rectangle: position 1000 with width 301 becomes 1150. A circular hole keeps its
                // position, and a square uses the height for both sides.
                switch (cmbGeometry.SelectedItem.ToString().ToUpper())
                {
                    case "SQUARE":
                        x += y / 2;
                        HM = new HoleModel(x, calsavikEnumHoleShape.Square, y, y);
                        break;
                    case "CIRCULAR":
                        HM = new HoleModel(x, calsavikEnumHoleShape.Circular, y, y);
                        break;
                    case "RECTANGULAR":
                        x += z / 2;
                        HM = new HoleModel(x, calsavikEnumHoleShape.Rectangular, y, z);
                        break;
                }
                // ValidateHoleEntry fills HoleErrorMessage; the preview is drawn even when that
                // message isn't empty, so the failing hole is shown.
                ViewModel.ValidateHoleEntry(HM);

                this.DoRedrawBeam(HM);
                this.lblError.Text = HM.HoleErrorMessage;
                if (lblError.Text != "")
                {
                    this.btnAdd.IsEnabled = false;
                    this.stckError.IsVisible = true;
                    this.stckError.HeightRequest = 50;
                    return;
                }

                // Width is required only while its field is enabled, which is the rectangular
                // case; Add is not switched on here when a required field is blank.
                if (this.txtWid.IsEnabled)
                {
                    if (!string.IsNullOrWhiteSpace(txtPosition.Text) &&
                        !string.IsNullOrWhiteSpace(txtHgt.Text) &&
                        !string.IsNullOrWhiteSpace(txtWid.Text))
                    {
                        this.btnAdd.IsEnabled = true;
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(txtPosition.Text) &&
                        !string.IsNullOrWhiteSpace(txtHgt.Text))
                    {
                        this.btnAdd.IsEnabled = true;
                    }
                }
                this.stckError.IsVisible = false;
                this.stckError.HeightRequest = 0;


            }
        }

        private void txt_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ValidateEntry();
        }

        private void cmbGeometry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbGeometry.SelectedIndex >= 0)
            {
                // Circular clears and disables width; square disables it but keeps its text, since
                // a square is built from the height alone.
                switch (cmbGeometry.SelectedItem.ToString().ToUpper())
                {
                    case "CIRCULAR":
                        txtWid.Text = "";
                        txtWid.IsEnabled = false;
                        break;
                    case "SQUARE":
                        txtWid.IsEnabled = false;
                        break;
                    default:
                        txtWid.IsEnabled = true;
                        break;
                }
                ValidateEntry();
            }

        }


        private void btnDeleteRow_Clicked(object sender, EventArgs e)
        {
            // Each row's button carries its hole as binding context.
            HoleModel HM = (sender as Button).BindingContext as HoleModel;
            ViewModel.RemoveHoleCommand.Execute(HM);
            DoRedrawBeam(null);
            // An empty list disables the project button without running the analysis.
            if (ViewModel.HoleItems.Count == 0)
            {
                this.btnAddToProject.IsEnabled = false;

            }
            else
            {
                btnAddToProject.IsEnabled = VerifyHoles();
            }
        }

        private void btnRedesign_Clicked(object sender, EventArgs e)
        {

            HoleModel HM = (sender as Button).BindingContext as HoleModel;

            // Clearing the selection first makes the next assignment a real change, so
            // SelectedIndexChanged fires and sets the width field even when the shape already
            // matches.
            this.cmbGeometry.SelectedIndex = -1;
            // Indexes 0, 1 and 2 follow the picker order circular, square, rectangular.
            switch (HM.HoleShape)
            {
                case calsavikEnumHoleShape.Circular:
                    this.cmbGeometry.SelectedIndex = 0;
                    break;
                case calsavikEnumHoleShape.Square:
                    this.cmbGeometry.SelectedIndex = 1;
                    break;
                case calsavikEnumHoleShape.Rectangular:
                    this.cmbGeometry.SelectedIndex = 2;
                    break;
            }

            // The hole is handed to RedesignHole and then removed from the list; the beam is
            // redrawn with it as the preview.
            ViewModel.RedesignHole(HM);
            ViewModel.RemoveHoleCommand.Execute(HM);
            DoRedrawBeam(HM);
        }

        private bool VerifyHoles()
        {
            try
            {
                // One-slot array passed by reference; the analysis may replace it, and the codes
                // it returns go to UpdateHoleMessages.
                int[] Codes = new int[1];
                string ErrorMessage = "";
                // The analysis runs on a CloneWithoutResults copy whose hole list is rebuilt from
                // HoleItems.
                calsavikCS_ScenarioDesign TempMem = ViewModel.dit6Member.CloneWithoutResults();
                TempMem.SpanSupportList.Member_Holes.Clear();

                foreach (HoleModel hm in ViewModel.HoleItems)
                {
                    TempMem.SpanSupportList.Member_Holes.Add(new calsavikMemberHole(hm));
                }

                // A failed analysis shows its message and leaves the hole messages unchanged; the
                // result still comes from HasHoleErrors.
                if (!TempMem.AnalyseFloorJoistHole(ref Codes, ref ErrorMessage))
                {
                    Globals.MessageBox(ErrorMessage, "");
                }
                else
                {
                    ViewModel.UpdateHoleMessages(Codes);
                }

                DoRedrawBeam(null);

                // ItemsSource is set again so the list is bound to the hole items after their
                // messages change.
                ItemsListView.ItemsSource = ViewModel.HoleItems;

                return (!ViewModel.HasHoleErrors());
            }
            catch (Exception ex)
            {
                // Any exception counts as a failed check and keeps the project button disabled.
                Globals.HandleException(ex);
                return false;
            }
        }

        private async void btnAddToProject_Clicked(object sender, EventArgs e)
        {
            ViewModel.AcceptTempSpans();
            // Off phones there is no inline image, so an empty byte array is passed.
            var webimg = WebImg?.GetImageBytes() ?? new byte[0];
            bool NewProject = Globals.CurrentJobElement.CurrentJob is null;
            bool ReplaceMember = true;

            // The first add always creates a member; later adds ask, and any answer other than the
            // two options, such as Cancel, returns with the button still enabled.
            if (mMember is not null)
            {
                var result = await Application.Current.MainPage.DisplayActionSheet("Create new member or add as an option?", "Cancel", null, "Create new member", "Add hole to existing member");
                if (result == "Create new member")
                {
                    ReplaceMember = true;
                }
                else if (result == "Add hole to existing member")
                {
                    ReplaceMember = false;
                }
                else
                {
                    return;
                }
            }

            if (ReplaceMember)
            {
                // The returned member is kept so a later add can attach holes to it.
                mMember = await ViewModel.AddMemberToProject(mSpanImg, webimg);

                // The follow-up prompt and navigation back to the root page happen only when
                // something handles MemberAdded.
                if (this.MemberAdded is not null)
                {
                    this.MemberAdded(this, new EventArgs());

                    var res = await Globals.AddToProjectMessage(NewProject, "Check web holes");
                    if (res)
                    {
                        await Application.Current.MainPage.Navigation.PopToRootAsync();

                    }
                }
            }
            else
            {
                // Adds the holes as another case on the member kept from the earlier add, together
                // with webimg.
                ViewModel.AddWebHoleCase(ref mMember, webimg);
            }

            // Disabled until a later Add or delete reruns the hole check.
            this.btnAddToProject.IsEnabled = false;

        }
    }
}
