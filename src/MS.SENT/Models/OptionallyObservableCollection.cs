/*
 * Holds items in a plain list but batches change notifications. Add and AddRange store each item
 * both in the list and in a pending list. A 250 ms timer later raises one Add notification for
 * everything pending, then a Count property change. The timer tick and Clear both run on the WPF
 * dispatcher through Invoke. While BlockUpdateEvents is set, notifications are held back and
 * pending items keep accumulating; all of them are reported on the first tick after it is cleared.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using JetBrains.Annotations;
using Application = System.Windows.Application;

namespace MS.SENT.Models
{
    public class OptionallyObservableCollection<T> : List<T>, INotifyCollectionChanged, INotifyPropertyChanged, System.Collections.IEnumerable, IEnumerable<T>
    {
        private Timer _timer;

        public OptionallyObservableCollection() : base(10000)
        {
            // An empty handler lets CollectionChanged be invoked without a null check.
            CollectionChanged = (sender, e) => { };
            _list = new List<T>();

            _timer = new Timer(250);
            _timer.Elapsed += (sender, e) =>
            {
                // System.Timers.Timer fires on a thread-pool thread, and Invoke blocks it until
                // the UI thread has run the tick. When there is no Application, the tick does
                // nothing and pending items stay queued.
                Application.Current?.Dispatcher?.Invoke(() => { this.OnDataReadTimerElapsed(); });
            };
            _timer.Start();
        }

        public new void AddRange(IEnumerable<T> items)
        {
            // Copying first means a lazy sequence is enumerated only once, so both lists receive
            // the same items.
            items = new List<T>(items);
            base.AddRange(items);

            _list.AddRange(items);
        }

        /// <summary>
        /// Add, AddRange and Clear hide the List&lt;T&gt; members rather than override them. Calls
        /// made through a List&lt;T&gt; reference skip the pending list and the notifications.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);

            _list.Add(item);
        }
 
        public new void Clear()
        {
            Application.Current?.Dispatcher?.Invoke(() =>
            {
                this.OnClear();
            });
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public bool BlockUpdateEvents { get => _blockUpdateEvents; set => _blockUpdateEvents = value; }

        private void OnDataReadTimerElapsed()
        {
            if (BlockUpdateEvents)
                return;

            // Raised on every unblocked tick, even when nothing is pending, in which case the Add
            // carries an empty list. Pending items are copied before _list is cleared, so handlers
            // keep their own list.
            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<T>(_list)));

            _list.Clear();
            OnPropertyChanged("Count");
        }

        private void OnClear()
        {
            base.Clear();
            // Clearing the pending list here stops items added but not yet reported from appearing
            // in an Add after the Reset.
            _list.Clear();
            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged("Count");
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Enumerates by index against the live Count, so items added during enumeration on the
            // same thread are included.
            for (var z = 0; z < this.Count; z++)
            {
                yield return this[z];
            }
        }   

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private List<T> _list;
        private bool _blockUpdateEvents = false;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
