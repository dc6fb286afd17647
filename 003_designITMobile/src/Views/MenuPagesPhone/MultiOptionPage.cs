/*
 * Presents a heading above one large button per option and opens a SimpleContentPage for the
 * option tapped. Each dictionary entry becomes a calsavikButton with the entry's value as its text
 * and its key in Tag. ButtonClicked copies that Tag into a new DITMenuItem's Screen, so the key is
 * what selects the screen that opens.
 */
using System;
using System.Collections.Generic;

using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Windows.Input;

namespace designIT_Mobile.Views.MenuPagesPhone
    {
    public class MultiOptionPage : BaseContentPage
        {
        Dictionary<string, string> mOptions;
        StackLayout stck;
        public MultiOptionPage(string Header, Dictionary<string,string> Options, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
            {
            ShowProject = true;
            mOptions = Options;
            stck = new StackLayout();
            Label lbl = new Label() { Text = Header };
            lbl.Style = (Style)Application.Current.Resources["Heading1Reverse"];
            lbl.HeightRequest = 80;
            lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
            lbl.HorizontalTextAlignment = TextAlignment.Center;
            lbl.VerticalTextAlignment = TextAlignment.Center;
            stck.Children.Add(lbl);
            // Buttons appear in the dictionary's enumeration order, and an empty dictionary leaves
            // only the heading.
            foreach (KeyValuePair<string,string> Item in mOptions)
                {
                calsavikButton Option = new calsavikButton()
                    { Text = Item.Value, Tag=Item.Key, HeightRequest=150, Margin=10 };
                Option.Clicked += ButtonClicked;
                stck.Children.Add(Option);
                }
            Content = stck;
            }
        private async void ButtonClicked(object Sender, EventArgs e)
            {
            // The cast holds because this handler is only attached to the calsavikButton instances
            // created in the constructor.
            calsavikButton btn = (calsavikButton)Sender;
            DITMenuItem Item = new DITMenuItem();
            Item.Screen = btn.Tag;
            await Navigation.PushAsync(new SimpleContentPage(Item, designITNavigationPage.eBackButtonStyle.Back, ""));
            }
        }
    }
