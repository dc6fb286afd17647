/*
 * Shows one installation note at a time as an interactive SVG drawing, with a picker listing that
 * note and its related notes. OpenDetail loads the list into the view model and rebinds the
 * picker. Each picker selection, including the first one OpenDetail makes, calls DisplayDetail,
 * which rebuilds the drawing. The hosting page calls ZoomToFit and ShowFullScreenBtn, and receives
 * ShowFullScreen when the full-screen button is pressed.
 */
using System;
using System.Collections.Generic;
using solsaFen;
using solsaFen.Results;
using CALSAVIKImagery;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;

namespace designIT_Mobile.Views.InstallationNotes {
    public partial class DetailItemView : ContentView {
        /// <summary>
        /// Raised by btnFullScreen_Clicked; DetailsPage subscribes to it to open a larger copy of
        /// this view on its own page.
        /// </summary>
        public EventHandler              ShowFullScreen;
        DetailItemViewModel mViewModel;
        public  Picker                   mpckRelated;
        calsavikCS_InstallationNote           mDetail;
        /// <summary>
        /// Written by DetailsPage each time that page is given a size.
        /// </summary>
        public Size                      NewSz;
        InteractiveSvg                   mInteractiveSVG;

        public DetailItemView() {
            InitializeComponent();
            mViewModel = new DetailItemViewModel();
            BindingContext = mViewModel;
            // The handler is attached here, so every selection change, including ones made in
            // code, reaches DisplayDetail.
            mpckRelated = Content.FindByName<Picker>( "pckRelated" );
            mpckRelated.HeightRequest = 75;
            mpckRelated.SelectedIndexChanged += pckRelated_SelectedIndexChanged;
        }

        public void OpenDetail(List<calsavikCS_InstallationNote> lstrelated) {
            try {
                    mViewModel.DetailsList = new ObservableRangeCollection<calsavikCS_InstallationNote>( lstrelated );
                    // The old ItemsSource is cleared and unbound before binding again, so the
                    // picker reads the new DetailsList; each entry is shown by its Caption.
                    mpckRelated.ClearValue( Picker.ItemsSourceProperty );
                    mpckRelated.RemoveBinding( Picker.ItemsSourceProperty );
                    mpckRelated.SetBinding( Picker.ItemsSourceProperty , "DetailsList" );
                    mpckRelated.ItemDisplayBinding = new Binding( "Caption" );
                    // Selecting index 0 shows the first note in the list, which DetailsPage places
                    // first as the note the user chose.
                    mpckRelated.SelectedIndex = 0;

            } catch(Exception ex) {
                Globals.HandleException( ex );
            }
        }

        public void DisplayDetail(calsavikCS_InstallationNote detail) {
            try {
                mDetail = detail;
                stkOptions.IsVisible = true;

                // On phones the full-screen button is hidden and its width set to 0 so it takes no
                // space.
                if(Device.Idiom == TargetIdiom.Phone) {
                    btnFullScreen.IsVisible = false;
                    btnFullScreen.WidthRequest = 0;
                } 

                // Each call removes the previous drawing before adding a new one, so stkImage
                // holds only the current note's image.
                stkImage.Children.Clear();
                // The drawing is looked up by the note's ImageName together with the current
                // environment's country number.
                var tmpResourceId = CALSAVIKImagery.CALSAVIKImagery.GetResourceId( detail.ImageName , Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryNumber );

                mInteractiveSVG = new InteractiveSvg( true ) {
                    ResourceId = tmpResourceId ,
                    HorizontalOptions = LayoutOptions.FillAndExpand ,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                stkImage.Children.Add( mInteractiveSVG );


            } catch(Exception ex) {
                Globals.HandleException( ex );
            }

        }
        public void ZoomToFit() {
            try {
                // Needs DisplayDetail to have run first so that mInteractiveSVG exists. The button
                // stays hidden until ShowFullScreenBtn shows it again.
                mInteractiveSVG.DoZoomToFit();
                btnFullScreen.IsVisible = false;
            }catch (Exception ex) {
                Globals.HandleException( ex );
            }

        }
        public void ShowFullScreenBtn() {
            btnFullScreen.IsVisible = true;
        }
        void pckRelated_SelectedIndexChanged(object sender , EventArgs e) {
            var item = (calsavikCS_InstallationNote)mpckRelated.SelectedItem;
            if(item != null) {
                DisplayDetail( item );
            }
        }
        private void btnFullScreen_Clicked(object sender , EventArgs e) {
            if(ShowFullScreen != null) {
                ShowFullScreen( this , new EventArgs() );
            }
        }
    }
}
