/*
 * Contract through which requests reach the device. Decoded answers come back through an event,
 * and the port carries a name.
 */
using System;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    /// <summary>
    /// Connection to the device
    /// </summary>
    public interface IPort
    {
        string PortName { get; }

        event Action<ResponseMessage> ResponseReceived;

        void Send(RequestMessage message);

        void Disconnect();
    }
}
