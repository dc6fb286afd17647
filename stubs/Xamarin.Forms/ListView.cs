// Stand-in for Xamarin.Forms' ListView, Cell, ViewCell, TextCell, DataTemplate, MenuItem, ToolbarItem and the
// gesture recognizers: a list makes one cell per item from its template, keeps them in step with its
// ItemsSource, and raises ItemAppearing, ItemSelected and ItemTapped when the phone acts on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>Makes the content of a list cell (or of any templated item).</summary>
    public class DataTemplate
    {
        private readonly Func<object> mLoadTemplate;

        public DataTemplate(Func<object> loadTemplate)
        {
            mLoadTemplate = loadTemplate;
        }

        public DataTemplate(Type type) : this(() => Activator.CreateInstance(type))
        {
        }

        public object CreateContent()
        {
            return mLoadTemplate();
        }
    }

    public abstract class Cell : Element
    {
        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler Tapped;

        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();
        public bool IsEnabled { get; set; } = true;
        public double Height { get; set; } = -1;

        /// <summary>The context actions share the cell's binding context (their CommandParameter binds to the item).</summary>
        internal override IEnumerable<BindableObject> LogicalChildrenForContext()
        {
            foreach (BindableObject b in base.LogicalChildrenForContext())
                yield return b;
            foreach (MenuItem m in ContextActions)
                yield return m;
        }

        internal void SendAppearing()
        {
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendDisappearing()
        {
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        internal void SendTapped()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        private View mView;

        public View View
        {
            get { return mView; }
            set
            {
                ReleaseChild(mView);
                mView = value;
                AdoptChild(value);
            }
        }

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                if (mView != null)
                    yield return mView;
            }
        }
    }

    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public string Detail { get { return (string)GetValue(DetailProperty); } set { SetValue(DetailProperty, value); } }
        public Color TextColor { get; set; }
        public Color DetailColor { get; set; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; private set; }
        public int SelectedItemIndex { get; private set; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; private set; }
        public object Item { get; private set; }
        public int ItemIndex { get; private set; }
    }

    public sealed class ItemVisibilityEventArgs : EventArgs
    {
        public ItemVisibilityEventArgs(object item, int itemIndex)
        {
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Item { get; private set; }
        public int ItemIndex { get; private set; }
    }

    public enum SeparatorVisibility
    {
        Default,
        None
    }

    public enum ListViewCachingStrategy
    {
        RetainElement,
        RecycleElement,
        RecycleElementAndDataTemplate
    }

    /// <summary>A row of a list: its cell, its item and, when grouped, whether it is a group header.</summary>
    public sealed class ListViewRow
    {
        internal ListViewRow(Cell cell, object item, object group, bool isHeader, int index)
        {
            Cell = cell;
            Item = item;
            Group = group;
            IsGroupHeader = isHeader;
            Index = index;
        }

        public Cell Cell { get; private set; }
        public object Item { get; private set; }
        public object Group { get; private set; }
        public bool IsGroupHeader { get; private set; }
        public int Index { get; private set; }
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).RebuildRows());

        private readonly List<ListViewRow> mRows = new List<ListViewRow>();
        private INotifyCollectionChanged mWatched;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
        public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;
        public event EventHandler Refreshing;

        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
        public bool IsRefreshing { get { return (bool)GetValue(IsRefreshingProperty); } set { SetValue(IsRefreshingProperty, value); } }
        public ICommand RefreshCommand { get { return (ICommand)GetValue(RefreshCommandProperty); } set { SetValue(RefreshCommandProperty, value); } }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public bool IsPullToRefreshEnabled { get; set; }
        public Color SeparatorColor { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public ListViewCachingStrategy CachingStrategy { get; set; }
        public bool IsGroupingEnabled { get; set; }
        public BindingBase GroupDisplayBinding { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }

        /// <summary>The rows made from the items, in order.</summary>
        public IReadOnlyList<ListViewRow> Rows
        {
            get { return mRows; }
        }

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                foreach (ListViewRow r in mRows)
                    yield return r.Cell;
            }
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (mWatched != null)
                mWatched.CollectionChanged -= OnCollectionChanged;
            mWatched = newValue as INotifyCollectionChanged;
            if (mWatched != null)
                mWatched.CollectionChanged += OnCollectionChanged;
            RebuildRows();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildRows();
        }

        /// <summary>
        /// Every ItemsSource or collection change drops and remakes all cells, raising Disappearing
        /// and then Appearing on each, unlike Xamarin.Forms, which updates only the rows that
        /// changed.
        /// </summary>
        private void RebuildRows()
        {
            foreach (ListViewRow r in mRows)
            {
                r.Cell.SendDisappearing();
                ReleaseChild(r.Cell);
            }
            mRows.Clear();
            IEnumerable source = ItemsSource;
            if (source == null)
                return;
            int index = 0;
            foreach (object item in source)
            {
                if (IsGroupingEnabled && item is IEnumerable && !(item is string))
                {
                    mRows.Add(MakeRow(item, item, true, index, GroupHeaderTemplate));
                    foreach (object child in (IEnumerable)item)
                        mRows.Add(MakeRow(child, item, false, index++, ItemTemplate));
                }
                else
                {
                    mRows.Add(MakeRow(item, null, false, index++, ItemTemplate));
                }
            }
            // ItemAppearing is raised for every item at once after each rebuild, not as rows
            // scroll into view as in Xamarin.Forms.
            foreach (ListViewRow r in mRows)
            {
                r.Cell.SendAppearing();
                if (!r.IsGroupHeader)
                    ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(r.Item, r.Index));
            }
        }

        private ListViewRow MakeRow(object item, object group, bool header, int index, DataTemplate template)
        {
            Cell cell = template?.CreateContent() as Cell;
            if (cell == null)
            {
                object shown = item;
                if (header && GroupDisplayBinding != null)
                    shown = GroupDisplayBinding.Evaluate(item);
                cell = new TextCell { Text = shown?.ToString() };
            }
            cell.BindingContext = item;
            AdoptChild(cell);
            return new ListViewRow(cell, item, group, header, index);
        }

        private void OnSelectedItemChanged(object item)
        {
            int index = -1;
            foreach (ListViewRow r in mRows)
                if (!r.IsGroupHeader && Equals(r.Item, item))
                    index = r.Index;
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        /// <summary>A tap on a row: the cell's Tapped, the selection, then ItemTapped.</summary>
        public void SendTapped(ListViewRow row)
        {
            if (row.IsGroupHeader)
                return;
            row.Cell.SendTapped();
            SelectedItem = row.Item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(row.Group, row.Item, row.Index));
        }

        /// <summary>A pull to refresh: the command and Refreshing.</summary>
        public void BeginRefresh()
        {
            IsRefreshing = true;
            RefreshCommand?.Execute(null);
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        public void EndRefresh()
        {
            IsRefreshing = false;
        }

        protected override double NaturalHeight(double width)
        {
            double h = 0;
            foreach (ListViewRow r in mRows)
            {
                ViewCell vc = r.Cell as ViewCell;
                h += vc?.View != null ? Math.Max(RowHeight, vc.View.Measure(width, double.PositiveInfinity).Height) : (RowHeight > 0 ? RowHeight : 44);
            }
            return h;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double cy = 0;
            foreach (ListViewRow r in mRows)
            {
                ViewCell vc = r.Cell as ViewCell;
                if (vc?.View == null)
                {
                    cy += RowHeight > 0 ? RowHeight : 44;
                    continue;
                }
                // Rows are always sized by their content and HasUnevenRows is never read, unlike
                // Xamarin.Forms, where rows share RowHeight (or the platform default) unless
                // HasUnevenRows is true; rows without a ViewCell view take a fixed 44 here.
                double h = Math.Max(RowHeight, vc.View.Measure(width, double.PositiveInfinity).Height);
                vc.View.Layout(new Rectangle(0, cy, width, h));
                cy += h;
            }
        }
    }

    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(FileImageSource), typeof(MenuItem), null);

        public event EventHandler Clicked;

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public FileImageSource Icon { get { return (FileImageSource)GetValue(IconProperty); } set { SetValue(IconProperty, value); } }
        public bool IsDestructive { get; set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>A tap on the item: the command, then Clicked.</summary>
        public void Activate()
        {
            if (!IsEnabled)
                return;
            ICommand c = Command;
            if (c != null && c.CanExecute(CommandParameter))
                c.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public enum ToolbarItemOrder
    {
        Default,
        Primary,
        Secondary
    }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem()
        {
        }

        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            if (icon != null)
                Icon = icon;
            // Unlike Xamarin.Forms, which throws ArgumentNullException for a null activated, this
            // stub accepts it and fails only when the item is clicked.
            Clicked += (s, e) => activated();
            Order = order;
            Priority = priority;
        }

        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }
    }

    public abstract class GestureRecognizer : Element
    {
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);

        public event EventHandler Tapped;

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public int NumberOfTapsRequired { get; set; } = 1;

        /// <summary>A tap on the view: the command, then Tapped with the view as sender.</summary>
        public void SendTapped(View sender)
        {
            // NumberOfTapsRequired is never read: each call counts as a finished gesture, unlike
            // Xamarin.Forms, which fires only after the required number of taps.
            ICommand c = Command;
            if (c != null && c.CanExecute(CommandParameter))
                c.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; private set; }
    }
}
