/*
 * Wraps a Queue and raises CollectionChanged on each enqueue, on each single removal of a batch
 * dequeue, and on clear, so bound views can follow it. Enumeration goes straight to the inner
 * queue, oldest item first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TorvoTo.JallaFen.App.Utils
{
    /// <summary>
    /// Queue that notifies its observers of every item added or removed
    /// </summary>
    public class ObservableQueue<T> : IEnumerable<T>, INotifyCollectionChanged, IDisposable
    {
        private readonly Queue<T> queue = new Queue<T>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Enqueue(T item)
        {
            queue.Enqueue(item);
            // The new item sits at the back, so its index is Count - 1 after enqueueing: a third
            // item is reported at index 2.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, queue.Count - 1));
        }

        /// <summary>
        /// Drops the oldest count items
        /// </summary>
        public void MultipleThrowAwayDequeue(int count)
        {
            // This stops early once the queue is empty, so a count larger than the queue just
            // drops every item; each removal is reported at index 0, the front.
            for (int i = 0; i < count && queue.Count > 0; i++)
            {
                T item = queue.Dequeue();
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, 0));
            }
        }

        public void Clear()
        {
            queue.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Dispose()
        {
            // Because the handlers are dropped first, the clear below raises no Reset.
            CollectionChanged = null;
            queue.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return queue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
