// Stand-in for Xamarin.Forms' Page, ContentPage, NavigationPage and INavigation: a navigation stack per
// NavigationPage and one modal stack per application, Appearing/Disappearing as the top page changes,
// and DisplayAlert/DisplayActionSheet answered by the phone below (PhonePlatform).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        void InsertPageBefore(Page page, Page before);
        void RemovePage(Page page);
    }

    public class Page : VisualElement, IElementConfiguration<Page>
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);

        private readonly ObservableCollection<ToolbarItem> mToolbarItems = new ObservableCollection<ToolbarItem>();
        private readonly PlatformConfigurationRegistry<Page> mPlatformConfig;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        public Page()
        {
            Navigation = new NavigationProxy(this);
            mPlatformConfig = new PlatformConfigurationRegistry<Page>(this);
            mToolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (ToolbarItem t in e.NewItems)
                        t.Parent = this;
            };
        }

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public Thickness Padding { get { return (Thickness)GetValue(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); } }
        public FileImageSource Icon { get; set; }
        public string BackgroundImage { get; set; }
        public IList<ToolbarItem> ToolbarItems { get { return mToolbarItems; } }

        /// <summary>Whether the page is on top and shown.</summary>
        internal bool IsShown { get; private set; }

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform
        {
            return mPlatformConfig.On<T>();
        }

        protected virtual void OnAppearing()
        {
            // A page overrides it; SendAppearing calls it when the page comes on top.
        }

        protected virtual void OnDisappearing()
        {
            // A page overrides it; SendDisappearing calls it when the page leaves the top.
        }

        /// <summary>
        /// Always returns false in this stub, even for a NavigationPage. In Xamarin.Forms, a
        /// NavigationPage overrides it to pop its stack when it holds more than one page.
        /// </summary>
        protected virtual bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// This only sets IsShown and raises this page's own OnAppearing and Appearing.
        /// Xamarin.Forms also passes SendAppearing on to the current page of a container such as a
        /// NavigationPage, but this stub's NavigationPage does not forward it to its top page.
        /// </summary>
        public void SendAppearing()
        {
            if (IsShown)
                return;
            IsShown = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public void SendDisappearing()
        {
            if (!IsShown)
                return;
            IsShown = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The back button: the page may handle it; else the navigation pops.</summary>
        public bool SendBackButtonPressed()
        {
            return OnBackButtonPressed();
        }

        public Task<bool> DisplayAlert(string title, string message, string cancel)
        {
            return PhonePlatform.ShowAlert(this, title, message, null, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return PhonePlatform.ShowAlert(this, title, message, accept, cancel);
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return PhonePlatform.ShowActionSheet(this, title, cancel, destruction, buttons);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (Element e in LogicalChildren)
            {
                VisualElement v = e as VisualElement;
                if (v != null)
                    v.Layout(new Rectangle(Padding.Left, Padding.Top, Math.Max(0, width - Padding.HorizontalThickness), Math.Max(0, height - Padding.VerticalThickness)));
            }
        }

        /// <summary>The page the user sees inside this one (itself for a content page).</summary>
        public virtual Page CurrentLeaf
        {
            get { return this; }
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) =>
            {
                ContentPage p = (ContentPage)b;
                p.ReleaseChild((Element)o);
                p.AdoptChild((Element)n);
                if (p.Width > 0)
                    p.ForceLayout();
            });

        public View Content { get { return (View)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                if (Content != null)
                    yield return Content;
            }
        }
    }

    /// <summary>A stack of pages; the top one is shown.</summary>
    public class NavigationPage : Page
    {
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);

        internal readonly List<Page> mStack = new List<Page>();

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;

        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public Color BarBackgroundColor { get; set; }
        public Color BarTextColor { get; set; }

        public Page CurrentPage
        {
            get { return mStack.Count > 0 ? mStack[mStack.Count - 1] : null; }
        }

        public Page RootPage
        {
            get { return mStack.Count > 0 ? mStack[0] : null; }
        }

        public override Page CurrentLeaf
        {
            get { return CurrentPage?.CurrentLeaf ?? this; }
        }

        public override IEnumerable<Element> LogicalChildren
        {
            get { return mStack; }
        }

        public static void SetBackButtonTitle(BindableObject page, string value) { page.SetValue(BackButtonTitleProperty, value); }
        public static string GetBackButtonTitle(BindableObject page) { return (string)page.GetValue(BackButtonTitleProperty); }
        public static void SetHasNavigationBar(BindableObject page, bool value) { page.SetValue(HasNavigationBarProperty, value); }
        public static void SetHasBackButton(BindableObject page, bool value) { page.SetValue(HasBackButtonProperty, value); }

        internal void Push(Page page)
        {
            mStack.Add(page);
            AdoptChild(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            OnPropertyChanged(nameof(CurrentPage));
        }

        internal Page Pop()
        {
            if (mStack.Count <= 1)
                return null;
            Page page = mStack[mStack.Count - 1];
            mStack.RemoveAt(mStack.Count - 1);
            ReleaseChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            OnPropertyChanged(nameof(CurrentPage));
            return page;
        }

        public Task PushAsync(Page page)
        {
            return Navigation.PushAsync(page);
        }

        public Task<Page> PopAsync()
        {
            return Navigation.PopAsync();
        }

        public Task PopToRootAsync()
        {
            return Navigation.PopToRootAsync();
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Page top = CurrentPage;
            if (top != null)
                top.Layout(new Rectangle(0, 0, width, height));
        }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page)
        {
            Page = page;
        }

        public Page Page { get; private set; }
    }

    /// <summary>A page's Navigation: pushes go to the navigation page that holds it, modals to the application.</summary>
    internal sealed class NavigationProxy : INavigation
    {
        private readonly Page mOwner;

        internal NavigationProxy(Page owner)
        {
            mOwner = owner;
        }

        private NavigationPage FindNavigationPage()
        {
            for (Element e = mOwner; e != null; e = e.Parent)
            {
                NavigationPage n = e as NavigationPage;
                if (n != null)
                    return n;
            }
            if (mOwner.Parent == null || mOwner.Parent is Application)
            {
                // A root or modal page that is not in a NavigationPage: the main page's, as the app expects.
                NavigationPage main = Application.Current?.MainPage as NavigationPage;
                if (main != null && (mOwner == Application.Current.MainPage || Application.Current.ModalPages.Count == 0))
                    return main;
            }
            return null;
        }

        private NavigationPage Required()
        {
            NavigationPage n = FindNavigationPage();
            if (n == null)
                throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            return n;
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get
            {
                NavigationPage n = FindNavigationPage();
                return n != null ? n.mStack.ToList() : new List<Page> { mOwner };
            }
        }

        public IReadOnlyList<Page> ModalStack
        {
            get { return Application.Current != null ? Application.Current.ModalPages.ToList() : new List<Page>(); }
        }

        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        /// <summary>
        /// The animated flag is ignored, and the returned task is already complete. In
        /// Xamarin.Forms, the task completes only once the push and its animation have finished.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            Application.Change(() => Required().Push(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        public Task<Page> PopAsync(bool animated)
        {
            Page popped = null;
            Application.Change(() => popped = Required().Pop());
            return Task.FromResult(popped);
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            NavigationPage n = Required();
            Application.Change(() =>
            {
                while (n.Pop() != null)
                {
                }
            });
            return Task.CompletedTask;
        }

        public Task PushModalAsync(Page page)
        {
            return PushModalAsync(page, true);
        }

        public Task PushModalAsync(Page page, bool animated)
        {
            Application.Change(() => Application.Current.PushModal(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            Page popped = null;
            Application.Change(() => popped = Application.Current.PopModal());
            return Task.FromResult(popped);
        }

        /// <summary>
        /// This stub checks only that before is in the stack. Xamarin.Forms also throws an
        /// ArgumentException when page is already in the navigation stack.
        /// </summary>
        public void InsertPageBefore(Page page, Page before)
        {
            NavigationPage n = Required();
            int i = n.mStack.IndexOf(before);
            if (i < 0)
                throw new ArgumentException("before must be in the navigation stack");
            n.mStack.Insert(i, page);
            page.Parent = n;
        }

        /// <summary>
        /// A page that is not in the stack is silently ignored here. Xamarin.Forms throws an
        /// ArgumentException for it.
        /// </summary>
        public void RemovePage(Page page)
        {
            NavigationPage n = Required();
            Application.Change(() =>
            {
                if (n.mStack.Remove(page))
                    page.Parent = null;
            });
        }
    }
}
