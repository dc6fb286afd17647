// Stand-in for Xamarin.Forms' layouts: StackLayout, Grid (row and column definitions, spans, attached
// Grid.Row/Column), RelativeLayout (constraints relative to the parent, to a sibling, or constant),
// ScrollView and ContentView. Each keeps its children and places them with a simple layout pass.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

        public StackOrientation Orientation { get { return (StackOrientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        public double Spacing { get { return (double)GetValue(SpacingProperty); } set { SetValue(SpacingProperty, value); } }

        protected override double NaturalHeight(double width)
        {
            double inner = width - Padding.HorizontalThickness;
            List<View> children = VisibleChildren().ToList();
            double h = 0;
            if (Orientation == StackOrientation.Vertical)
            {
                foreach (View v in children)
                    h += v.Measure(inner, double.PositiveInfinity).Height + v.Margin.VerticalThickness;
                h += Math.Max(0, children.Count - 1) * Spacing;
            }
            else
            {
                double[] widths = ShareWidths(children, inner);
                for (int i = 0; i < children.Count; i++)
                    h = Math.Max(h, children[i].Measure(widths[i], double.PositiveInfinity).Height + children[i].Margin.VerticalThickness);
            }
            return h + Padding.VerticalThickness;
        }

        /// <summary>
        /// In horizontal mode this stub gives each child without a WidthRequest an equal share of
        /// the leftover width instead of measuring it, unlike Xamarin.Forms, which sizes each child
        /// from its measured width; e.g. width 300, Spacing 6 and two children, one with
        /// WidthRequest 100, leave 300 - 6 - 100 = 194 for the other.
        /// </summary>
        private double[] ShareWidths(List<View> children, double inner)
        {
            double[] widths = new double[children.Count];
            double left = inner - Math.Max(0, children.Count - 1) * Spacing;
            int free = 0;
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].WidthRequest >= 0)
                    left -= widths[i] = children[i].WidthRequest;
                else
                    free++;
            }
            for (int i = 0; i < children.Count; i++)
                if (children[i].WidthRequest < 0)
                    widths[i] = Math.Max(0, left / free);
            return widths;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Thickness p = Padding;
            double inner = width - p.HorizontalThickness;
            List<View> children = VisibleChildren().ToList();
            if (Orientation == StackOrientation.Vertical)
            {
                double[] heights = children.Select(v => v.Measure(inner - v.Margin.HorizontalThickness, double.PositiveInfinity).Height).ToArray();
                double used = heights.Sum() + children.Sum(v => v.Margin.VerticalThickness) + Math.Max(0, children.Count - 1) * Spacing;
                int expanders = children.Count(v => v.VerticalOptions.Expands);
                double extra = expanders > 0 ? Math.Max(0, height - p.VerticalThickness - used) / expanders : 0;
                double cy = y + p.Top;
                for (int i = 0; i < children.Count; i++)
                {
                    View v = children[i];
                    double h = heights[i] + (v.VerticalOptions.Expands ? extra : 0);
                    // HorizontalOptions is ignored here: every child is stretched to the inner
                    // width, unlike Xamarin.Forms, which places Start, Center and End children at
                    // their measured width.
                    v.Layout(new Rectangle(x + p.Left + v.Margin.Left, cy + v.Margin.Top, inner - v.Margin.HorizontalThickness, h));
                    cy += h + v.Margin.VerticalThickness + Spacing;
                }
            }
            else
            {
                double[] widths = ShareWidths(children, inner);
                double cx = x + p.Left;
                for (int i = 0; i < children.Count; i++)
                {
                    View v = children[i];
                    v.Layout(new Rectangle(cx + v.Margin.Left, y + p.Top + v.Margin.Top, widths[i] - v.Margin.HorizontalThickness, height - p.VerticalThickness - v.Margin.VerticalThickness));
                    cx += widths[i] + Spacing;
                }
            }
        }
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);

        public GridLength Height { get { return (GridLength)GetValue(HeightProperty); } set { SetValue(HeightProperty, value); } }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);

        public GridLength Width { get { return (GridLength)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
    }

    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition>
    {
    }

    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition>
    {
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);

        /// <summary>The children of a grid, added at a column and row.</summary>
        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
        }

        private sealed class GridChildren : ElementCollection<View>, IGridList<View>
        {
            public GridChildren(Grid owner) : base(owner)
            {
            }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                base.Add(view);
            }

            /// <summary>
            /// Unlike Xamarin.Forms, which throws ArgumentOutOfRangeException for a negative left
            /// or top or when right is not greater than left (or bottom not greater than top), this
            /// stub checks nothing and clamps each span to at least 1.
            /// </summary>
            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetColumn(view, left);
                SetRow(view, top);
                SetColumnSpan(view, Math.Max(1, right - left));
                SetRowSpan(view, Math.Max(1, bottom - top));
                base.Add(view);
            }
        }

        public Grid()
        {
            RowDefinitions = new RowDefinitionCollection();
            ColumnDefinitions = new ColumnDefinitionCollection();
        }

        public RowDefinitionCollection RowDefinitions { get; set; }
        public ColumnDefinitionCollection ColumnDefinitions { get; set; }
        public double RowSpacing { get { return (double)GetValue(RowSpacingProperty); } set { SetValue(RowSpacingProperty, value); } }
        public double ColumnSpacing { get { return (double)GetValue(ColumnSpacingProperty); } set { SetValue(ColumnSpacingProperty, value); } }

        public new IGridList<View> Children
        {
            get { return (IGridList<View>)ChildCollection; }
        }

        internal override ElementCollection<View> CreateChildren()
        {
            return new GridChildren(this);
        }

        public static int GetRow(BindableObject b) { return (int)b.GetValue(RowProperty); }
        public static int GetColumn(BindableObject b) { return (int)b.GetValue(ColumnProperty); }
        public static int GetRowSpan(BindableObject b) { return (int)b.GetValue(RowSpanProperty); }
        public static int GetColumnSpan(BindableObject b) { return (int)b.GetValue(ColumnSpanProperty); }
        public static void SetRow(BindableObject b, int value) { b.SetValue(RowProperty, value); }
        public static void SetColumn(BindableObject b, int value) { b.SetValue(ColumnProperty, value); }
        public static void SetRowSpan(BindableObject b, int value) { b.SetValue(RowSpanProperty, value); }
        public static void SetColumnSpan(BindableObject b, int value) { b.SetValue(ColumnSpanProperty, value); }

        private List<GridLength> Lengths(bool rows)
        {
            List<GridLength> l = rows ? RowDefinitions.Select(r => r.Height).ToList() : ColumnDefinitions.Select(c => c.Width).ToList();
            int needed = 1;
            foreach (View v in VisibleChildren())
                needed = Math.Max(needed, rows ? GetRow(v) + GetRowSpan(v) : GetColumn(v) + GetColumnSpan(v));
            while (l.Count < needed)
                l.Add(rows && RowDefinitions.Count == 0 ? GridLength.Auto : GridLength.Star);
            return l;
        }

        /// <summary>Sizes of the rows or columns within total (infinite: stars take their auto size).</summary>
        private double[] Sizes(bool rows, double total, double[] colWidths)
        {
            List<GridLength> l = Lengths(rows);
            double[] sizes = new double[l.Count];
            double spacing = rows ? RowSpacing : ColumnSpacing;
            double fixedSum = spacing * (l.Count - 1);
            double stars = 0;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].IsAbsolute)
                    sizes[i] = l[i].Value;
                else if (l[i].IsAuto || double.IsInfinity(total))
                    sizes[i] = AutoSize(rows, i, colWidths);
                if (l[i].IsStar && !double.IsInfinity(total))
                    stars += l[i].Value;
                else
                    fixedSum += sizes[i];
            }
            if (stars > 0)
            {
                double left = Math.Max(0, total - fixedSum);
                for (int i = 0; i < l.Count; i++)
                    if (l[i].IsStar)
                        sizes[i] = left * l[i].Value / stars;
            }
            return sizes;
        }

        private double AutoSize(bool rows, int index, double[] colWidths)
        {
            double size = 0;
            foreach (View v in VisibleChildren())
            {
                if (rows && GetRow(v) == index && GetRowSpan(v) == 1)
                {
                    // Auto rows are measured at a fixed width of 100 when no column widths are
                    // passed in, a value Xamarin.Forms does not use.
                    double w = colWidths != null && GetColumn(v) < colWidths.Length ? colWidths[GetColumn(v)] : 100;
                    size = Math.Max(size, v.Measure(w, double.PositiveInfinity).Height + v.Margin.VerticalThickness);
                }
                else if (!rows && GetColumn(v) == index && GetColumnSpan(v) == 1)
                {
                    // Auto columns are not measured in this stub: a child's WidthRequest, or else
                    // a fixed 60, sets the width, unlike Xamarin.Forms, which measures the
                    // children.
                    size = Math.Max(size, v.WidthRequest >= 0 ? v.WidthRequest : 60);
                }
            }
            return size;
        }

        protected override double NaturalHeight(double width)
        {
            double[] cols = Sizes(false, width - Padding.HorizontalThickness, null);
            double[] rows = Sizes(true, double.PositiveInfinity, cols);
            return rows.Sum() + RowSpacing * Math.Max(0, rows.Length - 1) + Padding.VerticalThickness;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Thickness p = Padding;
            double[] cols = Sizes(false, width - p.HorizontalThickness, null);
            double[] rows = Sizes(true, height - p.VerticalThickness, cols);
            foreach (View v in VisibleChildren())
            {
                int r = Math.Min(GetRow(v), rows.Length - 1);
                int c = Math.Min(GetColumn(v), cols.Length - 1);
                double cx = x + p.Left + cols.Take(c).Sum() + c * ColumnSpacing;
                double cy = y + p.Top + rows.Take(r).Sum() + r * RowSpacing;
                int cs = Math.Min(GetColumnSpan(v), cols.Length - c);
                int rs = Math.Min(GetRowSpan(v), rows.Length - r);
                double w = cols.Skip(c).Take(cs).Sum() + (cs - 1) * ColumnSpacing;
                double h = rows.Skip(r).Take(rs).Sum() + (rs - 1) * RowSpacing;
                v.Layout(new Rectangle(cx + v.Margin.Left, cy + v.Margin.Top, w - v.Margin.HorizontalThickness, h - v.Margin.VerticalThickness));
            }
        }
    }

    /// <summary>A value computed from the relative layout, from a sibling, or a constant.</summary>
    public sealed class Constraint
    {
        private Func<RelativeLayout, double> mMeasure;

        /// <summary>The sibling this constraint reads, if any.</summary>
        internal View RelativeTo { get; private set; }

        public static Constraint Constant(double size)
        {
            return new Constraint { mMeasure = parent => size };
        }

        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure)
        {
            return new Constraint { mMeasure = measure };
        }

        public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure)
        {
            return new Constraint { mMeasure = parent => measure(parent, view), RelativeTo = view };
        }

        internal double Compute(RelativeLayout parent)
        {
            return mMeasure(parent);
        }
    }

    public enum ConstraintType
    {
        RelativeToParent,
        RelativeToView,
        Constant
    }

    public class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);

        /// <summary>The children of a relative layout, added with their constraints.</summary>
        public interface IRelativeList<T> : IList<T> where T : View
        {
            void Add(T view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null);
        }

        private sealed class RelativeChildren : ElementCollection<View>, IRelativeList<View>
        {
            public RelativeChildren(RelativeLayout owner) : base(owner)
            {
            }

            public void Add(View view, Constraint xConstraint = null, Constraint yConstraint = null, Constraint widthConstraint = null, Constraint heightConstraint = null)
            {
                if (xConstraint != null)
                    SetXConstraint(view, xConstraint);
                if (yConstraint != null)
                    SetYConstraint(view, yConstraint);
                if (widthConstraint != null)
                    SetWidthConstraint(view, widthConstraint);
                if (heightConstraint != null)
                    SetHeightConstraint(view, heightConstraint);
                base.Add(view);
            }
        }

        public new IRelativeList<View> Children
        {
            get { return (IRelativeList<View>)ChildCollection; }
        }

        internal override ElementCollection<View> CreateChildren()
        {
            return new RelativeChildren(this);
        }

        public static void SetXConstraint(BindableObject b, Constraint value) { b.SetValue(XConstraintProperty, value); }
        public static void SetYConstraint(BindableObject b, Constraint value) { b.SetValue(YConstraintProperty, value); }
        public static void SetWidthConstraint(BindableObject b, Constraint value) { b.SetValue(WidthConstraintProperty, value); }
        public static void SetHeightConstraint(BindableObject b, Constraint value) { b.SetValue(HeightConstraintProperty, value); }
        public static Constraint GetXConstraint(BindableObject b) { return (Constraint)b.GetValue(XConstraintProperty); }
        public static Constraint GetYConstraint(BindableObject b) { return (Constraint)b.GetValue(YConstraintProperty); }
        public static Constraint GetWidthConstraint(BindableObject b) { return (Constraint)b.GetValue(WidthConstraintProperty); }
        public static Constraint GetHeightConstraint(BindableObject b) { return (Constraint)b.GetValue(HeightConstraintProperty); }

        protected override double NaturalHeight(double width)
        {
            double bottom = 0;
            foreach (View v in VisibleChildren())
                bottom = Math.Max(bottom, v.Bounds.Bottom);
            // With no laid-out child this stub reports a fixed height of 400, and otherwise it
            // reads the bounds left by the last layout pass, unlike Xamarin.Forms, which solves
            // the constraints to measure.
            return bottom > 0 ? bottom : 400;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // Children are solved in the order they were added, so a constraint that reads a
            // sibling added later sees that sibling as the previous pass left it; Xamarin.Forms
            // orders children by their RelativeToView dependencies first.
            foreach (View v in VisibleChildren())
            {
                Constraint cx = GetXConstraint(v), cy = GetYConstraint(v), cw = GetWidthConstraint(v), ch = GetHeightConstraint(v);
                double vx = cx != null ? cx.Compute(this) : 0;
                double vy = cy != null ? cy.Compute(this) : 0;
                double vw = cw != null ? cw.Compute(this) : -1;
                Size s = v.Measure(vw >= 0 ? vw : Math.Max(0, width - vx), double.PositiveInfinity);
                if (vw < 0)
                    vw = s.Width;
                double vh = ch != null ? ch.Compute(this) : s.Height;
                v.Layout(new Rectangle(vx, vy, vw, vh));
            }
        }
    }

    /// <summary>A view holding one Content view.</summary>
    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) =>
            {
                ((Element)b).ReleaseChild((Element)o);
                ((Element)b).AdoptChild((Element)n);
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

        protected override double NaturalHeight(double width)
        {
            View c = Content;
            return (c != null && c.IsVisible ? c.Measure(width - Padding.HorizontalThickness, double.PositiveInfinity).Height : 0) + Padding.VerticalThickness;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            View c = Content;
            if (c != null)
                c.Layout(new Rectangle(Padding.Left + c.Margin.Left, Padding.Top + c.Margin.Top,
                    Math.Max(0, width - Padding.HorizontalThickness - c.Margin.HorizontalThickness),
                    Math.Max(0, height - Padding.VerticalThickness - c.Margin.VerticalThickness)));
        }
    }

    /// <summary>A view whose Content may be taller than the room it has.</summary>
    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) =>
            {
                ((Element)b).ReleaseChild((Element)o);
                ((Element)b).AdoptChild((Element)n);
            });

        public View Content { get { return (View)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        /// <summary>
        /// Orientation is stored but never read, so content always scrolls vertically, unlike
        /// Xamarin.Forms, where Horizontal and Both let content grow wider than the view.
        /// </summary>
        public ScrollOrientation Orientation { get; set; }

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                if (Content != null)
                    yield return Content;
            }
        }

        protected override double NaturalHeight(double width)
        {
            View c = Content;
            return c != null ? c.Measure(width, double.PositiveInfinity).Height + Padding.VerticalThickness : 0;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            View c = Content;
            if (c == null)
                return;
            double inner = width - Padding.HorizontalThickness;
            double h = Math.Max(height - Padding.VerticalThickness, c.Measure(inner, double.PositiveInfinity).Height);
            c.Layout(new Rectangle(Padding.Left, Padding.Top, inner, h));
        }
    }
}
