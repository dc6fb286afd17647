/*
 * Lays out a vertical column of SVG images for a screen action looked up by id. At the top it can
 * place a caption with an underline bar and, for several images, a tap hint. ProcessAction then
 * builds one StackLayout holding an SVGView per file path, chaining each row's top to the previous
 * bottom with RelativeLayout constraints. Nothing is drawn until DisplayAction is called with a
 * size, which loads each file into its view. Tapping an image, when child actions exist, pushes a
 * new ImagesPage for that image's child action.
 */
using designIT_Mobile.Helpers;
using CALSAVIKImagery;
using galriTia;
using designIT_Mobile.CustomControls;
using SkiaSharp;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ImagesContentView : ContentView
    {
        private const double mPadding = 10;
        private calsavikSCR_DisplayAction mActionObj;
        public Size ParentSize { get; set; }

        /// <summary>
        /// Stacklist and SVGList run in parallel: entry i of each belongs to FilePaths[i], and
        /// DisplayAction relies on that pairing.
        /// </summary>
        List<StackLayout> Stacklist = new List<StackLayout>();
        List<SVGView> SVGList = new List<SVGView>();
        public ImagesContentView ()
		{
			InitializeComponent ();

        }
        public ImagesContentView(string ActionId)
        {
            InitializeComponent();

            // The lookup runs before the id is checked. An empty id then just clears whatever the
            // XAML placed in ImagesStack.
            mActionObj = Globals.AllScreens.GetActionObject(ActionId);
            if (!string.IsNullOrEmpty(ActionId))
            {
                ProcessAction();
            }
            else
            {
                RelativeLayout ImagesStack = Content.FindByName<RelativeLayout>("ImagesStack");
                if (ImagesStack != null) ImagesStack.Children.Clear();
            }
        }
        /// <summary>
        /// Returns the action once its rows are added. It returns null when the layout or action is
        /// missing, or when an exception is passed to Globals.HandleException.
        /// </summary>
        public calsavikSCR_DisplayAction ProcessAction()
        {
            try
            {
                RelativeLayout ImagesStack = Content.FindByName<RelativeLayout>("ImagesStack");
                if (ImagesStack != null)
                {
                    Dummy d = new Dummy();

                    // Holds the Y constraint for the next element's top; it stays at 0 when there
                    // is no caption.
                    Constraint firstRowConstraint = Constraint.Constant(0);

                    if (mActionObj != null)
                    {
                        if (!string.IsNullOrWhiteSpace(mActionObj.Caption))
                        {
                            Label ImageCaption = new Label();
                            ImageCaption.Style = (Style)Xamarin.Forms.Application.Current.Resources["CHHLabel2"];
                            ImageCaption.HeightRequest = 20;
                            ImageCaption.Text = mActionObj.Caption;
                            ImageCaption.HorizontalTextAlignment = TextAlignment.Start;
                            ImagesStack.Children.Add(ImageCaption,
                                null,
                                Constraint.Constant(0),
                                Constraint.RelativeToParent(parent => parent.Width)
                            );
                            BoxView ImageCaptionBar = new BoxView();
                            ImageCaptionBar.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["CHH70"];
                            ImageCaptionBar.HeightRequest = 3;
                            // The bar starts at Y 21, just under the 20-unit-high caption.
                            ImagesStack.Children.Add(ImageCaptionBar,
                                null,
                                Constraint.Constant(21),
                                Constraint.RelativeToParent(parent => (parent.Width))
                                );
                            // With more than one image, a hint label goes at Y 21 and the first
                            // image row starts at the hint's bottom. Otherwise the rows start
                            // under the bar.
                            if (mActionObj.FilePaths.Length > 1)
                            {
                                firstRowConstraint = Constraint.RelativeToView(ImageCaptionBar, (parent, sibling) => { return sibling.Bounds.Bottom; });

                                Label InstructionsCaption = new Label() { Text = "Tap an image for more detail",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                                };
                                ImagesStack.Children.Add(InstructionsCaption,
                                null,
                                Constraint.Constant(21),
                                Constraint.RelativeToParent(parent => (parent.Width))
                                );
                                firstRowConstraint = Constraint.RelativeToView(InstructionsCaption, (parent, sibling) => { return sibling.Bounds.Bottom; });
                            }
                            else
                                firstRowConstraint = Constraint.RelativeToView(ImageCaptionBar, (parent, sibling) => { return sibling.Bounds.Bottom; });
                        }


                        Constraint constraintWidth = Constraint.RelativeToParent(parent => parent.Width);

                        for (int i = 0; i < mActionObj.FilePaths.Length; i++)
                        {
                            StackLayout stacky = new StackLayout() { };
                            Stacklist.Add(stacky);
                            SVGView svgview = new SVGView()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            SVGList.Add(svgview);
                            stacky.Children.Add(svgview);
                            // Rows share the parent height minus 50 equally. For example, a
                            // 650-high parent with 3 files gives (650−50)/3 = 200 per row.
                            Constraint heightConstraint = Constraint.RelativeToParent(p => ((p.Height - 50) / (mActionObj.FilePaths.Length)));
                            // ChildActions is read at index i, so when it is non-empty it needs at
                            // least as many entries as FilePaths. A shorter array throws, and the
                            // catch below handles it.
                            if (mActionObj.ChildActions != null && mActionObj.ChildActions.Length > 0)
                            {
                                var tapGesture = new TapGestureRecognizer();
                                tapGesture.Tapped += svgTapped;
                                svgview.GestureRecognizers.Add(tapGesture);
                                svgview.InputFieldAction = mActionObj.ChildActions[i];
                            }
                            ImagesStack.Children.Add(stacky, Constraint.Constant(0), firstRowConstraint, constraintWidth, heightConstraint);
                            // Chains the next row's top to this row's bottom, so the rows stack
                            // without gaps.
                            firstRowConstraint = Constraint.RelativeToView(stacky, (parent, sibling) =>
                            {
                                return sibling.Bounds.Bottom;
                            });
                        }
                        return mActionObj;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
            return null;

        }
        private void svgTapped(object sender, EventArgs e)
        {
            string ActionId = ((SVGView)sender).InputFieldAction;
            // The new page is pushed without being awaited, onto the main page's navigation stack.
            Application.Current.MainPage.Navigation.PushAsync(new ImagesPage(ActionId));
        }
        public void DisplayAction (Size NewSz)
        {
            // Bounded by both counts, so it is safe before ProcessAction has filled the lists and
            // when the lists and paths differ in length.
            for (int i = 0; i < SVGList.Count && i < mActionObj.FilePaths.Length; i++)
            {
                SVGList[i].SetItem(mActionObj.FilePaths[i], Application.Current.MainPage, Stacklist[i], NewSz);
            }
        }
	}
}
