// Ignore Spelling: Img

using System;
using solsaFen;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;

namespace designIT_Mobile.Views.Calculators
{
    /// <summary>
    /// Hosts a WebHoleView and, off phones, a beam drawing beside it; the view's RedrawBeam and
    /// MemberAdded events are routed through this page.
    /// </summary>
    public class WebHolesPage : BaseContentPage
    {
        /// <summary>
        /// Raised every time the page disappears.
        /// </summary>
        public EventHandler UpdateMainPage;
        private WebHoleView mWebHolesView;
        private TwoDImageView mBeamImage;
        ScreenViewModel ViewModel;
        /// <summary>
        /// Re-raised from OnMemberAdded without a null check, so the creator has to attach a
        /// handler before a member can be added.
        /// </summary>
        public EventHandler MemberAdded;

        public WebHolesPage(ScreenViewModel viewmodel, byte[] SpanImg) : base(designITNavigationPage.eBackButtonStyle.Discard)
        {
            try
            {
                this.ShowMenu = true;
                this.ShowProject = true;
                ViewModel = viewmodel;
                // The view is built before either layout branch so both can place it.
                mWebHolesView = new WebHoleView(ViewModel, SpanImg);

                mWebHolesView.RedrawBeam += this.RedrawBeam;
                mWebHolesView.MemberAdded += this.OnMemberAdded;

                Title = "Check web holes";

                // On phones the hole view fills the page and draws its own beam, so mBeamImage
                // stays null and RedrawBeam here does nothing.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    var rl = new RelativeLayout();
                    rl.Children.Add(mWebHolesView,
                                    xConstraint: Constraint.Constant(0),
                                    yConstraint: Constraint.Constant(0),
                                    widthConstraint: Constraint.RelativeToParent((parent) => (parent.Width)),
                                    heightConstraint: Constraint.RelativeToParent((parent) => (parent.Height)));



                    Content = rl;
                }
                else
                {
                    mBeamImage = new TwoDImageView(ViewModel);
                    mWebHolesView.RedrawBeam += this.RedrawBeam;

                    var grid = new Grid();

                    var rlRight = new RelativeLayout();

                    var lbl = new Label()
                    {
                        Text = viewmodel.ProductAndSection.ToStringPretty(),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Style = (Style)Application.Current.Resources["CHHLabel1"]
                    };

                    // One row and two columns at 1 to 2: the hole view takes the left third, the
                    // label and beam image the right two thirds.
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                    // The label takes a fixed 120 units at the top; the image starts below it and
                    // takes half the column's height.
                    rlRight.Children.Add(lbl, null, Constraint.Constant(0), Constraint.RelativeToParent((parent) => (parent.Width)), Constraint.Constant(120));
                    rlRight.Children.Add(mBeamImage, null, Constraint.Constant(120), Constraint.RelativeToParent((parent) => (parent.Width)), Constraint.RelativeToParent(parent => (parent.Height / 2)));

                    grid.Children.Add(mWebHolesView, 0, 0);
                    grid.Children.Add(rlRight, 1, 0);

                    this.Content = grid;
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        void OnMemberAdded(object sender, EventArgs e)
        {
            // Icons are reloaded before the event is passed on to this page's own subscribers.
            ReloadIcons();
            MemberAdded(this, new EventArgs());
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Same context, rebuild and invalidate steps as RedrawBeam, but with no preview
                // hole; on phones only the picker is reset.
                if (mBeamImage is not null)
                {
                    mBeamImage.canvasView.InvalidateSurface();
                    mBeamImage.Context = TwoDImageView.eContext.JoistHoles;
                    mBeamImage.Rebuild();
                    mBeamImage.canvasView.InvalidateSurface();
                }

                // Runs on every appearance, selecting the first shape again.
                this.mWebHolesView.LoadCombos();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }

        }
        protected override void OnDisappearing()
        {
            // Notifies the owner before the base handling, whenever the page is hidden.
            UpdateMainPage?.Invoke(this, new EventArgs());
            base.OnDisappearing();
        }
        /// <summary>
        /// Off phones, draws the beam with the hole being entered as a preview; temphole is null
        /// after the hole list changes.
        /// </summary>
        void RedrawBeam(object sender, HoleModel temphole)
        {
            if (mBeamImage is not null)
            {
                this.ReloadIcons();
                mBeamImage.Context = TwoDImageView.eContext.JoistHoles;

                mBeamImage.Rebuild(temphole);

                mBeamImage.canvasView.InvalidateSurface();
            }
        }
    }
}
