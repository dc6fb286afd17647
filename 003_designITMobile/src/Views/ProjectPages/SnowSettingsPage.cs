/*
 * Lets the user pick a snow zone and an altitude, computes the ground snow load from them, and
 * passes the result back through the AcceptPressed event. The constructor builds the whole layout
 * once. After that, ProcessSnow reacts to a zone change by recalculating and swapping the map
 * image, while CalculateSnow reacts to altitude edits. CalculateSnow builds a new mSnowClass on
 * every valid input and enables Accept only then, so Accept sends the last object computed from
 * valid input. OnAppearing seeds the zone and altitude from the environment settings before the
 * first ProcessSnow run.
 */
using System;
using Xamarin.Forms;

using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.ViewModels;

using solsaFen;

namespace designIT_Mobile.Views.ProjectPages
{
    /// <summary>
    /// Lays the page out as a three-row grid: inputs and map, then notes, then the Accept button.
    /// </summary>
    public class SnowSettingsPage : BaseContentPage
    {
        private Xamarin.Forms.Button btnAccept;
        private StackLayout slMap;
        private Grid mGrid;
        private Grid gridNotes;
        /// <summary>
        /// Holds the latest result built by CalculateSnow. The Accept handler passes it to
        /// AcceptPressed, and the no-zone case in ProcessSnow sets its Altitude back to 0.
        /// </summary>
        private calsavikCS_SnowLoad mSnowClass;
        private Picker cmbZones;
        private calsavikEntry txtAltitude;
        /// <summary>
        /// Raised from the Accept button with mSnowClass just before the page pops itself off the
        /// navigation stack.
        /// </summary>
        public event EventHandler<EventArgs<calsavikCS_SnowLoad>> AcceptPressed;
        /// <summary>
        /// Binding context for the page; cmbZones reads its SnowLoads list.
        /// </summary>
        private SnowSettingsViewModel ViewModel;
        private Label lblError;
        private Label lblNote1;
        private Label lblNote2;
        private Label lblNote3;
        private StackLayout slNotes;
        private StackLayout slCalcResult;
        private Label lblCalcResult;
        private StackLayout slNoteIndicies;
        private Label lblNoteIndicies;
        /// <summary>
        /// Supplies CountryEnum, which picks the Australian or New Zealand map and note rules, and
        /// DefaultSnowClass, which OnAppearing uses to seed the inputs.
        /// </summary>
        private DITEnvironmentSettings mSettings;
        /// <summary>
        /// Starts as an empty image. ProcessSnow replaces it with the map for the chosen zone, and
        /// for a zone not in its switch it re-adds whatever image the field last held.
        /// </summary>
        private Image imgMap;

        public SnowSettingsPage(DITEnvironmentSettings inSettings) : base(designITNavigationPage.eBackButtonStyle.Discard)
        {
            Title = "Snow settings";

            mSettings = inSettings;
            ViewModel = new SnowSettingsViewModel(mSettings);
            BindingContext = ViewModel;

            mGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 10
            };


            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // The input-and-map row gets three times the height of the notes row, and the button
            // row stays fixed at 50 units.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(3, GridUnitType.Star) }); // entries / map
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }); // notes
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50, GridUnitType.Absolute) }); // save button


            //entry data
            StackLayout slEntryData = new StackLayout();
            slMap = new StackLayout();

            imgMap = new Image()
            {
                Aspect = Aspect.AspectFit
            };
            slMap.Children.Add(imgMap);


            Grid slGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lblNote1 = new Label()
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Globals.GetStringForAll("SNOWNOTE1"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            lblNote2 = new Label()
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Globals.GetStringForAll("SNOWNOTE2"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))

            };

            lblNote3 = new Label()
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Globals.GetStringForAll("SNOWNOTE3"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))

            };

            // Phones stack the inputs above the map and wrap the map in a scroll view so a large
            // image can be scrolled. Other devices place inputs and map side by side at a 1:3
            // width ratio.
            if ( Device.Idiom == TargetIdiom.Phone )
            {
                slGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                //Rows
                slGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); // entries
                slGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }); // map

                ScrollView svMap = new ScrollView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

                //Children
                svMap.Content = slMap;
                slGrid.Children.Add(slEntryData, 0, 0);
                slGrid.Children.Add(svMap, 0, 1);
            }
            else
            {
                slGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                slGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });

                //Rows
                slGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

                //Children
                slGrid.Children.Add(slEntryData, 0, 0);
                slGrid.Children.Add(slMap, 1, 0);
            }

            #region Zones / Altitude
            cmbZones = new Picker();
            cmbZones.WidthRequest = 70;
            // Items come from the view model's SnowLoads list and are shown by their SnowZone
            // code. ProcessSnow and CalculateSnow cast SelectedItem back to calsavikCS_SnowLoad.
            cmbZones.SetBinding(Picker.ItemsSourceProperty, "SnowLoads");
            cmbZones.ItemDisplayBinding = new Binding(path: "SnowZone");
            cmbZones.SelectedIndexChanged += CmbZones_SelectedIndexChanged;

            // Starts at "0", and every edit reruns CalculateSnow, including edits made in code by
            // ProcessSnow and OnAppearing.
            txtAltitude = new calsavikEntry() { Text = "0" };
            txtAltitude.Keyboard = Keyboard.Numeric;
            txtAltitude.WidthRequest = 70;
            txtAltitude.TextChanged += TxtAltitude_TextChanged;
            #endregion

            #region Other Field / Error / Computed values / indicators
            // Shown by CalculateSnow for an out-of-range or unparsable altitude. While it is
            // visible, no result is computed and Accept stays disabled.
            lblError = new Label() { TextColor = Color.Red, IsVisible = false, FontSize = 12 };

            //calculation result
            //============================================================
            slCalcResult = new StackLayout() { Orientation = StackOrientation.Horizontal, IsVisible = false };
            Label lblCalcText = new Label() { Text = "Calculated ground snowload Sg", FontSize = 16};
            lblCalcResult = new Label() { FontSize = 16};

            slNoteIndicies = new StackLayout();
            // Small label listing which notes apply to the result; CalculateSnow sets it to "1,2"
            // or "1,2,3".
            lblNoteIndicies = new Label() { Text = "1,2", FontSize = 10 };
            slNoteIndicies.Children.Add(lblNoteIndicies);

            slCalcResult.Children.Add(lblCalcText);
            slCalcResult.Children.Add(slNoteIndicies);
            slCalcResult.Children.Add(lblCalcResult);
            //============================================================


            //notes
            gridNotes = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                HeightRequest = 0
            };
            // The notes start hidden with zero height and appear only once CalculateSnow has a
            // result for a zone code other than "-".
            gridNotes.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridNotes.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) });

            gridNotes.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30, GridUnitType.Absolute) });
            gridNotes.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            gridNotes.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            // The fourth row holds note 3 and keeps zero height until CalculateSnow finds an
            // Australian load of at least 0.2.
            gridNotes.RowDefinitions.Add(new RowDefinition() { Height = 0});

            gridNotes.Children.Add(new Label() { Text = "Notes:", FontAttributes = FontAttributes.Bold}, 1, 0);
            gridNotes.Children.Add(new Label() { Text = "1." }, 0, 1);
            gridNotes.Children.Add(new Label() { Text = "2." }, 0, 2);
            gridNotes.Children.Add(new Label() { Text = "3." }, 0, 3);

            gridNotes.Children.Add(lblNote1, 1, 1);
            gridNotes.Children.Add(lblNote2, 1, 2);
            gridNotes.Children.Add(lblNote3, 1, 3);
             
            slNotes = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            ScrollView svGridNotes = new ScrollView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

            svGridNotes.Content = gridNotes;

            slNotes.Children.Add(svGridNotes);

            //============================================================

            Grid gridPickers = new Grid();

            gridPickers.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridPickers.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            //Rows
            gridPickers.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            StackLayout slSnowZone = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
            slSnowZone.Children.Add(new Label() { Text = "Snow zone", VerticalTextAlignment = TextAlignment.Center });
            slSnowZone.Children.Add(cmbZones);
            gridPickers.Children.Add(slSnowZone, 0, 0);

            StackLayout slAlt = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.StartAndExpand };
            slAlt.Children.Add(new Label() { Text = "Altitude (m)", VerticalTextAlignment = TextAlignment.Center });
            slAlt.Children.Add(txtAltitude);
            gridPickers.Children.Add(slAlt, 1, 0);


            slEntryData.Children.Add(gridPickers);
            slEntryData.Children.Add(lblError);
            slEntryData.Children.Add(slCalcResult);
            #endregion

            //*****************************
            //ADD TO GRID
            //*****************************
            mGrid.Children.Add(slGrid, 0, 0);

            #region save buttons
            //================
            //buttons
            //================
            btnAccept = new Button()
            {
                Text = "Accept",
                WidthRequest = 150,
                Style = (Style)Application.Current.Resources["calsavikButton"],
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.End
            };

            // Raises AcceptPressed with the last computed mSnowClass and then closes the page. The
            // button is enabled only after CalculateSnow has produced a result from valid input.
            btnAccept.Clicked += async (s, args) =>
            {
                AcceptPressed?.Invoke(this, mSnowClass);
                await Navigation.PopAsync();
            };

            StackLayout slB2 = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            slB2.Children.Add(btnAccept);
            #endregion

            mGrid.Children.Add(slNotes, 0, 1);
            mGrid.Children.Add(slB2, 0, 2);

            Content = mGrid;
        }

        /// <summary>
        /// Any change of zone runs the full ProcessSnow, so the map, the altitude field state and
        /// the result all follow the new selection.
        /// </summary>
        private void CmbZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            ProcessSnow();
        }
        /// <summary>
        /// Recalculates first, then swaps the map image and enables or disables the altitude entry
        /// according to the selected zone code.
        /// </summary>
        private void ProcessSnow()
        {
            //calculate anyway, for convenience of the user
            CalculateSnow();

            // Clearing first means slMap holds exactly one child after the Add below.
            slMap.Children.Clear();


            bool bEnableAlt = true;
            // Codes N0 to N5 pick the New Zealand maps and AC, AN, AS and AT the Australian ones.
            // N0 and the empty or "-" codes turn altitude entry off.
            switch (((calsavikCS_SnowLoad)cmbZones.SelectedItem).SnowZone)
            {
                case "N0": imgMap = Globals.GetImage("nz_n0.png");bEnableAlt = false; break;
                case "N1": imgMap = Globals.GetImage("nz_n1.png"); break;
                case "N2": imgMap = Globals.GetImage("nz_n2.png"); break;
                case "N3": imgMap = Globals.GetImage("nz_n3.png"); break;
                case "N4": imgMap = Globals.GetImage("nz_n4.png"); break;
                case "N5": imgMap = Globals.GetImage("nz_n5.png"); break;


                // The empty and "-" codes stand for no zone chosen, so the map shown depends on
                // the country in settings.
                case "":
                case "-":
                    bEnableAlt = false;
                   
                        if (mSettings.CountryEnum == calsavikEnumCountry.Australia)
                        {
                            imgMap = Globals.GetImage("au_snow_noselection.png") as Image;
                        }
                        else
                        {
                            imgMap = Globals.GetImage("nz_n0.png");
                        }

                        // When the text is not already "0", setting it fires TextChanged, which
                        // reruns CalculateSnow with altitude 0 before this method continues. The
                        // next line then sets Altitude to 0 on whichever mSnowClass that leaves.
                        txtAltitude.Text = "0";
                        mSnowClass.Altitude = 0;
                    break;

                case "AC": imgMap = Globals.GetImage("au_snow_ac.png"); break;
                case "AN": imgMap = Globals.GetImage("au_snow_an.png"); break;
                case "AS": imgMap = Globals.GetImage("au_snow_as.png"); break;
                case "AT": imgMap = Globals.GetImage("au_snow_at.png"); break;
            }

            // For a zone code not covered above, imgMap still holds the image from the previous
            // call, and that image is added back here.
            slMap.Children.Add(imgMap);

            // Sizing the container to the image's requested size and forcing a layout makes the
            // map area follow the newly chosen image.
            slMap.WidthRequest= imgMap.WidthRequest;
            slMap.HeightRequest = imgMap.HeightRequest;
            slMap.ForceLayout();

            // N0, empty and "-" leave this false; every other code enables the entry.
            txtAltitude.IsEnabled = bEnableAlt;
        }
        private void TxtAltitude_TextChanged(object sender, TextChangedEventArgs e)
        {
            CalculateSnow();
        }

        /// <summary>
        /// Resets the page to its no-result state, then validates the altitude. Only when no error
        /// is shown does it build a new mSnowClass and reveal the result and notes. With no zone
        /// selected it stops after the reset, leaving Accept disabled.
        /// </summary>
        private void CalculateSnow()
        {
            // The reset also sets the note-3 row back to zero height, so that row shows only when
            // this run meets its condition again.
            btnAccept.IsEnabled = false;
            slCalcResult.IsVisible = false;
            gridNotes.IsVisible = false;
            gridNotes.HeightRequest = 0;
            gridNotes.RowDefinitions[3].Height = 0;

            if (cmbZones.SelectedItem != null)
            {
                int iAlt = 0;


                // An empty field fails to parse but counts as no error, so the calculation goes on
                // with iAlt 0. For example, "" gives the zone's load at 0 m, while "12.5" or "abc"
                // shows the validity error.
                if (int.TryParse(txtAltitude.Text, out iAlt))
                {
                    // The accepted range is 0 to 1800 inclusive: 1800 computes a result, while
                    // 1801 or -5 shows the alpine message and keeps Accept disabled.
                    if (iAlt < 0 | iAlt > 1800)
                    {
                        lblError.Text = "Alpine regions above 1800 m are not catered for";
                        lblError.IsVisible = true;
                    }
                    else
                    {
                        lblError.IsVisible = false;
                    }
                }
                else
                {
                    if (txtAltitude.Text != "")
                    {
                        lblError.Text = "Please enter a valid value for Altitude";
                        lblError.IsVisible = true;
                    }
                    else
                    {
                        lblError.IsVisible = false;
                    }
                }


                //calc go
                if (!lblError.IsVisible)
                {
                    // A new object is built for each valid input from the country, the selected
                    // zone code and the parsed altitude. Its Ground_SnowLoad_Strength drives the
                    // displayed value and the note-3 rule.
                    mSnowClass = new calsavikCS_SnowLoad((calsavikEnumCountry)mSettings.CountryEnum, ((calsavikCS_SnowLoad)cmbZones.SelectedItem).SnowZone, iAlt);
                    btnAccept.IsEnabled = true;

                    string sIndicies = "1,2";
                    // For "-", the result line stays hidden by the reset above, although
                    // mSnowClass is still built and Accept is enabled. An empty zone code falls to
                    // the other branch and does show the result.
                    if (((calsavikCS_SnowLoad)cmbZones.SelectedItem).SnowZone == "-")
                    {
                        //hide notes
                        gridNotes.IsVisible = false;
                        gridNotes.HeightRequest = 0;
                    }
                    else
                    {
                        slCalcResult.IsVisible = true;
                        gridNotes.IsVisible = true;
                        // Setting -1 clears the zero height request, so the notes grid sizes to
                        // its content again.
                        gridNotes.HeightRequest = -1;

                        if (mSettings.CountryEnum == calsavikEnumCountry.Australia)
                        {
                            if (mSnowClass.Ground_SnowLoad_Strength >= 0.2)
                            {
                                // The first qualifying call replaces "@" in note 3 with 0.2
                                // formatted in the current culture and extends the indices to
                                // "1,2,3". After that the text has no "@", so later calls leave
                                // the note text unchanged.
                                lblNote3.Text = lblNote3.Text.Replace("@", 0.2.ToString());
                                gridNotes.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Star);
                                sIndicies += ",3";
                            }
                        }
                    }

                    lblNoteIndicies.Text = sIndicies;

                    // Formats with up to two decimals and no trailing zeros: 1.234 shows as "=
                    // 1.23 kPa", 0.5 as "= 0.5 kPa" and 2 as "= 2 kPa".
                    lblCalcResult.Text = "= " + mSnowClass.Ground_SnowLoad_Strength.ToString("0.##") + " kPa";
                }
            }
        }

        /// <summary>
        /// Seeds zone and altitude from the environment settings each time the page appears, then
        /// runs ProcessSnow so the map and result match them.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (mSettings.DefaultSnowClass != null)
            {
                // The picker looks this object up among its SnowLoads items. A resulting change of
                // selection fires CmbZones_SelectedIndexChanged, and so an extra ProcessSnow,
                // before the altitude is set.
                cmbZones.SelectedItem = mSettings.DefaultSnowClass;
            }

            // Falls back to "0" when there is no default. A change of text here triggers
            // CalculateSnow through TextChanged.
            txtAltitude.Text = mSettings.DefaultSnowClass?.Altitude.ToString() ?? "0";

            // This explicit call covers the case where neither the selection nor the altitude text
            // changed, so no event would have run the update.
            ProcessSnow();
        }
    }
}
