/*
 * Custom Xamarin.Forms controls for the app's screens. Most subclasses only add properties,
 * usually the input field they were made for and a Name that their constructor fills with a new
 * GUID string. ButtonGroup builds its buttons when Items is assigned and colours them from a
 * bindable SelectedIndex. CustomRadioButton and calsavikCheckBox raise CheckedChanged with the new
 * bool state. SVGView puts an InteractiveSvg in a holder layout and passes taps on to its own
 * Tapped event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using galriTia;

namespace designIT_Mobile.CustomControls
{
    // The app's controls. Those made for a screen's input field keep the field (calsavikInputFld) and a
    // unique Name, by which the data-entry view finds them again.

    public class calsavikEntry : Entry
    {
        /// <summary>
        /// The parameterless form chains with a null field, so the control still gets a GUID Name
        /// but has no input field.
        /// </summary>
        public calsavikEntry() : this(null)
        {
        }

        public calsavikEntry(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            // Each construction makes a new GUID string, so two controls share a Name only if one
            // is assigned through the setter.
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
        public int CornerRadius { get; set; }
        public int BorderWidth { get; set; }
        /// <summary>
        /// There is no initializer, so this stays null until a caller assigns a list.
        /// </summary>
        public List<designIT_Mobile.Models.InpFldXrefItem> UIItems { get; set; }
    }

    public class calsavikPicker : Picker
    {
        public calsavikPicker() : this(null)
        {
        }

        public calsavikPicker(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
        public int CornerRadius { get; set; }
        public int BorderWidth { get; set; }
    }

    public class calsavikLabel : Label
    {
        public calsavikLabel() : this(null)
        {
        }

        public calsavikLabel(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public string Tag { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    public class calsavikButton : Button
    {
        public string Tag { get; set; }
    }

    /// <summary>
    /// The button of a label-and-command field.
    /// </summary>
    public class chhLabelButton : Button
    {
        public chhLabelButton(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    public class chhSwitch : Switch
    {
        /// <summary>
        /// A property initializer is used here, so calsavikCheckBox and any other subclass get a
        /// Name without setting it in their constructors.
        /// </summary>
        public string Name { get; set; } = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// A switch with a text for each state; CheckedChanged gives the new state.
    /// </summary>
    public class calsavikCheckBox : chhSwitch
    {
        /// <summary>
        /// Raised from the base switch's Toggled handler, passing the new toggle value, so it
        /// follows each change of IsToggled, including one made through Checked.
        /// </summary>
        public event EventHandler<EventArgs<bool>> CheckedChanged;

        public calsavikCheckBox() : this(null)
        {
        }

        public calsavikCheckBox(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Toggled += (sender, e) => CheckedChanged.Invoke(this, e.Value);
        }

        public calsavikSCR_InputField calsavikInputFld { get; set; }
        public string CheckedText { get; set; }
        public string UncheckedText { get; set; }

        /// <summary>
        /// An alias for IsToggled. CheckedText and UncheckedText are only stored here and do not
        /// change the switch.
        /// </summary>
        public bool Checked
        {
            get { return IsToggled; }
            set { IsToggled = value; }
        }
    }

    public class chhRelativeLayout : RelativeLayout
    {
        public chhRelativeLayout(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    public class chhStackLayout : StackLayout
    {
        public chhStackLayout(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    /// <summary>
    /// The help image of an input field.
    /// </summary>
    public class chhImage : Image
    {
        public chhImage(calsavikSCR_InputField inp)
        {
            calsavikInputFld = inp;
            Name = Guid.NewGuid().ToString();
        }

        public string Name { get; set; }
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    public class chhListView : ListView
    {
        public calsavikSCR_InputField calsavikInputFld { get; set; }
    }

    /// <summary>
    /// One radio button of a group: a round button that is checked or not.
    /// </summary>
    public class CustomRadioButton : Button
    {
        public event EventHandler<EventArgs<bool>> CheckedChanged;
        private bool mChecked;

        public CustomRadioButton()
        {
            Text = "( )";
            // A click only sets Checked to true, so clicking a button that is already checked
            // changes nothing. Only code that sets Checked to false can clear it.
            Clicked += (sender, e) => Checked = true;
        }

        /// <summary>
        /// The new keyword hides the inherited Id, so code that holds this control as a Button or
        /// Element reads the base Id, not this number.
        /// </summary>
        public new int Id { get; set; }

        public bool Checked
        {
            get { return mChecked; }
            set
            {
                // The early return keeps an unchanged value from redrawing the text or raising
                // CheckedChanged again, for example when a checked button is clicked.
                if (mChecked == value)
                    return;
                mChecked = value;
                Text = value ? "(o)" : "( )";
                CheckedChanged.Invoke(this, value);
            }
        }
    }

    /// <summary>
    /// A row (or rows) of buttons of which one is selected, like tabs. Setting Items makes the buttons.
    /// </summary>
    public class ButtonGroup : StackLayout
    {
        /// <summary>
        /// The default of 0 marks the first button as selected. Xamarin.Forms calls propertyChanged
        /// only when the value actually differs, so the colours are redrawn on each real change.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ButtonGroup), 0,
            propertyChanged: (bindable, oldvalue, newvalue) => ((ButtonGroup)bindable).ShowSelection());

        private List<string> mItems = new List<string>();

        public ButtonGroup()
        {
            Spacing = 0;
        }

        public List<Button> Buttons { get; } = new List<Button>();
        /// <summary>
        /// RowsColumns is the number of rows, and ButtonHeight and ButtonFontSize set the button
        /// size. The Items setter reads these three only when it runs, so set them before Items.
        /// The two colours are read at each ShowSelection.
        /// </summary>
        public int RowsColumns { get; set; } = 1;
        public double ButtonHeight { get; set; } = 40;
        public NamedSize ButtonFontSize { get; set; } = NamedSize.Default;
        public Color SelectedColor { get; set; } = Color.White;
        public Color UnselectedColor { get; set; } = Color.LightGray;

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public List<string> Items
        {
            get { return mItems; }
            set
            {
                mItems = value;
                Buttons.Clear();
                Children.Clear();
                // Buttons per row, rounded up. For example, 5 items with RowsColumns 2 give ceil(5
                // / 2) = 3, so the rows hold 3 and 2 buttons. Math.Max keeps a zero or negative
                // RowsColumns from dividing by zero. With no items, perRow is 0 but the loop never
                // runs.
                int perRow = (int)Math.Ceiling(mItems.Count / (double)Math.Max(1, RowsColumns));
                StackLayout row = null;
                for (int i = 0; i < mItems.Count; i++)
                {
                    // A new horizontal row starts every perRow items. Because i = 0 always starts
                    // one, row is never null when a button is added.
                    if (i % perRow == 0)
                    {
                        row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                        Children.Add(row);
                    }
                    // The loop variable is copied, so each click handler keeps its own index.
                    // Capturing i directly would give every handler the final value, mItems.Count.
                    int index = i;
                    Button btn = new Button { Text = mItems[i], HeightRequest = ButtonHeight, FontSize = Device.GetNamedSize(ButtonFontSize, typeof(Button)), HorizontalOptions = LayoutOptions.FillAndExpand };
                    btn.Clicked += (sender, e) => SelectedIndex = index;
                    Buttons.Add(btn);
                    row.Children.Add(btn);
                }
                // The buttons are recoloured here because SelectedIndex may keep the same value
                // and then its propertyChanged would not fire. SelectedIndex is not clamped: a
                // value outside the buttons leaves every button in UnselectedColor.
                ShowSelection();
            }
        }

        private void ShowSelection()
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].BackgroundColor = i == SelectedIndex ? SelectedColor : UnselectedColor;
            }
        }
    }

    /// <summary>
    /// Shows an SVG drawing from a file (FileName) or an embedded resource (ResourceId), fitted to the view.
    /// </summary>
    public class InteractiveSvg : ContentView
    {
        private readonly Image mImage = new Image();
        private string mFileName;
        private string mResourceId;

        /// <summary>
        /// AllowZoom is only stored. Nothing in this class reads it.
        /// </summary>
        public InteractiveSvg(bool AllowZoom)
        {
            this.AllowZoom = AllowZoom;
            Content = mImage;
        }

        public bool AllowZoom { get; private set; }

        public string FileName
        {
            get { return mFileName; }
            set
            {
                mFileName = value;
                // A path that does not exist clears the image instead of keeping the previous one.
                mImage.Source = File.Exists(value) ? ImageSource.FromFile(value) : null;
            }
        }

        public string ResourceId
        {
            get { return mResourceId; }
            set
            {
                mResourceId = value;
                // The resource is looked up in the assembly that holds this control, not in the
                // caller's assembly.
                mImage.Source = ImageSource.FromResource(value, typeof(InteractiveSvg).Assembly);
            }
        }

        /// <summary>
        /// Scales the drawing so that all of it fits the view.
        /// </summary>
        public void DoZoomToFit()
        {
            // Width and Height are -1 until the view has been laid out, so call this after the
            // view has a size.
            mImage.Aspect = Aspect.AspectFit;
            mImage.WidthRequest = Width;
            mImage.HeightRequest = Height;
        }
    }

    /// <summary>
    /// A help image of an input field's action; tapping it raises Tapped with the action's id in InputFieldAction.
    /// </summary>
    public class SVGView : ContentView
    {
        public event EventHandler Tapped;

        public string InputFieldAction { get; set; }

        /// <summary>
        /// FilePath is used as ResourceId, so it must name an embedded resource in this control's
        /// assembly. Each call replaces Content with a new InteractiveSvg. The Contains check means
        /// repeated calls add this view to Holder only once.
        /// </summary>
        public void SetItem(string FilePath, Page ParentPage, StackLayout Holder, Size ViewSize)
        {
            InteractiveSvg svg = new InteractiveSvg(false) { WidthRequest = ViewSize.Width, HeightRequest = ViewSize.Height };
            svg.ResourceId = FilePath;
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The sender is the SVGView, not the image, so a handler can read InputFieldAction
            // from it to find the tapped action.
            tap.Tapped += (sender, e) => Tapped?.Invoke(this, e);
            svg.GestureRecognizers.Add(tap);
            Content = svg;
            if (!Holder.Children.Contains(this))
                Holder.Children.Add(this);
        }
    }

    /// <summary>
    /// A web view that shows the document at Uri, a web address or a file.
    /// </summary>
    public class CustomWebView : WebView
    {
        /// <summary>
        /// Each new Uri value replaces Source with a UrlWebViewSource. Setting the same string
        /// again does not reload, because propertyChanged does not fire when the value is
        /// unchanged.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), default(string),
            propertyChanged: (bindable, oldvalue, newvalue) => ((CustomWebView)bindable).Source = new UrlWebViewSource { Url = (string)newvalue });

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }

    /// <summary>
    /// A label that looks like a link; the platform draws it underlined.
    /// </summary>
    public class UnderlineLabel : Label
    {
    }

    public class ExtendedViewCell : ViewCell
    {
        public Color SelectedBackgroundColor { get; set; }
    }
}
