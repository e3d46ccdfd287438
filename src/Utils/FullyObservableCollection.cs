/*
 * Raises ItemPropertyChanged whenever an item in the collection raises PropertyChanged, with the
 * collection as sender and only the property name passed on, not the item. Each override that
 * inserts, replaces, removes or clears items moves the subscription along with the item, so items
 * that leave stop forwarding their changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TorvoTo.JallaFen.App.Utils
{
    /// <summary>
    /// Observable collection that also reports the property changes of its items
    /// </summary>
    public class FullyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public event EventHandler<ItemPropertyChangedEventArgs> ItemPropertyChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void SetItem(int index, T item)
        {
            // The old item is unsubscribed before base.SetItem overwrites it at this index.
            this[index].PropertyChanged -= Item_PropertyChanged;
            base.SetItem(index, item);
            item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Unsubscribes while the items are still enumerable, before base.ClearItems empties
            // the collection.
            foreach (T item in this)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
            base.ClearItems();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(this, new ItemPropertyChangedEventArgs(e.PropertyName));
        }
    }
}
