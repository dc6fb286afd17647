// Stand-in for Xamarin.Forms' controls: Label (with FormattedString and Span), Button, Entry, Picker,
// Switch, Image and ImageSource, BoxView, ProgressBar, WebView and its sources, and their event args.
// They keep their values and raise their events when the phone acts on them; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; private set; }
        public string NewTextValue { get; private set; }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    [ContentProperty("Text")]
    public class Span : BindableObject
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Color BackgroundColor { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public string FontFamily { get; set; }
    }

    [ContentProperty("Spans")]
    public class FormattedString
    {
        public IList<Span> Spans { get; } = new ObservableCollection<Span>();

        public override string ToString()
        {
            string s = "";
            foreach (Span span in Spans)
                s += span.Text;
            return s;
        }
    }

    /// <summary>Estimates a text's height: about 0.55 of the font size per character, 1.3 lines.</summary>
    internal static class TextMetrics
    {
        internal static double Height(string text, double fontSize, double width, bool wrap)
        {
            double size = fontSize > 0 ? fontSize : 14;
            int chars = string.IsNullOrEmpty(text) ? 0 : text.Length;
            int lines = 1;
            if (wrap && width > 0 && !double.IsInfinity(width))
                lines = Math.Max(1, (int)Math.Ceiling(chars * size * 0.55 / width));
            if (text != null)
                lines += text.Split('\n').Length - 1;
            return Math.Ceiling(lines * size * 1.3);
        }
    }

    [ContentProperty("Text")]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null);
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public FormattedString FormattedText { get { return (FormattedString)GetValue(FormattedTextProperty); } set { SetValue(FormattedTextProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public FontAttributes FontAttributes { get { return (FontAttributes)GetValue(FontAttributesProperty); } set { SetValue(FontAttributesProperty, value); } }
        public TextAlignment HorizontalTextAlignment { get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); } set { SetValue(HorizontalTextAlignmentProperty, value); } }
        public TextAlignment VerticalTextAlignment { get { return (TextAlignment)GetValue(VerticalTextAlignmentProperty); } set { SetValue(VerticalTextAlignmentProperty, value); } }
        public LineBreakMode LineBreakMode { get { return (LineBreakMode)GetValue(LineBreakModeProperty); } set { SetValue(LineBreakModeProperty, value); } }
        /// <summary>
        /// FontFamily is bindable in Xamarin.Forms but a plain property here, as are several other
        /// auto-properties of these controls, so changing them raises no PropertyChanged and
        /// bindings cannot target them.
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>The text shown: the formatted text's spans when set, else Text.</summary>
        public string DisplayText
        {
            get { return FormattedText != null ? FormattedText.ToString() : Text; }
        }

        protected override double NaturalHeight(double width)
        {
            return TextMetrics.Height(DisplayText, FontSize, width, LineBreakMode == LineBreakMode.WordWrap || LineBreakMode == LineBreakMode.CharacterWrap);
        }
    }

    /// <summary>Runs an action, optionally with a parameter, when it can execute.</summary>
    public class Command : ICommand
    {
        private readonly Action<object> mExecute;
        private readonly Func<object, bool> mCanExecute;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A null action is accepted here and fails only when the command runs, whereas
        /// Xamarin.Forms' Command throws ArgumentNullException in the constructor.
        /// </summary>
        public Command(Action execute) : this(o => execute())
        {
        }

        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
        {
        }

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            mExecute = execute;
            mCanExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return mCanExecute == null || mCanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            mExecute(parameter);
        }

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// A parameter that is not a T reaches the action as default(T) in this stub, whereas
        /// Xamarin.Forms' Command&lt;T&gt; does not substitute a default value for it.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute(o is T ? (T)o : default(T)))
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(o is T ? (T)o : default(T)), o => canExecute(o is T ? (T)o : default(T)))
        {
        }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), 14d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Button), FontAttributes.None);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null);
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(FileImageSource), typeof(Button), null);

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public FontAttributes FontAttributes { get { return (FontAttributes)GetValue(FontAttributesProperty); } set { SetValue(FontAttributesProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public FileImageSource Image { get { return (FileImageSource)GetValue(ImageProperty); } set { SetValue(ImageProperty, value); } }
        public Color BorderColor { get; set; }
        public int BorderRadius { get; set; }
        public int CornerRadius { get { return BorderRadius; } set { BorderRadius = value; } }
        public double BorderWidth { get; set; }
        public string FontFamily { get; set; }

        /// <summary>A tap on the button: Pressed, Released, the command, then Clicked.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
                return;
            // Pressed and Released are raised by this one call here. Xamarin.Forms raises them
            // from SendPressed and SendReleased, and its SendClicked only runs the command and
            // raises Clicked.
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            // This Button never subscribes to the command's CanExecuteChanged and leaves IsEnabled
            // alone, testing CanExecute only at tap time, whereas Xamarin.Forms ties IsEnabled to
            // CanExecute.
            ICommand c = Command;
            if (c != null && c.CanExecute(CommandParameter))
                c.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        protected override double NaturalHeight(double width)
        {
            return Math.Max(40, TextMetrics.Height(Text, FontSize, width, false) + 16);
        }
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Keyboard Keyboard { get { return (Keyboard)GetValue(KeyboardProperty); } set { SetValue(KeyboardProperty, value); } }
        public Color TextColor { get; set; }
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
        }

        protected override double NaturalHeight(double width)
        {
            return 40;
        }
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(Entry), null);

        public event EventHandler Completed;

        public string Placeholder { get { return (string)GetValue(PlaceholderProperty); } set { SetValue(PlaceholderProperty, value); } }
        public Color PlaceholderColor { get; set; }
        public bool IsPassword { get; set; }
        public ReturnType ReturnType { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }

        /// <summary>The return key: raises Completed.</summary>
        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Picker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);

        private readonly ObservableCollection<string> mItems = new ObservableCollection<string>();
        private BindingBase mItemDisplayBinding;

        public event EventHandler SelectedIndexChanged;

        public Picker()
        {
            mItems.CollectionChanged += (s, e) => OnItemsChanged();
        }

        /// <summary>
        /// Items stays writable while ItemsSource is set in this stub; Xamarin.Forms locks it then
        /// and throws InvalidOperationException on any change.
        /// </summary>
        public IList<string> Items { get { return mItems; } }
        public IList ItemsSource { get { return (IList)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public int SelectedIndex { get { return (int)GetValue(SelectedIndexProperty); } set { SetValue(SelectedIndexProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public Color TextColor { get; set; }
        public Color TitleColor { get; set; }
        public double FontSize { get; set; } = 14;

        public BindingBase ItemDisplayBinding
        {
            get { return mItemDisplayBinding; }
            set
            {
                mItemDisplayBinding = value;
                ResetItems();
            }
        }

        private void OnItemsSourceChanged(IList oldValue, IList newValue)
        {
            INotifyCollectionChanged o = oldValue as INotifyCollectionChanged;
            if (o != null)
                o.CollectionChanged -= OnSourceCollectionChanged;
            INotifyCollectionChanged n = newValue as INotifyCollectionChanged;
            if (n != null)
                n.CollectionChanged += OnSourceCollectionChanged;
            ResetItems();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items added or removed move in place; any other change rebuilds them all, which loses the choice.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                int at = e.NewStartingIndex < 0 ? mItems.Count : e.NewStartingIndex;
                foreach (object item in e.NewItems)
                    mItems.Insert(at++, Shown(item));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                    mItems.RemoveAt(e.OldStartingIndex);
            }
            else
                ResetItems();
        }

        private string Shown(object item)
        {
            object shown = mItemDisplayBinding != null ? mItemDisplayBinding.Evaluate(item) : item;
            return shown?.ToString() ?? "";
        }

        private void ResetItems()
        {
            mItems.Clear();
            IList source = ItemsSource;
            if (source == null)
                return;
            foreach (object item in source)
                mItems.Add(Shown(item));
        }

        // Whenever the items change, the selected index is kept within them (emptying them takes it to -1)
        // and the selected item is the one at that index; the app selects again itself.
        private void OnItemsChanged()
        {
            int index = Math.Max(-1, Math.Min(SelectedIndex, mItems.Count - 1));
            if (index != SelectedIndex)
            {
                SelectedIndex = index;
                return;
            }
            IList source = ItemsSource;
            mRaising = true;
            try
            {
                SelectedItem = index < 0 ? null : source != null ? source[index] : mItems[index];
            }
            finally
            {
                mRaising = false;
            }
        }

        private bool mRaising;

        private void OnSelectedIndexChanged()
        {
            if (mRaising)
                return;
            mRaising = true;
            try
            {
                int i = SelectedIndex;
                IList source = ItemsSource;
                object item = null;
                if (i >= 0)
                    item = source != null ? (i < source.Count ? source[i] : null) : (i < mItems.Count ? mItems[i] : null);
                SelectedItem = item;
            }
            finally
            {
                mRaising = false;
            }
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectedItemChanged(object item)
        {
            if (mRaising)
                return;
            IList source = ItemsSource;
            int index = source != null ? source.IndexOf(item) : mItems.IndexOf(item as string);
            SelectedIndex = index;
        }

        protected override double NaturalHeight(double width)
        {
            return 40;
        }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));

        public event EventHandler<ToggledEventArgs> Toggled;

        public bool IsToggled { get { return (bool)GetValue(IsToggledProperty); } set { SetValue(IsToggledProperty, value); } }

        protected override double NaturalHeight(double width)
        {
            return 32;
        }
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
        }

        public static ImageSource FromResource(string resource, Assembly sourceAssembly = null)
        {
            sourceAssembly = sourceAssembly ?? Assembly.GetCallingAssembly();
            return new StreamImageSource { Stream = () => sourceAssembly.GetManifestResourceStream(resource), Description = "resource " + resource };
        }

        public static ImageSource FromResource(string resource, Type resolvingType)
        {
            return FromResource(resource, resolvingType.Assembly);
        }

        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new StreamImageSource { Stream = stream, Description = "stream" };
        }

        public static ImageSource FromUri(Uri uri)
        {
            return new UriImageSource { Uri = uri };
        }

        public static implicit operator ImageSource(string source)
        {
            Uri uri;
            if (Uri.TryCreate(source, UriKind.Absolute, out uri) && uri.Scheme != "file")
                return FromUri(uri);
            return FromFile(source);
        }
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file)
        {
            return (FileImageSource)FromFile(file);
        }

        public static implicit operator string(FileImageSource file)
        {
            return file?.File;
        }

        public override string ToString()
        {
            return File;
        }
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
        internal string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }

        public override string ToString()
        {
            return Uri?.ToString();
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);

        public ImageSource Source { get { return (ImageSource)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
        public Aspect Aspect { get; set; }
        public bool IsOpaque { get; set; }

        protected override double NaturalHeight(double width)
        {
            return 100;
        }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
        public double CornerRadius { get; set; }

        protected override double NaturalHeight(double width)
        {
            return 40;
        }
    }

    public class ProgressBar : View
    {
        /// <summary>
        /// Progress is stored as given here, whereas Xamarin.Forms coerces it into the range 0 to
        /// 1.
        /// </summary>
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBar), 0d);

        public double Progress { get { return (double)GetValue(ProgressProperty); } set { SetValue(ProgressProperty, value); } }
        public Color ProgressColor { get; set; }

        protected override double NaturalHeight(double width)
        {
            return 10;
        }
    }

    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url)
        {
            return new UrlWebViewSource { Url = url };
        }
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }

        public override string ToString()
        {
            return Url;
        }
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public string Html { get; set; }
        public string BaseUrl { get; set; }

        public override string ToString()
        {
            return "html (" + (Html?.Length ?? 0) + " characters)";
        }
    }

    public enum WebNavigationEvent
    {
        Back = 1,
        Forward,
        NewPage,
        Refresh
    }

    public enum WebNavigationResult
    {
        Success = 1,
        Cancel,
        Timeout,
        Failure
    }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
        {
            NavigationEvent = navigationEvent;
            Source = source;
            Url = url;
        }

        public WebNavigationEvent NavigationEvent { get; private set; }
        public WebViewSource Source { get; private set; }
        public string Url { get; private set; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url)
        {
        }

        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url)
        {
            Result = result;
        }

        public WebNavigationResult Result { get; private set; }
    }

    /// <summary>
    /// Holds its source; loading one raises Navigating, loads it as a phone's web view does (an http(s) address
    /// fetched, a file read, HTML as given) and raises Navigated with Success or Failure, on the UI loop.
    /// </summary>
    public partial class WebView : View
    {
        private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(WebView), null,
            propertyChanged: (b, o, n) => ((WebView)b).Load((WebViewSource)n));

        private readonly List<WebViewSource> mHistory = new List<WebViewSource>();
        private PlatformConfigurationRegistry<WebView> mPlatformConfig;

        public IPlatformElementConfiguration<T, WebView> On<T>() where T : IConfigPlatform
        {
            if (mPlatformConfig == null)
                mPlatformConfig = new PlatformConfigurationRegistry<WebView>(this);
            return mPlatformConfig.On<T>();
        }

        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        public WebViewSource Source { get { return (WebViewSource)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
        /// <summary>
        /// CanGoBack is computed from this stub's own history list, whereas in Xamarin.Forms it is
        /// a read-only bindable property that the platform web view sets.
        /// </summary>
        public bool CanGoBack { get { return mHistory.Count > 1; } }
        /// <summary>What the last load brought: its bytes and type, or why it failed.</summary>
        public byte[] LoadedContent { get; private set; }
        public string LoadedType { get; private set; }
        public string LoadFailure { get; private set; }

        private void Load(WebViewSource source)
        {
            if (source == null)
                return;
            string url = (source as UrlWebViewSource)?.Url ?? (source as HtmlWebViewSource)?.BaseUrl ?? "about:blank";
            // Navigating and Navigated are raised here by the stub loading the source itself,
            // whereas in Xamarin.Forms the platform web view raises them.
            Device.BeginInvokeOnMainThread(() =>
            {
                WebNavigatingEventArgs e = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                Navigating?.Invoke(this, e);
                if (e.Cancel)
                {
                    Navigated?.Invoke(this, new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Cancel));
                    return;
                }
                mHistory.Add(source);
                WebNavigationResult result = Fetch(source, url);
                Navigated?.Invoke(this, new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
            });
        }

        private WebNavigationResult Fetch(WebViewSource source, string url)
        {
            LoadedContent = null;
            LoadedType = null;
            LoadFailure = null;
            try
            {
                Uri uri;
                if (source is HtmlWebViewSource)
                {
                    LoadedContent = System.Text.Encoding.UTF8.GetBytes(((HtmlWebViewSource)source).Html ?? "");
                    LoadedType = "text/html";
                }
                else if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                {
                    using (HttpResponseMessage response = Task.Run(() => sClient.GetAsync(uri)).GetAwaiter().GetResult())
                    {
                        response.EnsureSuccessStatusCode();
                        LoadedContent = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        LoadedType = response.Content.Headers.ContentType?.MediaType;
                    }
                }
                else
                {
                    LoadedContent = File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : url);
                    LoadedType = Path.GetExtension(url).ToLowerInvariant() == ".pdf" ? "application/pdf" : "application/octet-stream";
                }
                return WebNavigationResult.Success;
            }
            catch (Exception ex)
            {
                LoadFailure = ex.Message;
                return WebNavigationResult.Failure;
            }
        }

        /// <summary>
        /// Going back here reloads the earlier source by setting Source, so Navigating and
        /// Navigated report NewPage and PropertyChanged fires for Source. Xamarin.Forms instead
        /// asks the platform web view to go back and reports Back.
        /// </summary>
        public void GoBack()
        {
            if (!CanGoBack)
                return;
            mHistory.RemoveAt(mHistory.Count - 1);
            WebViewSource back = mHistory[mHistory.Count - 1];
            mHistory.RemoveAt(mHistory.Count - 1);
            Source = back;
        }

        protected override double NaturalHeight(double width)
        {
            return 300;
        }
    }
}
