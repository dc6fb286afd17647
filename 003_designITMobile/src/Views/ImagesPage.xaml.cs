/*
 * Hosts an ImagesContentView for an action id inside the XAML StackLayout named ImagesStack.
 * Rendering is driven from size changes, passing each new page size to the view so the images are
 * drawn for it. Errors during construction show a message box instead.
 */
using CALSAVIKImagery;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ImagesPage : ContentPage
    {
        double mLastWidth;
        double mLastHeight;
        ImagesContentView imagesview;

        public ImagesPage()
        {
            InitializeComponent();
        }
        public ImagesPage(string actionid)
        {
            try
            {
                InitializeComponent();
                imagesview = new ImagesContentView(actionid);
                imagesview.HorizontalOptions = LayoutOptions.FillAndExpand;
                imagesview.VerticalOptions = LayoutOptions.FillAndExpand;

                StackLayout cont = this.FindByName<StackLayout>("ImagesStack");
                cont.Children.Add(imagesview);
            }
            catch (Exception ex)
            {
                Globals.MessageBox("There was a problem displaying the image", "");
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Redraws only when width and height both differ from the last values at three-digit
            // precision. For example, rotating from 400×700 to 700×400 redraws, but a change in
            // height alone does not. The first non-zero allocation triggers, because both fields
            // start at 0.
            if (imagesview != null && (! width.Equals3DigitPrecision(mLastWidth) & !height.Equals3DigitPrecision(mLastHeight)))
            {
                Size NewSz = new Size(width, height);
                imagesview.ParentSize = NewSz;
                imagesview.DisplayAction(NewSz);
                // Remembered only after a redraw, so later calls compare against the size last
                // drawn.
                mLastWidth = width;
                mLastHeight = height;
            }
        }
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
