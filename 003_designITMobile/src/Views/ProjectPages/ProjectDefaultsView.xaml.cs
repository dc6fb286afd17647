/*
 * Lets the user edit the default environment settings of a project in place: region, wind class,
 * snow load and GLTAA criteria. The constructor binds a ProjectDefaultsViewModel and sets up the
 * pickers. For Australia it preselects the stored region and shows its map. For other countries it
 * collapses the region and map rows. The owner must call LoadCombos after construction: it selects
 * the stored values and sets mAfterLoad, and the picker handlers ignore changes until then. Every
 * accepted edit goes through ChangeEnvironment, which resets the settings' analysis and raises
 * SettingsChanged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using designIT_Mobile.Helpers;
using solsaFen.Members;
using solsaFen;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.Settings;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class ProjectDefaultsView : ContentView
    {
        /// <summary>
        /// Raised by ChangeEnvironment after each accepted edit, with this view as sender and empty
        /// event args.
        /// </summary>
        public EventHandler SettingsChanged;
        private ProjectDefaultsViewModel viewmodel;
        /// <summary>
        /// This is the same object that was passed to the constructor, and all edits are written
        /// straight into it, so the caller sees each change as it happens.
        /// </summary>
        public DITEnvironmentSettings NewSettings { get { return mNewSettings; } }
        private DITEnvironmentSettings mNewSettings;
        /// <summary>
        /// Stays false until LoadCombos ends, so selections assigned in code during setup are not
        /// written back into the settings by the picker handlers.
        /// </summary>
        private bool mAfterLoad;

        public ProjectDefaultsView(DITEnvironmentSettings inSettings)
        {
            mNewSettings = inSettings;
            InitializeComponent();
            viewmodel = new ProjectDefaultsViewModel(mNewSettings);
            this.BindingContext = viewmodel;
            lblGlulamText.Text = calsavikCS_Job.GLTAA_ToString(mNewSettings.DefaultGLTAAServiceabilityCriteria,
                                                          mNewSettings.DefaultGLTAAServiceClass);
            // Regions exist only for Australia. The stored region is found in the view model's
            // list by Id, not by reference, so the picker selects the list's own item.
            if (mNewSettings.CountryEnum == calsavikEnumCountry.Australia)
            {
                cmbRegions.SetBinding(Picker.ItemsSourceProperty, "Regions");
                cmbRegions.ItemDisplayBinding = new Binding("Description");
                if (mNewSettings.DefaultRegion != null)
                {
                    foreach (calsavikCS_Region aRegion in viewmodel.Regions)
                    {
                        if (aRegion.Id == mNewSettings.DefaultRegion.Id)
                        {
                            cmbRegions.SelectedItem = aRegion;
                            LoadAUSImage();
                            break;
                        }
                    }
                }

                // Even for Australia, phones hide rows 3 and 4 of the defaults grid.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    gridDefaults.RowDefinitions[3].Height = 0;
                    gridDefaults.RowDefinitions[4].Height = 0;
                }
            }
            else
            {
                // For other countries the region grid, rows 3 and 4 and the map all get zero size,
                // so they take no space in the layout.
                gridRegion.IsVisible = false;
                gridRegion.HeightRequest = 0;
                gridDefaults.RowDefinitions[3].Height = 0;
                gridDefaults.RowDefinitions[4].Height = 0;
                slMap.HeightRequest = 0;
            }

            // Wind classes are listed by Id. The selected item is set later by LoadCombos.
            cmbWind.SetBinding(Picker.ItemsSourceProperty, "WindClasses");
            cmbWind.ItemDisplayBinding = new Binding("Id");

            // Creates a placeholder snow load ("-", 0) when none exists, so the snow label code in
            // ToggleSnow and Ss_AcceptPressed always has an object to call ToStringPretty on.
            if (mNewSettings.DefaultSnowClass == null)
            {
                mNewSettings.DefaultSnowClass = new calsavikCS_SnowLoad(mNewSettings.CountryEnum, "-", 0);
            }

            // The snow page gets the same settings object. The value it accepts comes back through
            // Ss_AcceptPressed.
            btnSnow.Clicked += async (s, args) =>
            {
                SnowSettingsPage aPage = new SnowSettingsPage(mNewSettings);
                aPage.AcceptPressed += Ss_AcceptPressed;
                await Application.Current.MainPage.Navigation.PushAsync(aPage);
            };
        }

        private void Ss_AcceptPressed(object sender, EventArgs<calsavikCS_SnowLoad> e)
        {
            // Stores the accepted load, shows it, then notifies, in that order, so listeners read
            // the new value.
            mNewSettings.DefaultSnowClass = e.Value;
            lblSnowText.Text = mNewSettings.DefaultSnowClass.ToStringPretty();
            ChangeEnvironment();
        }

        /// <summary>
        /// Turns all inputs on or off together. Disabling also collapses rows 1 and 3 and places
        /// lblSnow at column 0, row 2 of the grid. Enabling again does not restore these rows.
        /// </summary>
        public void SetEnabled(bool Toggle)
        {
            lblWind.IsEnabled = Toggle;
            lblSnow.IsEnabled = Toggle;
            lblSnowText.IsEnabled = Toggle;
            lblGlulam.IsEnabled = Toggle;
            lblGlulamText.IsEnabled = Toggle;
            lblRegion.IsEnabled = Toggle;
            cmbRegions.IsEnabled = Toggle;
            btnGlulam.IsEnabled = Toggle;
            btnSnow.IsEnabled = Toggle;
            cmbWind.IsEnabled = Toggle;

            if (!Toggle)
            {
                gridDefaults.RowDefinitions[3].Height = 0;
                gridDefaults.RowDefinitions[1].Height = 0;
                gridDefaults.Children.Add(lblSnow, 0, 2);
            }
        }

        /// <summary>
        /// Selects the stored region and wind class in their pickers by matching Id. If no item
        /// matches, the current selection is kept. The region handler calls this again after it
        /// repopulates the lists.
        /// </summary>
        public void LoadCombos()
        {
            if (mNewSettings.DefaultRegion != null)
            {
                foreach (calsavikCS_Region aRegion in viewmodel.Regions)
                {
                    if (aRegion.Id == mNewSettings.DefaultRegion.Id)
                    {
                        cmbRegions.SelectedItem = aRegion;
                        break;
                    }
                }
            }
            if (mNewSettings.DefaultWindClass != null)
            {
                foreach (calsavikCS_WindClass aWindClass in viewmodel.WindClasses)
                {
                    if (aWindClass.Id == mNewSettings.DefaultWindClass.Id)
                    {
                        cmbWind.SelectedItem = aWindClass;
                        break;
                    }
                }
            }

            ToggleSnow();
            mAfterLoad = true;
        }

        private void cmbRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // A negative index means nothing is selected, and the event is ignored.
            if (mAfterLoad == true && cmbRegions.SelectedIndex >= 0)
            {

                // A region change cascades. The snow class becomes the first snow zone of the new
                // region, or the placeholder when the region has none. The wind class is kept only
                // if the new region's list still has its Id.
                mNewSettings.DefaultRegion = (calsavikCS_Region)cmbRegions.SelectedItem;
                // change environment's snowzone
                calsavikColl_SnowZones aList = designITLists.VARIOUSLISTS.GetSnowZoneList(calsavikEnumCountry.Australia, mNewSettings.DefaultRegion);
                if (aList.Count > 0)
                {
                    mNewSettings.DefaultSnowClass = aList[0];
                }
                else
                {
                    mNewSettings.DefaultSnowClass = new calsavikCS_SnowLoad(mNewSettings.CountryEnum, "-", 0);
                }

                // change environment's windclass if not contained in new list
                calsavikColl_WindClasses aWindClasses = designITLists.VARIOUSLISTS.GetWindClassList(calsavikEnumCountry.Australia, mNewSettings.DefaultRegion);
                bool exists = false;
                foreach (calsavikCS_WindClass aWind in aWindClasses)
                {
                    if (aWind.Id == mNewSettings.DefaultWindClass.Id)
                    {
                        exists = true;
                    }
                }

                if (exists == false)
                {
                    // defualt windclass no longer contained in windclasses
                    mNewSettings.DefaultWindClass = aWindClasses[0];
                }

                // The view model is refreshed first, then the wind picker is rebound to the new
                // list. LoadCombos then reselects the stored default in that list before the map
                // is redrawn and listeners are notified.
                viewmodel.RePopulate();
                cmbWind.ItemsSource = viewmodel.WindClasses;
                LoadCombos();
                LoadAUSImage();
                ChangeEnvironment();
            }
        }

        /// <summary>
        /// Refreshes the snow label and decides whether the snow button is usable. Outside
        /// Australia it is always enabled. In Australia it is enabled only when the region Id is
        /// VIC, NSW, ACT or TAS, and any other Id disables it.
        /// </summary>
        private void ToggleSnow()
        {
            btnSnow.IsEnabled = true;
            lblSnowText.Text = mNewSettings.DefaultSnowClass.ToStringPretty();
            if (mNewSettings.CountryEnum == calsavikEnumCountry.Australia)
            {
                switch (mNewSettings.DefaultRegion.Id)
                {
                    case "VIC":
                    case "NSW":
                    case "ACT":
                    case "TAS":
                        break;
                    default:
                        btnSnow.IsEnabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the map with the region's image, or the no-selection image when no region is
        /// set. It then sizes the container to the image's requested size and forces a relayout.
        /// </summary>
        private void LoadAUSImage()
        {
            slMap.Children.Clear();
            Image aImage;
            if (mNewSettings.DefaultRegion == null)
            {
                aImage = Globals.GetImage("au_noselection.png");
            }
            else
            {
                aImage = Globals.GetImage(mNewSettings.DefaultRegion.ImageName());
            }
            slMap.Children.Add(aImage);
            slMap.HeightRequest = aImage.HeightRequest;
            slMap.WidthRequest = aImage.WidthRequest;
            slMap.ForceLayout();
        }

        private void cmbWind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mAfterLoad == true && cmbWind.SelectedIndex >= 0)
            {
                mNewSettings.DefaultWindClass = (calsavikCS_WindClass)cmbWind.SelectedItem;
                ChangeEnvironment();
            }
        }

        /// <summary>
        /// The GLTAA page is modal and writes into the same settings object. Its close handler
        /// therefore only rereads the two values to refresh the label and then notifies listeners.
        /// </summary>
        private async void btnGlulam_Clicked(object sender, EventArgs e)
        {
            GLTAASettingsPage aPage = new GLTAASettingsPage(mNewSettings);
            aPage.GLTAASettingsClosed += Ss_GLTAASettingsClosed;
            await Navigation.PushModalAsync(aPage);
        }

        private void Ss_GLTAASettingsClosed(object sender, EventArgs e)
        {
            lblGlulamText.Text = calsavikCS_Job.GLTAA_ToString(mNewSettings.DefaultGLTAAServiceabilityCriteria, mNewSettings.DefaultGLTAAServiceClass);
            ChangeEnvironment();
        }

        /// <summary>
        /// The analysis is reset before the event is raised, so handlers see settings whose earlier
        /// analysis has already been cleared.
        /// </summary>
        private void ChangeEnvironment()
        {
            mNewSettings.ResetAnalysis();
            if (SettingsChanged != null)
            {
                SettingsChanged(this, new EventArgs());
            }
        }
    }
}
