// Stand-in for Xamarin.Forms' Application, ResourceDictionary, Style and Setter: the current application with
// its main page, modal stack, resources and properties, and the OnStart/OnSleep/OnResume lifecycle that the
// phone drives. The shown page gets Appearing/Disappearing and is laid out at the phone's screen size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        private static Application sCurrent;
        private static int sChangeDepth;
        private Page mMainPage;
        private Page mShown;
        private bool mShowing;
        internal readonly List<Page> ModalPages = new List<Page>();

        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;

        public Application()
        {
            sCurrent = this;
        }

        public static Application Current
        {
            get { return sCurrent; }
            set { sCurrent = value; }
        }

        public Page MainPage
        {
            get { return mMainPage; }
            set
            {
                Change(() =>
                {
                    ReleaseChild(mMainPage);
                    mMainPage = value;
                    AdoptChild(value);
                });
                OnPropertyChanged(nameof(MainPage));
            }
        }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                if (mMainPage != null)
                    yield return mMainPage;
                foreach (Page p in ModalPages)
                    yield return p;
            }
        }

        /// <summary>The page the user sees: the top modal page, else the main page's current page.</summary>
        public Page ShownPage
        {
            get
            {
                Page top = ModalPages.Count > 0 ? ModalPages[ModalPages.Count - 1] : mMainPage;
                return top?.CurrentLeaf;
            }
        }

        public Task SavePropertiesAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual void OnStart()
        {
            // The app overrides it; the phone calls it through SendStart.
        }

        protected virtual void OnSleep()
        {
            // The app overrides it; the phone calls it through SendSleep.
        }

        protected virtual void OnResume()
        {
            // The app overrides it; the phone calls it through SendResume.
        }

        public void SendStart()
        {
            OnStart();
        }

        public void SendSleep()
        {
            OnSleep();
        }

        public void SendResume()
        {
            OnResume();
        }

        internal void PushModal(Page page)
        {
            ModalPages.Add(page);
            AdoptChild(page);
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
        }

        internal Page PopModal()
        {
            if (ModalPages.Count == 0)
                return null;
            Page page = ModalPages[ModalPages.Count - 1];
            ModalPages.RemoveAt(ModalPages.Count - 1);
            ReleaseChild(page);
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return page;
        }

        /// <summary>Runs a change of the page stacks, then tells the pages that went or came.</summary>
        internal static void Change(Action change)
        {
            sChangeDepth++;
            try
            {
                change();
            }
            finally
            {
                sChangeDepth--;
            }
            // As on a phone, the page shown changes (Disappearing, Appearing) after the navigation call has returned.
            if (sChangeDepth == 0 && sCurrent != null && sCurrent.mShowing)
            {
                Application app = sCurrent;
                PhonePlatform.Loop.Post(_ => app.UpdateShownPage(), null);
            }
        }

        /// <summary>Sends Disappearing to the page that went and Appearing to the one shown, laid out at the screen size.</summary>
        public void UpdateShownPage()
        {
            // The first call is the phone showing the app (after OnStart); from then on each change of the stacks updates it.
            mShowing = true;
            Page now = ShownPage;
            if (now == mShown)
                return;
            Page old = mShown;
            mShown = now;
            old?.SendDisappearing();
            if (now != null)
            {
                Size screen = PhonePlatform.ScreenSize;
                Page top = ModalPages.Count > 0 ? ModalPages[ModalPages.Count - 1] : mMainPage;
                top.Layout(new Rectangle(0, 0, screen.Width, screen.Height));
                // As on iOS (ViewDidAppear), Appearing comes after the paints that the layout asked for.
                PhonePlatform.Loop.Post(now.SendAppearing);
            }
        }
    }

    public class ModalPushedEventArgs : EventArgs
    {
        public ModalPushedEventArgs(Page modal)
        {
            Modal = modal;
        }

        public Page Modal { get; private set; }
    }

    public class ModalPoppedEventArgs : EventArgs
    {
        public ModalPoppedEventArgs(Page modal)
        {
            Modal = modal;
        }

        public Page Modal { get; private set; }
    }

    /// <summary>Keyed resources with merged dictionaries; a Style added without a key applies to its target type.</summary>
    public class ResourceDictionary : IDictionary<string, object>
    {
        private readonly Dictionary<string, object> mInner = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();

        public object this[string key]
        {
            get
            {
                object v;
                if (TryGetValue(key, out v))
                    return v;
                throw new KeyNotFoundException("The resource '" + key + "' is not present in the dictionary.");
            }
            set { mInner[key] = value; }
        }

        public bool TryGetValue(string key, out object value)
        {
            if (mInner.TryGetValue(key, out value))
                return true;
            foreach (ResourceDictionary m in MergedDictionaries.Reverse())
                if (m.TryGetValue(key, out value))
                    return true;
            value = null;
            return false;
        }

        public bool ContainsKey(string key)
        {
            object v;
            return TryGetValue(key, out v);
        }

        public void Add(string key, object value)
        {
            mInner.Add(key, value);
        }

        public void Add(Style style)
        {
            mInner[style.TargetType.FullName] = style;
        }

        public void Add(ResourceDictionary merged)
        {
            MergedDictionaries.Add(merged);
        }

        public bool Remove(string key)
        {
            return mInner.Remove(key);
        }

        public ICollection<string> Keys { get { return mInner.Keys; } }
        public ICollection<object> Values { get { return mInner.Values; } }
        public int Count { get { return mInner.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(KeyValuePair<string, object> item) { mInner.Add(item.Key, item.Value); }
        public void Clear() { mInner.Clear(); }
        public bool Contains(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)mInner).Contains(item); }
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { ((ICollection<KeyValuePair<string, object>>)mInner).CopyTo(array, arrayIndex); }
        public bool Remove(KeyValuePair<string, object> item) { return mInner.Remove(item.Key); }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return mInner.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mInner.GetEnumerator(); }

        /// <summary>Finds a resource from an element up to the application.</summary>
        internal static bool Find(Element from, string key, out object value)
        {
            for (Element e = from; e != null; e = e.Parent)
            {
                VisualElement v = e as VisualElement;
                if (v != null && v.Resources != null && v.Resources.TryGetValue(key, out value))
                    return true;
                Application a = e as Application;
                if (a != null && a.Resources != null && a.Resources.TryGetValue(key, out value))
                    return true;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return true;
            value = null;
            return false;
        }
    }

    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        /// <summary>The property's name as XAML gives it, resolved against the style's target type.</summary>
        internal string PropertyName { get; set; }
    }

    /// <summary>Values set on every element it is applied to (its BasedOn style first).</summary>
    public sealed class Style
    {
        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; private set; }
        public Style BasedOn { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public bool ApplyToDerivedTypes { get; set; }
        public string Class { get; set; }

        internal void ApplyTo(BindableObject target)
        {
            BasedOn?.ApplyTo(target);
            foreach (Setter s in Setters)
            {
                BindableProperty p = s.Property ?? BindableProperty.Find(target.GetType(), s.PropertyName);
                if (p != null)
                    target.SetValue(p, s.Value);
            }
        }
    }
}
