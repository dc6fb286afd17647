/*
 * Shows SpansAndSupportsView above a 60-unit footer whose Accept button starts disabled and then
 * follows the view's SpansAreValid event. The constructor resets the view model's spans before
 * creating the view, so the view binds to the reset state. Accept commits the temporary spans,
 * takes the view's span image, and raises UpdateMainPage with SpanSuppImageColl.Clone() and the
 * image bytes, then pops the page. OnAppearing is forwarded to the view so it can refresh itself
 * whenever the page shows.
 */
using System;
using designIT_Mobile.CustomControls;
using static designIT_Mobile.CustomControls.designITNavigationPage;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public class SpanAndSupportsPage : BaseContentPage
    {
        public event EventHandler<SpanSupportEventArgs> UpdateMainPage;

        SpansAndSupportsView mSpansAndSupportsView;
        Button btnAccept;
        ScreenViewModel ViewModel;

        public SpanAndSupportsPage(ScreenViewModel viewmodel, eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {
            ShowProject = true;
            ShowMenu = true;
            ViewModel = viewmodel;
            viewmodel.ResetSpans();
            mSpansAndSupportsView = new SpansAndSupportsView(ViewModel);
            mSpansAndSupportsView.SpansAreValid += AreSpansValid;

            Title = "Spans and Supports";
            RelativeLayout layout = new RelativeLayout();
            layout.Children.Add(mSpansAndSupportsView,
                                                      Constraint.Constant(0),
                                                      Constraint.Constant(0),
                                                      Constraint.RelativeToParent((parent) =>
                                                      {
                                                          return parent.Width;
                                                      }),
                                                      Constraint.RelativeToParent((parent) =>
                                                      {
                                                          // The 60 subtracted here matches the footer's y
                                                          // position of parent.Height - 60 and its constant
                                                          // height of 60, so the values must change together.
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
            // Stays disabled until the view reports valid spans through SpansAreValid.
            btnAccept.IsEnabled = false;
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

        /// <summary>
        /// Every report sets the button state directly, so a later false disables Accept again
        /// after an earlier true.
        /// </summary>
        private void AreSpansValid(object sender, bool e)
        {
            btnAccept.IsEnabled = e;
        }

        private async void BtnAccept_Clicked(object sender, EventArgs e)
        {
            {
                // With no subscriber, Accept does nothing: the spans are not committed and the
                // page stays open.
                if (UpdateMainPage != null)
                {
                    ViewModel.AcceptTempSpans();
                    // The spans are committed first, and only then are the image and the cloned
                    // collection taken, so the event carries the values as they stand after
                    // acceptance.
                    byte[] bytes = mSpansAndSupportsView.GetSpanImage();
                    UpdateMainPage(this, new SpanSupportEventArgs(ViewModel.SpanSuppImageColl.Clone(), bytes));
                    await Navigation.PopAsync();
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            mSpansAndSupportsView.OnAppearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Adds nothing beyond the base layout pass.
            base.OnSizeAllocated(width, height);
        }
    }
}
