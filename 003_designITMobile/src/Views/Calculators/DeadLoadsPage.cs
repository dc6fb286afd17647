/*
 * Lets the user edit floor dead loads in a DeadLoadView and commit them with an Accept button. A
 * relative layout gives the view the full width and all but the bottom 60 units, which hold the
 * button strip. The view model's loads are reset before the view is built. On Accept the temporary
 * loads are accepted, UpdateMainPage is raised and the page pops, while OnAppearing repaints the
 * view's beam drawing.
 */
using System;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public class DeadLoadsPage : BaseContentPage
    {
        private Button btnAccept;

        /// <summary>
        /// Raised after Accept commits the loads; Accept only acts when this has a subscriber.
        /// </summary>
        public     EventHandler          UpdateMainPage;
        private    DeadLoadView          mDeadLoadsView;
        private    ScreenViewModel       ViewModel;

        public DeadLoadsPage(ScreenViewModel viewmodel, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            ViewModel = viewmodel;

            Title           = "Floor Dead Loads";
            ShowProject     = true;
            ShowMenu        = true;

            // Reset before DeadLoadView is created, so the view is built over the reset loads.
            viewmodel.ResetLoads();

            mDeadLoadsView = new DeadLoadView(ViewModel);

            var MainRel = new RelativeLayout();

            MainRel.Children.Add(mDeadLoadsView,
                                 Constraint.Constant(0),
                                 Constraint.Constant(0),
                                 Constraint.RelativeToParent((parent) => parent.Width),
                                 Constraint.RelativeToParent((parent) => parent.Height - 60));

            var ButtonStack = new StackLayout {Padding = 5};

            btnAccept = new Button
                        {
                                Text              = "Accept",
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions   = LayoutOptions.FillAndExpand
                        };
            btnAccept.Clicked += BtnAccept_Clicked;
            btnAccept.Style   =  (Style) Application.Current.Resources["calsavikButton"];
            btnAccept.IsEnabled = true;

            ButtonStack.Children.Add(btnAccept);

            MainRel.Children.Add(ButtonStack,
                                 Constraint.Constant(0),
                                 Constraint.RelativeToParent((parent) => parent.Height - 60),
                                 Constraint.RelativeToParent((parent) => parent.Width),
                                 Constraint.Constant(60));

            Content = MainRel;
        }

        private async void BtnAccept_Clicked(object sender, EventArgs e)
        {
            // With no UpdateMainPage subscriber, the loads are not accepted and the page stays
            // open.
            if (this.UpdateMainPage != null)
            {
                ViewModel.AcceptTempLoads();
                UpdateMainPage.Invoke(this, new EventArgs());
                await this.Navigation.PopAsync();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuild first, then InvalidateSurface, so the beam drawing paints again each time
            // the page appears.
            mDeadLoadsView.BeamImage.Rebuild();
            mDeadLoadsView.BeamImage.canvasView.InvalidateSurface();

            return;
        }
    }
}
