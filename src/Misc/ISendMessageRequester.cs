/*
 * Lets a source raise requests for a request message to be sent.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using TorvoTo.JallaFen.Api.RequestMessages;

    using System;

    public interface ISendMessageRequester
    {
        event Action<RequestMessage> SendMessageRequest;
    }
}
