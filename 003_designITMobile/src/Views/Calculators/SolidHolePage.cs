/*
 * Wraps SolidHoleView in a page whose back button uses the Discard style, and passes the view's
 * MemberAdded event on after reloading icons. The constructor sets Content only on phones, and on
 * other idioms it leaves Content unset. On appearing, the page switches the view's image to
 * spans-and-supports mode, renders it, and stores the bytes in the view's SpanSupportImage. The
 * view later passes that image when it adds a member to the project. UpdateMainPage is raised on
 * every disappearance, not only after a confirmation.
 */
using System;
using solsaFen;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    public class SolidHolePage : BaseContentPage
    {

        public event EventHandler UpdateMainPage;
        SolidHoleView mWebHolesView;
        ScreenViewModel ViewModel;
        public event EventHandler MemberAdded;

        public SolidHolePage(ScreenViewModel viewmodel) : base(CustomControls.designITNavigationPage.eBackButtonStyle.Discard)
        {
            try
            {

                ShowMenu = true;
                ShowProject = true;
                ViewModel = viewmodel;
                mWebHolesView = new SolidHoleView(ViewModel);
                mWebHolesView.MemberAdded += OnMemberAdded;
                Title = "Holes in solid sections";
                if (Device.Idiom == TargetIdiom.Phone)
                {

                    RelativeLayout layout = new RelativeLayout();
                    layout.Children.Add(mWebHolesView,
                              Constraint.Constant(0),
                              Constraint.Constant(0),
                              Constraint.RelativeToParent((parent) =>
                              {
                                  return parent.Width;
                              }),
                              Constraint.RelativeToParent((parent) =>
                              {
                                  return parent.Height;
                              })
                                              );

                    Content = layout;
                }
            }
            catch (Exception ex)
            {

                // Constructor errors go to Globals.HandleException instead of propagating, so the
                // page can be left partly built, for example with mWebHolesView still null.
                Globals.HandleException(ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                mWebHolesView.WebImg.canvasView.InvalidateSurface();

                // The image stays in SpansAndSupports context until the view next calls
                // DoRedrawBeam, which switches it back to JoistHoles.
                mWebHolesView.WebImg.Context = TwoDImageView.eContext.SpansAndSupports;
                mWebHolesView.WebImg.Rebuild();
                mWebHolesView.WebImg.canvasView.InvalidateSurface();
                // This byte array is what btnAddToProject_Clicked in the view sends as the
                // span-and-support image for a new member.
                mWebHolesView.SpanSupportImage = mWebHolesView.WebImg.GetImageBytes();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);

            }
        }

        private void OnMemberAdded(object sender, EventArgs e)
        {
            // Icons are reloaded before the event reaches this page's own subscribers.
            ReloadIcons();
            MemberAdded(this, new EventArgs()); ;

        }


        protected override void OnDisappearing()
        {
            // OnDisappearing fires both when the page is popped and when another page is pushed
            // over it, so subscribers are notified in both cases.
            if (UpdateMainPage != null)
            {
                UpdateMainPage(this, new EventArgs());
            }


            base.OnDisappearing();
        }

    }
}
