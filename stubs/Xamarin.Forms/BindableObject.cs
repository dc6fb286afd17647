// Stand-in for Xamarin.Forms' BindableObject, BindableProperty, Binding and BindingMode: values held per
// property with defaults and change callbacks, INotifyPropertyChanged notification, BindingContext
// inheritance and two-way bindings through INotifyPropertyChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    /// <summary>A property whose value a BindableObject keeps.</summary>
    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        public bool IsAttached { get; private set; }
        internal BindingPropertyChangedDelegate mPropertyChanged;

        /// <summary>
        /// Unlike Xamarin.Forms, this stub takes no validateValue, coerceValue or propertyChanging
        /// callbacks. It also does not throw on a null name or type, or on a default value that is
        /// not of the return type.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
        {
            if (defaultValue == null && returnType.IsValueType)
                defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DeclaringType = declaringType,
                DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode,
                mPropertyChanged = propertyChanged
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
        {
            BindableProperty p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);
            p.IsAttached = true;
            return p;
        }

        /// <summary>Finds a static field "NameProperty" on the type or its bases.</summary>
        internal static BindableProperty Find(Type type, string name)
        {
            FieldInfo f = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return f?.GetValue(null) as BindableProperty;
        }

        public override string ToString()
        {
            return DeclaringType.Name + "." + PropertyName;
        }
    }

    /// <summary>An object with bindable values, a binding context and PropertyChanged.</summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create("BindingContext", typeof(object), typeof(BindableObject));

        private readonly Dictionary<BindableProperty, object> mValues = new Dictionary<BindableProperty, object>();
        private readonly Dictionary<BindableProperty, BindingBase> mBindings = new Dictionary<BindableProperty, BindingBase>();
        private object mBindingContext;
        private bool mBindingContextSet;

        /// <summary>
        /// No PropertyChanging event exists in this stub, so code that listens for the
        /// PropertyChanging event Xamarin.Forms raises before each change gets nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get { return mBindingContext; }
            set
            {
                mBindingContextSet = true;
                SetBindingContextCore(value);
            }
        }

        internal void InheritBindingContext(object context)
        {
            if (!mBindingContextSet)
                SetBindingContextCore(context);
        }

        private void SetBindingContextCore(object value)
        {
            if (ReferenceEquals(mBindingContext, value))
                return;
            mBindingContext = value;
            foreach (KeyValuePair<BindableProperty, BindingBase> b in new List<KeyValuePair<BindableProperty, BindingBase>>(mBindings))
                b.Value.Apply(this, b.Key, value);
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
            foreach (BindableObject child in LogicalChildrenForContext())
                child.InheritBindingContext(mBindingContext);
        }

        /// <summary>The children that inherit this object's binding context.</summary>
        internal virtual IEnumerable<BindableObject> LogicalChildrenForContext()
        {
            yield break;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == BindingContextProperty)
                return mBindingContext;
            object v;
            return mValues.TryGetValue(property, out v) ? v : property.DefaultValue;
        }

        public bool IsSet(BindableProperty property)
        {
            return mValues.ContainsKey(property);
        }

        public void SetValue(BindableProperty property, object value)
        {
            SetValueCore(property, value, true);
        }

        internal void SetValueCore(BindableProperty property, object value, bool pushToSource)
        {
            if (property == BindingContextProperty)
            {
                BindingContext = value;
                return;
            }
            value = XamlTypeConverter.ConvertTo(value, property.ReturnType);
            object old = GetValue(property);
            mValues[property] = value;
            if (Equals(old, value))
                return;
            BindingBase b;
            if (pushToSource && mBindings.TryGetValue(property, out b))
                b.PushBack(this, property, value);
            property.mPropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void ClearValue(BindableProperty property)
        {
            object old = GetValue(property);
            mValues.Remove(property);
            if (!Equals(old, property.DefaultValue))
            {
                property.mPropertyChanged?.Invoke(this, old, property.DefaultValue);
                OnPropertyChanged(property.PropertyName);
            }
        }

        /// <summary>
        /// A null binding is stored here and then fails when Apply is called on it, whereas
        /// Xamarin.Forms throws ArgumentNullException before changing anything.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            mBindings[targetProperty] = binding;
            binding.Apply(this, targetProperty, mBindingContext);
        }

        public void RemoveBinding(BindableProperty property)
        {
            BindingBase b;
            if (mBindings.TryGetValue(property, out b))
            {
                b.Unapply();
                mBindings.Remove(property);
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default)
        {
            self.SetBinding(targetProperty, new Binding(path, mode));
        }
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }

        internal abstract void Apply(BindableObject target, BindableProperty property, object context);
        internal abstract void PushBack(BindableObject target, BindableProperty property, object value);
        internal abstract void Unapply();
        /// <summary>Reads the bound value from an object, as a picker's ItemDisplayBinding does.</summary>
        internal abstract object Evaluate(object source);
    }

    /// <summary>A binding on a dotted path of the binding context (or of Source), kept in step both ways.</summary>
    public sealed class Binding : BindingBase
    {
        private INotifyPropertyChanged mWatched;
        private PropertyChangedEventHandler mHandler;
        private bool mUpdating;

        public string Path { get; set; }
        public object Source { get; set; }

        public Binding()
        {
            Path = ".";
        }

        /// <summary>
        /// The converter and converterParameter arguments are ignored in this stub, so unlike
        /// Xamarin.Forms no IValueConverter runs on values in either direction.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, object converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = string.IsNullOrEmpty(path) ? "." : path;
            Mode = mode;
            StringFormat = stringFormat;
            Source = source;
        }

        internal override object Evaluate(object source)
        {
            object owner;
            string last;
            object v = Resolve(source, out owner, out last);
            return Format(v);
        }

        private object Format(object v)
        {
            if (StringFormat != null && v != null)
                return string.Format(StringFormat, v);
            return v;
        }

        /// <summary>
        /// Paths are split on dots only. An indexer step such as Items[0], which Xamarin.Forms
        /// resolves, is read here as a member name and gives null.
        /// </summary>
        private object Resolve(object source, out object owner, out string last)
        {
            owner = null;
            last = null;
            if (Path == "." || source == null)
                return source;
            string[] parts = Path.Split('.');
            object cur = source;
            for (int i = 0; i < parts.Length; i++)
            {
                if (cur == null)
                    return null;
                owner = cur;
                last = parts[i];
                if (i == parts.Length - 1)
                    break;
                cur = ReadMember(cur, parts[i]);
            }
            return ReadMember(owner, last);
        }

        private static object ReadMember(object obj, string name)
        {
            if (obj == null)
                return null;
            PropertyInfo p = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.GetIndexParameters().Length == 0)
                return p.GetValue(obj);
            FieldInfo f = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f?.GetValue(obj);
        }

        private BindingMode EffectiveMode(BindableProperty property)
        {
            return Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;
        }

        internal override void Apply(BindableObject target, BindableProperty property, object context)
        {
            Unapply();
            object source = Source ?? context;
            if (source == null)
                return;
            object owner;
            string last;
            object value = Resolve(source, out owner, out last);
            BindingMode mode = EffectiveMode(property);
            if (mode != BindingMode.OneWayToSource)
            {
                mUpdating = true;
                try
                {
                    target.SetValueCore(property, Format(value), false);
                }
                finally
                {
                    mUpdating = false;
                }
            }
            if (mode == BindingMode.OneTime)
                return;
            // Only the object that holds the last path part is watched. Replacing an intermediate
            // object in a path such as A.B therefore does not update the target, unlike
            // Xamarin.Forms, which listens at each step of the path.
            mWatched = owner as INotifyPropertyChanged;
            if (mWatched != null)
            {
                mHandler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == last)
                        Apply(target, property, context);
                };
                mWatched.PropertyChanged += mHandler;
            }
        }

        internal override void PushBack(BindableObject target, BindableProperty property, object value)
        {
            BindingMode mode = EffectiveMode(property);
            if (mUpdating || (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource))
                return;
            object source = Source ?? target.BindingContext;
            object owner;
            string last;
            Resolve(source, out owner, out last);
            if (owner == null || last == null)
                return;
            PropertyInfo p = owner.GetType().GetProperty(last, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.CanWrite)
                p.SetValue(owner, XamlTypeConverter.ConvertTo(value, p.PropertyType));
        }

        internal override void Unapply()
        {
            if (mWatched != null && mHandler != null)
                mWatched.PropertyChanged -= mHandler;
            mWatched = null;
            mHandler = null;
        }
    }
}
