/*
 * A modal page that edits the GLTAA serviceability criteria and service class of a
 * DITEnvironmentSettings supplied by the caller, writing straight into that object. Two
 * BindableRadioGroups sit in a six-row grid. Choosing the second criteria option shows and enables
 * the service class group, and choosing the first hides and disables it. The constructor selects
 * radios to match the incoming settings. Accept writes the choices back, raises
 * GLTAASettingsClosed and pops the modal, while Close pops without writing anything or raising the
 * event.
 */
using solsaFen;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
namespace designIT_Mobile.Views.Settings
{
    public class GLTAASettingsPage : ContentPage
    {
        #region "Controls"
        BindableRadioGroup brgServiceClass;
        BindableRadioGroup brgCriteria;
        Label lblClass;
        Grid mGrid;
        /// <summary>
        /// This is the caller's own settings object, not a copy, so changes made on Accept are seen
        /// by the caller without any return value.
        /// </summary>
        DITEnvironmentSettings mSettings;
        #endregion
        /// <summary>
        /// Raised only from Accept, after the settings are written; Close never raises it.
        /// </summary>
        public event EventHandler GLTAASettingsClosed;
        public GLTAASettingsPage(DITEnvironmentSettings inSettings)
        {
            mSettings = inSettings;
            BackgroundColor = (Color)Application.Current.Resources["CHHInput"];
            mGrid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(70) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(150) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            // The grid has one auto-width column and rows of 70 for the title, 50 for the criteria
            // header, 150 for the criteria radios, 50 for the class label, the remaining space for
            // the class radios and 50 for the buttons.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            mGrid.Children.Add(new Label()
            {
                Text = "For GL Grades",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            }, 0, 0);
            mGrid.Children.Add(new Label()
            {
                Text = "Design criteria",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            }, 0, 1);

            List<string> strings = new List<string>()
            {
                "To AS 1720.1 and AS 1720.3",
                "To GLTAA uniform design criteria"
            };
            brgCriteria = new BindableRadioGroup(null);
            // The code below treats rads[0] as the first entry of this list and rads[1] as the
            // second, both here and in the service class group.
            brgCriteria.ItemsSource = strings;
            brgCriteria.CheckedChanged += Brg_CheckedChanged;
            mGrid.Children.Add(brgCriteria, 0, 2);
            lblClass = new Label()
            {
                Text = "GLTAA Service Class",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                IsVisible = false
            };
            mGrid.Children.Add(lblClass, 0, 3);
            // The service class group starts disabled and, a few lines down, hidden; it applies
            // only when the second criteria option is chosen.
            brgServiceClass = new BindableRadioGroup(null) { IsEnabled = false };
            strings = new List<string>()
            {
                "Service class 1 and 2",
                "Service class 3"
            };
            brgServiceClass.ItemsSource = strings;
            mGrid.Children.Add(brgServiceClass, 0, 4);
            brgServiceClass.IsVisible = false;

            StackLayout stkBottom = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Button btnClose = new Button() { Text = "Close", WidthRequest = 150, Style = (Style)Application.Current.Resources["calsavikButton"] };
            btnClose.Clicked += BtnClose_Clicked;
            stkBottom.Children.Add(btnClose);
            Button btnAccept = new Button() { Text = "Accept", WidthRequest = 150, Style = (Style)Application.Current.Resources["calsavikButton"] };
            btnAccept.Clicked += btnAccept_Clicked;
            stkBottom.Children.Add(btnAccept);

            // When the criteria is AS1720, the first service class radio is still checked, so the
            // hidden group already has a selection if the user switches criteria.
            if (mSettings.DefaultGLTAAServiceabilityCriteria == calsavikEnum_GLTAAServiceabilityCriteria.AS1720)
            {
                brgCriteria.rads[0].Checked = true;
                brgServiceClass.rads[0].Checked = true;
            }
            else
            {
                brgServiceClass.rads[0].Checked = true;
                // In this branch the label and group are made visible directly, without relying on
                // the checked-changed handler.
                lblClass.IsVisible = true;
                brgServiceClass.IsVisible = true;

                brgCriteria.rads[1].Checked = true;
                // ServiceClass12 selects the first class radio; any other stored class selects the
                // second.
                if (mSettings.DefaultGLTAAServiceClass == calsavikEnum_GLTAAServiceClass.ServiceClass12)
                {
                    brgServiceClass.rads[0].Checked = true;
                }
                else
                {
                    brgServiceClass.rads[1].Checked = true;
                }
            }
            mGrid.Children.Add(stkBottom, 0, 5);
            Content = mGrid;
        }
        async void BtnClose_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void btnAccept_Clicked(object sender, EventArgs e)
        {
            // The service class is written only when the second criteria option is chosen, so
            // picking AS1720 leaves the stored service class as it was.
            if (brgCriteria.rads[0].Checked)
            {
                mSettings.DefaultGLTAAServiceabilityCriteria = calsavikEnum_GLTAAServiceabilityCriteria.AS1720;
            }
            else
            {
                mSettings.DefaultGLTAAServiceabilityCriteria = calsavikEnum_GLTAAServiceabilityCriteria.GLTAACriteria;
                if (brgServiceClass.rads[0].Checked)
                {
                    mSettings.DefaultGLTAAServiceClass = calsavikEnum_GLTAAServiceClass.ServiceClass12;
                }
                else
                {
                    mSettings.DefaultGLTAAServiceClass = calsavikEnum_GLTAAServiceClass.ServiceClass3;
                }
            }

            // Subscribers are told after mSettings is updated and before the modal is popped.
            if (GLTAASettingsClosed != null)
            {
                GLTAASettingsClosed(this, new EventArgs());
            }
            await Navigation.PopModalAsync();
        }
        void Brg_CheckedChanged(object sender, int e)
        {
            // The choice is made from the Id of the radio that raised the change: Id 0 hides and
            // disables the service class group, and any other Id shows and enables it.
            if (((CustomRadioButton)sender).Id == 0)
            {
                brgServiceClass.IsEnabled = false;
                lblClass.IsVisible = false;
                brgServiceClass.IsVisible = false;
            }
            else
            {
                brgServiceClass.IsEnabled = true;
                lblClass.IsVisible = true;
                brgServiceClass.IsVisible = true;
            }
        }

    }
}
