/*
 * Base for ports that adds request tracking on top of a subclass's byte transport. Send records
 * each request's id with a deadline and then writes the encoded frame. Received bytes pass through
 * one shared FrameCodec, and each decoded frame removes one pending entry with its id before it is
 * raised as a response. A timer started by the first Send checks every 100 ms for entries past
 * their deadline and reports them. Closing disposes the timer and drops all pending entries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    /// <summary>
    /// Port that matches the answers of the device to the pending requests and reports requests left unanswered
    /// </summary>
    public abstract class Port : IPort
    {
        private readonly List<(MessageId MessageId, DateTime Deadline)> pendingRequests = new List<(MessageId, DateTime)>();
        private readonly FrameCodec codec = new FrameCodec();
        private Timer timeoutTimer;

        public event Action<ResponseMessage> ResponseReceived;

        /// <summary>
        /// Raised with the message id of a request that was not answered in time
        /// </summary>
        public event EventHandler<MessageId> ResponseTimeout;

        public event Action Disconnected;

        public TimeSpan ResponseTimeoutInterval { get; set; } = TimeSpan.FromSeconds(2);

        public abstract string PortName { get; }

        public abstract bool IsConnected { get; }

        public void Send(RequestMessage message)
        {
            lock (pendingRequests)
            {
                timeoutTimer ??= new Timer(_ => CheckTimeouts(), null, 100, 100);
                // The entry is added before the frame is written so that a fast answer still finds
                // it. Example: with the default 2 s interval, a request sent at time t expires at
                // t + 2 s and is reported by the first timer tick after that.
                pendingRequests.Add((message.MessageId, DateTime.UtcNow + ResponseTimeoutInterval));
            }

            Write(FrameCodec.Encode(message.MessageId, message.GetPayload()));
        }

        public abstract void Disconnect();

        protected abstract void Write(byte[] frame);

        /// <summary>
        /// Decodes the received bytes; each completed frame answers the oldest pending request of its id and is raised
        /// </summary>
        protected void OnDataReceived(byte[] data, int count)
        {
            foreach (var (messageId, payload) in codec.Decode(data, count))
            {
                lock (pendingRequests)
                {
                    // FindIndex takes the first, and so the oldest, entry with the id, which means
                    // two requests with the same id are matched in sending order. A frame with no
                    // pending entry is still raised.
                    var index = pendingRequests.FindIndex(request => request.MessageId == messageId);
                    if (index >= 0)
                        pendingRequests.RemoveAt(index);
                }

                ResponseReceived?.Invoke(ResponseMessage.Decode(messageId, payload));
            }
        }

        protected void OnDisconnected()
        {
            lock (pendingRequests)
            {
                timeoutTimer?.Dispose();
                // Pending entries are dropped here, so they are not reported through
                // ResponseTimeout after closing.
                pendingRequests.Clear();
            }

            Disconnected?.Invoke();
        }

        private void CheckTimeouts()
        {
            var now = DateTime.UtcNow;
            List<(MessageId MessageId, DateTime Deadline)> expired;
            lock (pendingRequests)
            {
                // Expired entries are copied and removed under the lock, then reported outside it,
                // so a slow handler does not hold up Send or the handling of incoming frames.
                expired = pendingRequests.FindAll(request => request.Deadline <= now);
                pendingRequests.RemoveAll(request => request.Deadline <= now);
            }

            foreach (var request in expired)
                ResponseTimeout?.Invoke(this, request.MessageId);
        }
    }
}
