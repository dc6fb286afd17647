/*
 * Small shared helpers: a tolerance comparison for doubles and floats, a base class that raises
 * PropertyChanged only when a value really changes, and an ObservableCollection that adds many
 * items under a single collection-changed event. ReplaceRange clears and then adds, so a bound
 * list is refreshed once rather than once per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace designIT_Mobile
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Whether two sizes are the same to three decimal places.
        /// </summary>
        public static bool Equals3DigitPrecision(this double Value, double Other)
        {
            // The absolute difference must be under 0.001: 2.4995 and 2.5 differ by 0.0005 and
            // count as equal, while 2.5 and 2.502 do not. NaN never compares equal, because the
            // comparison with NaN is false.
            return Math.Abs(Value - Other) < 0.001;
        }

        public static bool Equals3DigitPrecision(this float Value, float Other)
        {
            return Math.Abs(Value - Other) < 0.001f;
        }
    }
}

namespace designIT_Mobile.Helpers
{
    /// <summary>
    /// The base of the view models and models: raises PropertyChanged when a property is set to a new value.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters need not pass it.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // Uses the type's default equality, so a reference type without an Equals override is
            // compared by reference; an unchanged value returns false and raises nothing.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// An observable collection that adds or replaces many items with one change notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() : base()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            // The input is copied first, so it is enumerated only once and its count gives the
            // start index of the Add event; for example, 3 items added to 5 report index 5.
            List<T> added = new List<T>(collection);
            foreach (T item in added)
                Items.Add(item);
            // Count and Item[] are the property names ObservableCollection reports when its
            // contents change.
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            if (notificationMode == NotifyCollectionChangedAction.Add)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, Count - added.Count));
            else
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            // Clearing Items raises nothing, so the one Reset from AddRange is the only
            // notification.
            Items.Clear();
            AddRange(collection);
        }
    }
}
