// Stand-in for Xamarin.Forms' Element, VisualElement, View and Layout: the tree of views with Parent,
// children, names (FindByName), visibility, sizes requested, bounds set by a simple layout pass, focus
// events and gesture recognizers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>A node of the element tree.</summary>
    public abstract class Element : BindableObject
    {
        private Element mParent;
        internal NameScope mNameScope;

        public string StyleId { get; set; }
        public string ClassId { get; set; }
        public string AutomationId { get; set; }

        public Element Parent
        {
            get { return mParent; }
            set
            {
                if (mParent == value)
                    return;
                mParent = value;
                if (value != null)
                    InheritBindingContext(value.BindingContext);
                OnPropertyChanged(nameof(Parent));
            }
        }

        /// <summary>The child elements in order.</summary>
        public virtual IEnumerable<Element> LogicalChildren
        {
            get { yield break; }
        }

        internal override IEnumerable<BindableObject> LogicalChildrenForContext()
        {
            foreach (Element e in LogicalChildren)
                yield return e;
        }

        /// <summary>
        /// Name scopes of this element and its parents are tried first, and only when none of them
        /// holds the name is the subtree below searched by StyleId; Xamarin.Forms looks names up
        /// only in the name scope and has no StyleId search.
        /// </summary>
        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                if (e.mNameScope != null)
                {
                    object found = e.mNameScope.FindByName(name);
                    if (found != null)
                        return found;
                }
            }
            return FindDescendant(this, name);
        }

        private static Element FindDescendant(Element root, string name)
        {
            foreach (Element c in root.LogicalChildren)
            {
                if (c == null)
                    continue;
                if (c.StyleId == name)
                    return c;
                Element found = FindDescendant(c, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal void AdoptChild(Element child)
        {
            if (child != null)
                child.Parent = this;
        }

        internal void ReleaseChild(Element child)
        {
            if (child != null && child.Parent == this)
                child.Parent = null;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            object o = element.FindByName(name);
            return o is T ? (T)o : default(T);
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; private set; }
        public bool IsFocused { get; private set; }
    }

    /// <summary>An element that takes space: sizes, bounds, visibility, focus.</summary>
    public class VisualElement : Element
    {
        private INavigation mNavigation;

        /// <summary>A page's navigation; any other element uses the navigation of the page it is on.</summary>
        public INavigation Navigation
        {
            get { return mNavigation ?? (Parent as VisualElement)?.Navigation ?? Application.Current?.MainPage?.Navigation; }
            internal set { mNavigation = value; }
        }

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((Style)n)?.ApplyTo(b));

        private Rectangle mBounds;

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler SizeChanged;

        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public Color BackgroundColor { get { return (Color)GetValue(BackgroundColorProperty); } set { SetValue(BackgroundColorProperty, value); } }
        public double WidthRequest { get { return (double)GetValue(WidthRequestProperty); } set { SetValue(WidthRequestProperty, value); } }
        public double HeightRequest { get { return (double)GetValue(HeightRequestProperty); } set { SetValue(HeightRequestProperty, value); } }
        public double MinimumHeightRequest { get { return (double)GetValue(MinimumHeightRequestProperty); } set { SetValue(MinimumHeightRequestProperty, value); } }
        public Style Style { get { return (Style)GetValue(StyleProperty); } set { SetValue(StyleProperty, value); } }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public bool IsFocused { get; private set; }

        public Rectangle Bounds { get { return mBounds; } }
        public double X { get { return mBounds.X; } }
        public double Y { get { return mBounds.Y; } }
        public double Width { get { return mBounds.Width; } }
        public double Height { get { return mBounds.Height; } }

        /// <summary>
        /// Focus always succeeds in this stub and leaves any other focused element focused;
        /// Xamarin.Forms asks the platform renderer, and the call can return false.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused)
                return true;
            IsFocused = true;
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused)
                return;
            IsFocused = false;
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>Places the element and lays out its children; a change of size calls OnSizeAllocated.</summary>
        public void Layout(Rectangle bounds)
        {
            bool sizeChanged = bounds.Width != mBounds.Width || bounds.Height != mBounds.Height;
            mBounds = bounds;
            if (sizeChanged)
            {
                OnSizeAllocated(bounds.Width, bounds.Height);
                SizeChanged?.Invoke(this, EventArgs.Empty);
            }
            // Children get the whole bounds measured from the origin, Padding included;
            // Xamarin.Forms' Layout hands LayoutChildren only the area inside its Padding.
            LayoutChildren(0, 0, bounds.Width, bounds.Height);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
            // Pages and views override it to build or resize their content for the new size.
        }

        /// <summary>Places the children inside (x, y, width, height).</summary>
        protected virtual void LayoutChildren(double x, double y, double width, double height)
        {
            // A view without children has nothing to place; layouts override it.
        }

        /// <summary>The size the element wants within the given room.</summary>
        public virtual Size Measure(double widthConstraint, double heightConstraint)
        {
            // This stub returns a plain Size, where Xamarin.Forms returns a SizeRequest. An unset
            // width takes the whole width constraint: with WidthRequest at -1 and 360 of room, the
            // width is 360.
            double w = WidthRequest >= 0 ? WidthRequest : widthConstraint;
            double h = HeightRequest >= 0 ? HeightRequest : Math.Max(MinimumHeightRequest, NaturalHeight(w));
            return new Size(w, h);
        }

        /// <summary>The height the element takes when nothing is requested.</summary>
        protected virtual double NaturalHeight(double width)
        {
            return 0;
        }

        public void ForceLayout()
        {
            LayoutChildren(0, 0, Width, Height);
        }

        protected void InvalidateMeasure()
        {
            // This stub lays the children out again at once; Xamarin.Forms' InvalidateMeasure
            // raises MeasureInvalidated for the parent to act on instead.
            ForceLayout();
        }
    }

    /// <summary>A visual element with layout options, margin and gesture recognizers.</summary>
    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        public LayoutOptions HorizontalOptions { get { return (LayoutOptions)GetValue(HorizontalOptionsProperty); } set { SetValue(HorizontalOptionsProperty, value); } }
        public LayoutOptions VerticalOptions { get { return (LayoutOptions)GetValue(VerticalOptionsProperty); } set { SetValue(VerticalOptionsProperty, value); } }
        public Thickness Margin { get { return (Thickness)GetValue(MarginProperty); } set { SetValue(MarginProperty, value); } }

        public IList<GestureRecognizer> GestureRecognizers { get; private set; }

        public View()
        {
            ObservableCollection<GestureRecognizer> g = new ObservableCollection<GestureRecognizer>();
            g.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (GestureRecognizer r in e.NewItems)
                        r.Parent = this;
            };
            GestureRecognizers = g;
        }
    }

    /// <summary>The children of a layout: adding sets Parent and passes the binding context on.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        private readonly Element mOwner;

        public ElementCollection(Element owner)
        {
            mOwner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            mOwner.AdoptChild(item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            mOwner.ReleaseChild(item);
        }

        protected override void SetItem(int index, T item)
        {
            mOwner.ReleaseChild(this[index]);
            base.SetItem(index, item);
            mOwner.AdoptChild(item);
        }

        protected override void ClearItems()
        {
            List<T> old = new List<T>(this);
            base.ClearItems();
            foreach (T item in old)
                mOwner.ReleaseChild(item);
        }
    }

    /// <summary>A view that holds other views.</summary>
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

        public Thickness Padding { get { return (Thickness)GetValue(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
        public bool IsClippedToBounds { get; set; }

        public void InvalidateLayout()
        {
            ForceLayout();
        }

        /// <summary>The visible children in order.</summary>
        internal IEnumerable<View> VisibleChildren()
        {
            foreach (Element e in LogicalChildren)
            {
                View v = e as View;
                if (v != null && v.IsVisible)
                    yield return v;
            }
        }
    }

    /// <summary>A layout with a Children list of T.</summary>
    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        private readonly ElementCollection<T> mChildren;

        protected Layout()
        {
            mChildren = CreateChildren();
        }

        public IList<T> Children
        {
            get { return mChildren; }
        }

        internal virtual ElementCollection<T> CreateChildren()
        {
            return new ElementCollection<T>(this);
        }

        internal ElementCollection<T> ChildCollection
        {
            get { return mChildren; }
        }

        public override IEnumerable<Element> LogicalChildren
        {
            get { return mChildren; }
        }
    }
}
