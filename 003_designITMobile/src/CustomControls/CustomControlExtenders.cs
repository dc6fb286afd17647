/*
 * Builds a radio-button group from a bindable list of captions, laid out as a grid of label rows
 * with a radio button on the right. Setting ItemsSource clears and rebuilds the whole layout:
 * separator lines, an optional caption, the grid, then a spacer. Each button's CheckedChanged goes
 * to OnCheckedChanged, which keeps one button checked and raises this control's CheckedChanged
 * with the row index. SelectedIndex moves the other way, from the bound value to the buttons. On
 * phones, labels with a resolved action also get an underline and a help icon, and tapping either
 * raises LabelClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace designIT_Mobile.CustomControls
{
    public class BindableRadioGroup : StackLayout
    {

        /// <summary>
        /// Changing this replaces every row, so it must be set after the constructor has stored the
        /// input field that the rows read. A null value leaves the control empty.
        /// </summary>
        public static BindableProperty ItemsSourceProperty =
            BindableProperty.Create(propertyName: nameof(ItemsSource),
                                    returnType: typeof(System.Collections.IEnumerable),
                                    declaringType: typeof(BindableRadioGroup),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: (bindable, oldvalue, newvalue) => OnItemsSourceChanged(bindable, (System.Collections.IEnumerable)oldvalue, (System.Collections.IEnumerable)newvalue));
        /// <summary>
        /// TwoWay by default, so a bound source can set the checked row and also receive it.
        /// Binding updates reach the buttons through OnSelectedIndexChanged, not through the
        /// property setter.
        /// </summary>
        public static BindableProperty SelectedIndexProperty =
            BindableProperty.Create(propertyName:nameof(SelectedIndex),
                                    returnType: typeof(int),
                                    declaringType: typeof(BindableRadioGroup),
                                    defaultValue: default(int),
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: (bindable, oldvalue, newvalue) => OnSelectedIndexChanged(bindable, (int)oldvalue, (int)newvalue));

        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value);}
        }

              
        /// <summary>
        /// The setter stores the value and then sets the buttons itself. -1 unchecks every button.
        /// Any other value is used as an index into rads.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty);  }
            set
            {
                SetValue(SelectedIndexProperty, value);
                if(value== -1)
                {
                    foreach (var rad in rads)
                        rad.Checked = false;
                }
                else
                  rads[value].Checked = true;
            }
        }
        public string chhId { get; set; }
        public string Name { get; set; }
        public galriTia.calsavikSCR_InputFieldRadioButton calsavikInputFld{ get; set; }
        public event EventHandler<int> CheckedChanged;
        /// <summary>
        /// Row buttons in display order. Each button's Id equals its position, which
        /// OnCheckedChanged and OnSelectedIndexChanged depend on.
        /// </summary>
        public List<CustomRadioButton> rads;
          
        //this is a stack of rows
        public BindableRadioGroup(galriTia.calsavikSCR_InputFieldRadioButton inchhInputFld) 
        {
            calsavikInputFld = inchhInputFld;
            // Each instance gets a fresh GUID string as its Name.
            Name = System.Guid.NewGuid().ToString();
            rads = new List<CustomRadioButton>();
            // Throws if the application resources have no "CHHInput" entry.
            BackgroundColor = (Color)Application.Current.Resources["CHHInput"];
            Margin = new Thickness(0, 5, 0, 5);
        }
        /// <summary>
        /// Runs on each ItemsSource change. It clears rads and Children first, so an old list
        /// leaves no stale buttons behind.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, System.Collections.IEnumerable oldvalue, System.Collections.IEnumerable newvalue)
        {

            var control = bindable as BindableRadioGroup;
            control.rads.Clear();
            control.Children.Clear();

            if (newvalue != null)
            {
                // The source is enumerated twice, once to add rows and once to fill them, so it
                // must give the same items each time.
                var g = new Grid
                {
                    RowSpacing = 15,
                    Padding = new Thickness(15, 0, 10, 0)
                };

                //Populate grid.. 
                foreach (var i in newvalue) //for each caption/value pair
                { 
                    // One Auto-height row per item. For example, three captions give rows 0 to 2.
                    g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star }); // col0: label text
                g.ColumnDefinitions.Add(new ColumnDefinition { Width = 15 }); //col1: Infobox and space
                g.ColumnDefinitions.Add(new ColumnDefinition { Width = 32 }); //col2: radio button
                int index = 0;
                foreach (var i in newvalue) //for each caption/value pair
                {
                    var rad = new CustomRadioButton();
                    // The Id is the row index. With three captions the buttons get Ids 0, 1 and 2
                    // and sit in column 2 of rows 0 to 2.
                    rad.Id = index;
                    rad.CheckedChanged += control.OnCheckedChanged;
                    control.rads.Add(rad);
                    g.Children.Add(rad, 2, index);

                    //col0: label + column info
                    var label = new calsavikLabel(control.calsavikInputFld)
                    {
                        Text = i.ToString(),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap
                    };

                    var lblColInfoView = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                    lblColInfoView.Children.Add(label, Constraint.Constant(0),Constraint.Constant(0),null,null);

                    // Only one action source applies. FocusAction is tried first, then
                    // ValueChangedAction. After that a per-row action is used only when the array
                    // has one entry per caption, and this row's index selects its entry.
                    if (control.calsavikInputFld?.FocusAction != null)
                    {
                        galriTia.calsavikSCR_DisplayAction curAct = Globals.AllScreens.GetActionObject(control.calsavikInputFld.FocusAction);
                        AddAction(lblColInfoView, label, control.calsavikInputFld, control, curAct);
                    }
                    else if (control.calsavikInputFld?.ValueChangedAction != null)
                    {
                        galriTia.calsavikSCR_DisplayAction curAct = Globals.AllScreens.GetActionObject(control.calsavikInputFld.ValueChangedAction);
                        AddAction(lblColInfoView, label, control.calsavikInputFld, control, curAct);
                    }
                    else if ((control.calsavikInputFld?.ValueChangedActionsArray != null) &&
                             (control.calsavikInputFld.ValueChangedActionsArray.Count() == control.calsavikInputFld.CaptionsAndValues.Count))
                    {
                        galriTia.calsavikSCR_DisplayAction curAct = Globals.AllScreens.GetActionObject(control.calsavikInputFld.ValueChangedActionsArray[index]);
                        AddAction(lblColInfoView, label, control.calsavikInputFld, control, curAct);
                    }
                    

                    g.Children.Add(lblColInfoView, 0, index);
                    index++;
                }

               

                // With a caption, the top separator becomes a caption label followed by a line
                // that fills the rest of the width. Otherwise it is a plain line.
                if (!string.IsNullOrEmpty(control.calsavikInputFld?.Caption))
                {
                    //caption is enclosing RelativeLayout
                    var caption = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

                    var label = new Label
                    {
                        Text = control.calsavikInputFld.Caption,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label))
                    };

                    // The label is placed 3 units from the left edge of the caption layout.
                    caption.Children.Add(label, Constraint.Constant(3), null, null, null);

                    var redLine = new BoxView
                    {
                        BackgroundColor = Color.LightGray,
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    // The line starts 3 units past the label's right edge and sits at half the
                    // label's height. Its width is the parent width minus the label width minus 3,
                    // so it ends at the right edge. For example, a 300-wide parent with a 100-wide
                    // label gives a line from x=103 that is 197 wide.
                    caption.Children.Add(redLine,
                       Constraint.RelativeToView(label, (parent, sibling) =>
                       {
                           return sibling.Width + 3;
                       }) //where to start horizontally
                       , Constraint.RelativeToView(label, (parent, sibling) =>
                       {
                           return sibling.Height / 2;
                       }),
                       Constraint.RelativeToView(label, (parent, sibling) =>
                      {
                          return parent.Width - sibling.Width - 3;
                      }),

                       null);


                    control.Children.Add(caption);
                }
                else
                {
                    //just a line 
                    var redLine = new BoxView
                    {
                        BackgroundColor = Color.LightGray,
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    control.Children.Add(redLine);
                }

                // The finished order of children is: top line or caption, the grid, a bottom line,
                // and a 5-high spacer.
                control.Children.Add(g);

                //same as capt.
                var redLine2 = new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                control.Children.Add(redLine2);

                //padding
               

               
                var redLine3 = new BoxView
                {
                   
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest=5
                };

                control.Children.Add(redLine3);
            }
        }
        /// <summary>
        /// Changes the layout only on phones when the action resolved to a non-null object. In
        /// every other case the label stays plain text.
        /// </summary>
        private static void AddAction(RelativeLayout rl, calsavikLabel lbl, galriTia.calsavikSCR_InputFieldRadioButton inp, BindableRadioGroup radButtons, galriTia.calsavikSCR_DisplayAction Act)
        {

            
            if ((Device.Idiom == TargetIdiom.Phone)
                && (Act != null))
            {
                TapGestureRecognizer tapGesture;
                tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (s, e) =>
                {
                    radButtons.OnLabelClicked(s, new ImageClickedEventArgs(inp, Act, lbl.Text));
                };
                lbl.GestureRecognizers.Add(tapGesture);
                var redLine = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.Gray
                };
                // The underline starts at the label's left edge, just below it, and is 21 units
                // wider than the label. The extra 21 is the 5-unit gap plus the 16-unit icon.
                rl.Children.Add(redLine, Constraint.RelativeToView(lbl, (parent, sibling) =>
                {
                    return sibling.X;
                }), //where to start horizontally
                    Constraint.RelativeToView(lbl, (parent, sibling) =>
                    {
                        return sibling.Height + sibling.Y;
                    }),
                    Constraint.RelativeToView(lbl, (parent, sibling) =>
                   {
                       return sibling.Width + 5 + 16; //16 pixel icon
                   }),
                    null);
                var i = new chhImage(inp)
                {
                    Source = "help.png"
                };
                // The icon starts 5 units right of the label. It is moved up by 8, half its 16
                // height, so it is centred on the label. For example, a label 20 high at Y 0 puts
                // the icon at Y 2.
                rl.Children.Add(i,
                       Constraint.RelativeToView(lbl, (parent, sibling) =>
                       {
                           return sibling.X + sibling.Width + 5;
                       }), //where to start horizontally
                       Constraint.RelativeToView(lbl, (parent, sibling) =>
                       {
                           return sibling.Y + (sibling.Height / 2 - 8);
                       }),
                       null, null);

                // The icon gets its own tap recognizer. A tap on the label or on the icon raises
                // LabelClicked with the same input field, action and label text.
                tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (s, e) =>
                {
                    radButtons.OnLabelClicked(s, new ImageClickedEventArgs(inp, Act, lbl.Text));
                };
                i.GestureRecognizers.Add(tapGesture);
            }
        }
       
        /// <summary>
        /// Raises LabelClicked with this group as sender, not the tapped view, and does nothing if
        /// nothing is subscribed.
        /// </summary>
        private void OnLabelClicked(object sender, ImageClickedEventArgs e)
        {
            
                if (LabelClicked != null)
                    LabelClicked(this, e);
        }

            public EventHandler<ImageClickedEventArgs> LabelClicked;
      
        /// <summary>
        /// Makes the group single-choice. When a button becomes checked, every other button is
        /// unchecked and CheckedChanged is raised once with the checked button's Id. Notifications
        /// carrying false return at once, so these unchecks do nothing more here.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs<bool> e)
        {
            if (!e.Value)
                return;

            var rad = sender as CustomRadioButton;

            foreach (var item in rads)
            {
                if (!rad.Id.Equals(item.Id))
                {
                    item.Checked = false;
                }
                else
                {
                    if (CheckedChanged != null)
                        CheckedChanged(sender, item.Id);
                }
             }
        }

        /// <summary>
        /// Binding updates to SelectedIndex land here. A value of -1 returns at once, and any other
        /// value checks the button whose Id matches. It does not uncheck the others directly; with
        /// the buttons wired by OnItemsSourceChanged, checking one runs OnCheckedChanged, which
        /// clears them.
        /// </summary>
        private static void OnSelectedIndexChanged(BindableObject bindable, int oldvalue, int newvalue)
        {
            if (newvalue == -1) return;

            var control = bindable as BindableRadioGroup;

            foreach (var rad in control.rads)
            {
                if (rad.Id == control.SelectedIndex)
                    rad.Checked = true;
            }
        }
    }
}
