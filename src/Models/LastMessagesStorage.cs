/*
 * Keeps a queue of recent messages, optionally capped at 5000 entries, and counts every message
 * added since the last Clear. AddMessage trims the queue, enqueues, updates the counter and then
 * raises MessageAdded, so handlers see the message already stored.
 */
#region Using Directives

using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Utils;
using System;
using System.Linq;

#endregion

namespace TorvoTo.JallaFen.App.Models;

public class LastMessagesStorage<T> : ModelBase, IDisposable where T : Message
{
    #region Constants

    private const int MessagesMaxCapacity = 5000;

    #endregion

    #region Private Fields

    private bool _maxCapacityEnabled;
    private uint _totalReceivedMessagesNum;

    #endregion

    #region Events

    public event Action<T> MessageAdded;

    #endregion

    #region Public Properties

    public bool MaxCapacityEnabled
    {
        get => _maxCapacityEnabled;
        set => OnPropertyChanged(ref _maxCapacityEnabled, value);
    }

    public ObservableQueue<T> Messages { get; }

    public uint TotalReceivedMessagesNum
    {
        get => _totalReceivedMessagesNum;
        private set => OnPropertyChanged(ref _totalReceivedMessagesNum, value);
    }

    #endregion

    #region Constructors

    public LastMessagesStorage()
    {
        Messages = new ObservableQueue<T>();
    }

    #endregion

    #region Public Methods

    public void AddMessage(T message)
    {
        if (_maxCapacityEnabled)
        {
            // Leaves at most 4999 entries before the new one lands: with 5000 queued this is 1,
            // with 5200 (cap just switched on) it is 201, and below 5000 it clamps to 0.
            var maxNumMessages = Math.Max(0, Messages.Count() - MessagesMaxCapacity + 1);
            Messages.MultipleThrowAwayDequeue(maxNumMessages);
        }

        Messages.Enqueue(message);

        // Trimmed messages stay counted; only Clear resets this.
        TotalReceivedMessagesNum++;

        MessageAdded?.Invoke(message);
    }

    public void Clear()
    {
        Messages.Clear();

        TotalReceivedMessagesNum = 0;
    }

    public void Dispose()
    {
        Messages.Dispose();
    }

    #endregion
}
