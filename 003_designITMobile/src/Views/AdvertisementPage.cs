/*
 * Shows an SVG named advertisement.svg from the downloads folder above a checkbox and a Continue
 * button. The checkbox stores a "yes"/"no" string in DITSettings.ShowAdvert, and the button pops
 * the top page of the app's main navigation stack.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using System;
using System.IO;
using Xamarin.Forms;

namespace designIT_Mobile.Views
{
    public class AdvertisementPage : BaseContentPage
    {

        string svgName;
        InteractiveSvg mSvg;

        public AdvertisementPage() : base(designITNavigationPage.eBackButtonStyle.Continue)
        {
            Grid cont = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The star row gives the image all the height left after the fixed 30-unit checkbox
            // row and the 50-unit button row.
            cont.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            cont.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30.0, GridUnitType.Absolute) });
            cont.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50.0, GridUnitType.Absolute) });
            cont.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mSvg = new InteractiveSvg(true) { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            cont.Children.Add(mSvg, 0, 0);
            calsavikCheckBox chk = new calsavikCheckBox() { HorizontalOptions = LayoutOptions.FillAndExpand, CheckedText = "This will not be shown again", UncheckedText = "Do not show this image again" };
            chk.CheckedChanged += Chk_CheckedChanged;
            cont.Children.Add(chk, 0, 1);

            calsavikButton btn = new calsavikButton() { HorizontalOptions = LayoutOptions.FillAndExpand, Text = "Continue", Margin = 5 };
            // Pops through Application.Current.MainPage rather than this page's own Navigation, so
            // it closes whatever page is on top of the main stack.
            btn.Clicked += async (sender, e) => { await Application.Current.MainPage.Navigation.PopAsync(); };
            cont.Children.Add(btn, 0, 2);
            DirectoryInfo diri = Globals.GetDownloadsFolder();
            svgName = Path.Combine(diri.FullName, "advertisement.svg");
            // The path is set on the control once, in the constructor, so the file is read from
            // the downloads folder at the time the page is built.
            mSvg.FileName = svgName;
            this.Content = cont;
        }

        private void Chk_CheckedChanged(object sender, EventArgs<bool> e)
        {
            // Unticking the box sets the setting back to "yes", so the choice only sticks if the
            // box is left checked.
            if (e.Value)
            {
                DITSettings.ShowAdvert = "no";
            }
            else
            {
                DITSettings.ShowAdvert = "yes";
            }
        }
    }
}
