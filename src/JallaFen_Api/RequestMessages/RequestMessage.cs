using System.IO;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Request sent to the device; the device answers it with one frame of the same message id
    /// </summary>
    public abstract class RequestMessage
    {
        public abstract MessageId MessageId { get; }

        public byte[] GetPayload()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                    Write(writer);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Sends the request through the port; nothing is sent without a port
        /// </summary>
        public void SendTo(IPort port)
        {
            port?.Send(this);
        }

        protected virtual void Write(BinaryWriter writer)
        {
        }
    }
}
