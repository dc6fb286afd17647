/*
 * Lets the user add dead loads. A beam diagram is drawn in dead-load context, a load combo is tied
 * to the screen's FLOORDL input field, and there are start and end text boxes. Text and combo
 * changes run Validate, which enables the add button only when both positions are valid. Choosing
 * the enter-a-value item opens a UserEntryPage, and an accepted entry rebuilds the combo list.
 * Adding a load passes the selection to the view model and redraws the diagram; on non-phone
 * idioms it also accepts temporary loads and raises UpdateMainPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using solsaFen.calsavikLoads;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Models;
using designIT_Mobile.CustomControls;
using galriTia;

namespace designIT_Mobile.Views.Calculators
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeadLoadView : ContentView
    {
        /// <summary>
        /// Raised after a load is added, but only on non-phone idioms.
        /// </summary>
        public EventHandler UpdateMainPage;
        ScreenViewModel ViewModel;
        calsavikAllLoads mAllLoadsOrig;
        public TwoDImageView BeamImage;
        public DeadLoadView(ScreenViewModel viewmodel)
        {
            ViewModel = viewmodel;
            mAllLoadsOrig = viewmodel.AllLoads.Clone();
            InitializeComponent();
            lblDeadLoad.Text = "(kg/m²)";
            BindingContext = ViewModel;
            //'Beam diagram
            BeamImage = new TwoDImageView(ViewModel);
            BeamImage.Context = TwoDImageView.eContext.DeadLoads;
            stckImage.Children.Add(BeamImage);
            // The combo gets the screen's FLOORDL field, and ComboUserEntryAccepted later reads
            // that field's selection captions.
            calsavikSCR_InputFieldCombo iFld = (calsavikSCR_InputFieldCombo)Globals.AllScreens.ScreenData.FindInputField("FLOORDL");
            cmbDL.calsavikInputFld = iFld;
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            ViewModel.AddDeadLoad(cmbDL.SelectedItem.ToString());
            // The button is disabled after the reset, so it stays off even if the reset causes a
            // validation pass.
            cmbDL.SelectedIndex = 0;
            btnAdd.IsEnabled = false;
            BeamImage.Context = TwoDImageView.eContext.DeadLoads;
            BeamImage.Rebuild();
            BeamImage.canvasView.InvalidateSurface();
            // On phones the temporary loads are not accepted here and the main page is not
            // notified.
            if (Device.Idiom != TargetIdiom.Phone)
            {
                ViewModel.AcceptTempLoads();
                UpdateMainPage?.Invoke(this, new EventArgs());
            }
        }
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();
        }
        private void ComboUserEntryAccepted(object sender, UserComboEntryEventArgs e)
        {
            try
            {
                //'The combo has been edited.  It cannot come from a cascade, so process it here
                //'Add to the combobox
                List<string> items = new List<string>();
                // A value the user entered goes first, so selecting index 0 below picks it.
                if ((e.ValueEntered != null))
                {
                    items.Add(e.ValueEntered);
                }

                calsavikSCR_InputFieldCombo iFld = (calsavikSCR_InputFieldCombo)cmbDL.calsavikInputFld;
                foreach (string item in iFld.GetSelectionCaptions())
                {
                    items.Add(item);
                }

                // Editable or numeric fields keep the enter-a-value item at the end, so another
                // value can be typed later.
                if ((iFld.Editable | iFld.IsNumeric))
                {
                    items.Add(Constants.EnterAValue);
                }

                ViewModel.RebuildDeadLoadList(items);

                cmbDL.SelectedIndex = 0;
            }

            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private async void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ((cmbDL.SelectedItem != null))
                {
                    if (cmbDL.SelectedItem.ToString() == Constants.EnterAValue)
                    {
                        // The popup gets the combo, and its AcceptPressed event feeds back into
                        // ComboUserEntryAccepted.
                        UserEntryPage popup = new UserEntryPage(cmbDL);
                        popup.AcceptPressed += ComboUserEntryAccepted;
                        await Application.Current.MainPage.Navigation.PushAsync(popup);
                    }
                    else
                    {
                        Validate();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        private void Validate()
        {
            try
            {
                // Both values start at -1 for blank fields. A failed TryParse sets them to 0.
                Int32 istart= -1;
                Int32 iend = -1;
                lblStartError.Text = "";
                lblEndError.Text = "";
                if (!string.IsNullOrWhiteSpace(txtStart.Text))
                {
                    if (!Int32.TryParse(txtStart.Text, out istart))
                    {
                        lblStartError.Text = "Invalid";
                    }
                    else if ((istart < 0 | istart > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports))
                    {
                        lblStartError.Text = "Invalid";
                    }
                }
                if (!string.IsNullOrWhiteSpace(txtEnd.Text))
                {
                    if (!Int32.TryParse(txtEnd.Text, out iend))
                    {
                        lblEndError.Text = "Invalid";
                    }
                    else if ((iend < 0 | iend > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports))
                    {
                        lblEndError.Text = "Invalid";
                    }
                }
                // The order check runs only when both values are above 0. For example, start 500
                // and end 200 marks the end invalid, but a start of 0 or an unparsable start is
                // never compared.
                if ((istart > 0 & iend > 0 & iend < istart))
                {
                    lblEndError.Text = "Invalid";
                }
                if (((lblStartError.Text != "") | (lblEndError.Text != "") | cmbDL.SelectedItem == null))
                {
                    btnAdd.IsEnabled = false;
                }
                else
                {
                    // With no errors and a selection, both positions must still be filled before a
                    // load can be added.
                    btnAdd.IsEnabled = (!string.IsNullOrWhiteSpace(txtStart.Text) && !string.IsNullOrWhiteSpace(txtEnd.Text));
                }

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
    }
}
