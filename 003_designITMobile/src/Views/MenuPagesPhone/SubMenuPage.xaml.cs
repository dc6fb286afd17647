/*
 * Shows a second-level menu as a column of coloured, tappable labels built from a dictionary
 * passed in by the caller. The constructor only stores the dictionary. OnSizeAllocated rebuilds
 * the StackMenu grid whenever the size changes, giving each entry a label whose Tag is the entry's
 * key. Tapping a label reads that Tag back as the screen identifier and pushes a SimpleContentPage
 * for it.
 */
using designIT_Mobile.CustomControls;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using designIT_Mobile.Models;


namespace designIT_Mobile.Views.MenuPagesPhone
{
    public partial class SubMenuPage : BaseContentPage
    {
		#region PRIVATE VARIABLES
		private double width = 0.0;
		private double height = 0.0;
		/// <summary>
		/// Holds the caller's dictionary itself rather than a copy made here; keys are screen
		/// identifiers and values are label text.
		/// </summary>
		private Dictionary<string, string> mOptions;

		#endregion
		#region CONSTRUCTORS
		public SubMenuPage(string theTitle, Dictionary<string, string> Options, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base (backbuttonstyle)
        {
			ShowMenu = true;
            ShowProject = true;
            InitializeComponent();
			base.Title = theTitle;
            mOptions = Options;
		}
		#region OVERRIDES
		/// <summary>
		/// Unlike PhoneRootPage, the height is used without subtracting YInsets, and rows are sized
		/// automatically instead of split evenly.
		/// </summary>
		protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            var img = this.Content.FindByName<Image>("Logo");

            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;

                Image bimg = this.Content.FindByName<Image>("BackImg");
                if (this.width > this.height)
                {
                    bimg.Source = "mnuimg_land.png";
                }
                else
                {
                    bimg.Source = "mnuimg_port.png";
                }

                calsavikLabel calsavik;

                //Get the form for the menu options and clear it
                StackLayout stk = this.Content.FindByName<StackLayout>("StackMenu");
                stk.Children.Clear();

                //Create a grid for the menu options          
                Grid _grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };

                // Ten auto-height rows; rows beyond the number of options hold no label.
                int NOOFROWS = 10;

                stk.WidthRequest = 300;
               
                for (int rws = 0; rws < NOOFROWS; rws++)
                {
                    _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                int rowcnt = 0;
                // rowcnt picks both the grid row and the colour, so the nth entry enumerated gets
                // row n and the nth colour. mOptions must hold at most five entries for the colour
                // index to stay in range.
                string[] menuColours = new string[] { "CALSAVIK66", "CALSAVIK60", "CALSAVIK53", "CALSAVIK45", "CALSAVIK38" };
                //Add menu options
                foreach (KeyValuePair<string, string> entry in mOptions)
                {
                    calsavik = CreateMenuItem(entry.Value, entry.Key, menuColours[rowcnt]);
                    _grid.Children.Add(calsavik, 0, rowcnt);
                    rowcnt++;
                }

                stk.Children.Add(_grid);
            }
        }

		#endregion

		#endregion
		#region ROUTINES
		/// <summary>
		/// Each label is 120 high with a 5-unit horizontal margin. The tap handler reads the screen
		/// identifier back from the sender's Tag instead of capturing tag, so it relies on the
		/// sender being a calsavikLabel.
		/// </summary>
		calsavikLabel CreateMenuItem(string text, string tag, string clr)
        {
            calsavikLabel calsavik = new calsavikLabel(null)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 120,
                Margin = new Thickness(5, 0),
                Text = text,
                Tag = tag,
                BackgroundColor = (Color)Application.Current.Resources[clr],
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["CALSAVIK100"],
              
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (object s, EventArgs e) =>
            {
                var x = (calsavikLabel)s;
                DITMenuItem ditItem = new DITMenuItem();
                ditItem.Screen = x.Tag;
                SimpleContentPage _fullScreenPage = new SimpleContentPage(ditItem, designITNavigationPage.eBackButtonStyle.Back, "");
                await Navigation.PushAsync(_fullScreenPage);
            };
            calsavik.GestureRecognizers.Add(tapGestureRecognizer);
            return calsavik;
        }
        /// <summary>
        /// Same navigation as a label tap, but for a calsavikButton sender; any other sender type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        async void ButtonClicked(object Sender, EventArgs e)
        {
           calsavikButton but = (calsavikButton)Sender;

            DITMenuItem ditItem = new DITMenuItem();
            ditItem.Screen = but.Tag;
            SimpleContentPage _fullScreenPage = new SimpleContentPage(ditItem, designITNavigationPage.eBackButtonStyle.Back, "");
            await Navigation.PushAsync(_fullScreenPage);
        }
        #endregion
    }
}
