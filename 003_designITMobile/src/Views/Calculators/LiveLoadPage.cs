/*
 * Shows the live-load editor above a fixed 60-unit footer that holds an Accept button. The
 * constructor calls ResetLoads on the shared view model before it builds the view, so the view is
 * created against the reset model. Each time the page appears, the beam drawing is rebuilt and
 * repainted. Accept commits the temporary loads, raises UpdateMainPage and pops the page.
 */
using System;
using solsaFen;
using designIT_Mobile.CustomControls;
using static designIT_Mobile.CustomControls.designITNavigationPage;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.Calculators
{
    public class LiveLoadPage : BaseContentPage
    {
        public event EventHandler UpdateMainPage;
        private LiveLoadView mLiveLoadsView;

        ScreenViewModel ViewModel;

        Button btnAccept;

        public LiveLoadPage(ScreenViewModel viewmodel, eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {

            ShowProject = true;
            ShowMenu = true;
            ViewModel = viewmodel;
            // Runs before LiveLoadView is constructed, so the view binds to the model only after
            // its loads have been reset.
            viewmodel.ResetLoads();
            Title = "Floor Live Loads";
            mLiveLoadsView = new LiveLoadView(ViewModel);
            RelativeLayout layout = new RelativeLayout();

            layout.Children.Add(mLiveLoadsView,
                                  Constraint.Constant(0),
                                  Constraint.Constant(0),
                                  Constraint.RelativeToParent((parent) =>
                                  {
                                      return parent.Width;
                                  }),
                                  Constraint.RelativeToParent((parent) =>
                                  {
                                      // The 60 subtracted here matches the footer, which is placed
                                      // at parent.Height - 60 with a constant height of 60, so the
                                      // two must change together.
                                      return parent.Height - 60;
                                  })
                    );



            StackLayout footer = new StackLayout
            {
                Padding = 5
            };

            btnAccept = new Button
            {
                Text = "Accept",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            btnAccept.Clicked += BtnAccept_Clicked;
            btnAccept.Style = (Style)Application.Current.Resources["calsavikButton"];
            btnAccept.IsEnabled = true;

            footer.Children.Add(btnAccept);

            layout.Children.Add(footer,
                          Constraint.Constant(0),
                          Constraint.RelativeToParent((parent) =>
                          {
                              return parent.Height - 60;
                          }),
                           Constraint.RelativeToParent((parent) =>
                           {
                               return parent.Width;
                           }),
                           Constraint.Constant(60)
                           );





            Content = layout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuild runs before InvalidateSurface so that the repaint draws the current model
            // rather than the last built image.
            mLiveLoadsView.BeamImage.Rebuild();

            mLiveLoadsView.BeamImage.canvasView.InvalidateSurface();

        }

        private async void BtnAccept_Clicked(object sender, EventArgs e)
        {
            // With no subscriber, Accept does nothing at all: the loads are not committed and the
            // page stays open.
            if (UpdateMainPage != null)
            {
                ViewModel.AcceptTempLoads();
                UpdateMainPage(this, new EventArgs());
                await Navigation.PopAsync();


            }
        }
    }
}
