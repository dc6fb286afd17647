/*
 * Code-behind for a view that collects a live load by type (cmbLL) with start and end positions,
 * checks the input and adds the load to the shared ScreenViewModel. The beam is drawn by a
 * TwoDImageView in LiveLoads context and is rebuilt after each add. Validate runs on every text or
 * selection change and is the only code that enables btnAdd. An add disables the button again
 * until new valid input arrives. On devices other than phones, an add also commits the temporary
 * loads at once and raises UpdateMainPage, without waiting for the hosting page's Accept.
 */
using System;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.Calculators
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class LiveLoadView : ContentView
    {
        private ScreenViewModel ViewModel { get; set; }
        public event EventHandler UpdateMainPage;
        public event EventHandler RedrawBeam;
        public TwoDImageView BeamImage;

        public LiveLoadView(ScreenViewModel viewmodel)
        {

            ViewModel = viewmodel;
            InitializeComponent();
            BindingContext = ViewModel;

            BeamImage = new TwoDImageView(ViewModel);
            BeamImage.Context = TwoDImageView.eContext.LiveLoads;
            stckImage.Children.Add(BeamImage);
            cmbLL.SelectedIndex = 0;

        }

        void Button_Clicked(object sender, EventArgs e)
        {

            // SelectedItem is not null here, because Validate enables btnAdd only when an item is
            // selected.
            ViewModel.AddLiveLoad(cmbLL.SelectedItem.ToString());
            cmbLL.SelectedIndex = 0;

            // The button stays off until the next call to Validate passes.
            btnAdd.IsEnabled = false;

            BeamImage.Context = TwoDImageView.eContext.LiveLoads;
            BeamImage.Rebuild();
            BeamImage.canvasView.InvalidateSurface();

            // Phones defer the commit to the hosting page's Accept button, while other idioms
            // commit on every add.
            if (Device.Idiom != TargetIdiom.Phone)
            {
                ViewModel.AcceptTempLoads();

                if (UpdateMainPage != null)
                {
                    UpdateMainPage(this, new EventArgs());
                }
            }
        }
        void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate();
        }

        private void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            Validate();
        }

        private void Validate()
        {
            int iStart = -1;
            int iEnd = -1;
            lblStartError.Text = "";
            lblEndError.Text = "";


            string sStart = txtStart.Text;
            string sEnd = txtEnd.Text;
            if (!string.IsNullOrWhiteSpace(sStart))
            {
                if (!int.TryParse(sStart, out iStart))
                {
                    lblStartError.Text = "Invalid";
                }
                else
                {
                    // Positions must be whole numbers from 0 up to and including the total
                    // span-and-support length. For example, with a total of 5000, "5000" passes
                    // and "5001" is marked invalid.
                    if (iStart < 0 || iStart > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports)
                    {
                        lblStartError.Text = "Invalid";
                    }
                }
            }


            if (!string.IsNullOrWhiteSpace(sEnd))
            {
                if (!int.TryParse(sEnd, out iEnd))
                {
                    lblEndError.Text = "Invalid";
                }
                else
                {
                    if (iEnd < 0 || iEnd > ViewModel.SpanSuppColl.TotalLengthSpansAndSupports)
                    {
                        lblEndError.Text = "Invalid";
                    }
                }
            }

            // The order check runs only when both values are positive. Start 3000 with end 2000
            // marks the end invalid, while equal values are accepted.
            if (iStart > 0 && iEnd > 0)
            {
                if (iEnd < iStart)
                {
                    lblEndError.Text = "Invalid";
                }
            }

            // Both labels are cleared at the top of the method, so only errors found in this pass
            // block the button.
            if (lblStartError.Text != "" || lblEndError.Text != "" || cmbLL.SelectedItem == null)
            {
                btnAdd.IsEnabled = false;

            }
            else
            {
                // Blank fields raise no error, but they still keep the button disabled, so both
                // positions must be entered.
                btnAdd.IsEnabled = (!string.IsNullOrWhiteSpace(sStart) && !string.IsNullOrWhiteSpace(sEnd));
            }
        }
    }
}
