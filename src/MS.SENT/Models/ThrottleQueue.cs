/*
 * Collects items from any thread in a concurrent queue and hands them to Dequeue subscribers in
 * batches on a System.Threading.Timer. The timer is created without a schedule, so nothing is
 * delivered until DequeueInterval is set, either directly or through the interval constructor.
 * Every later set restarts the timer, using the interval as both delay and period. Dequeue is
 * raised on a thread-pool thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Annotations;
using System.Threading;

namespace MS.SENT.Models
{
    public class ThrottleQueue<T>
    {
        private Timer _timer;
        private ConcurrentQueue<T> _queue;
        private int _dequeueInterval;

        public event EventHandler<IEnumerable<T>> Dequeue;
        
        public int DequeueInterval
        {
            get => _dequeueInterval;

            set
            {
                _dequeueInterval = value;
                ChangeTimerInterval();
            }
        }

        public ThrottleQueue()
        {
            // An empty handler lets TimerTick raise Dequeue without a null check.
            Dequeue = (sender, e) => { };
            _queue = new ConcurrentQueue<T>();
            _timer = new Timer(new TimerCallback(TimerTick));
        }

        public ThrottleQueue(int interval) : this()
        {
            DequeueInterval = interval;
        }

        public void TimerTick(object state)
        {
            // Sized to the current count plus 10. Items enqueued during the loop are also drained,
            // so the list may grow past that size.
            var list = new List<T>(_queue.Count + 10);
            while (true)
            {
                // Drains until the queue is empty. The event fires on every tick, with an empty
                // list if nothing arrived.
                if (!_queue.TryDequeue(out var message)) break;
                list.Add(message);
            }

            Dequeue(this, list);
        }

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);
        }

        public void Clear(T item)
        {
            // A new queue discards pending items, and restarting the timer makes the next batch
            // come a full interval later.
            _queue = new ConcurrentQueue<T>();
            ChangeTimerInterval();
        }

        private void ChangeTimerInterval()
        {
            _timer.Change(TimeSpan.FromMilliseconds(_dequeueInterval), TimeSpan.FromMilliseconds(_dequeueInterval));
        }
    }
}
