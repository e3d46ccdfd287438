using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// Frame received from the device. Frames that carry nothing but an acknowledgement are plain ResponseMessages.
    /// </summary>
    public class ResponseMessage
    {
        private static readonly Dictionary<MessageId, Type> ResponseTypes =
            typeof(ResponseMessage).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(ResponseMessage)) && !type.IsAbstract)
                .ToDictionary(type => ((ResponseMessage)Activator.CreateInstance(type)).MessageId);

        private MessageId messageId;

        public virtual MessageId MessageId => messageId;

        /// <summary>
        /// Decodes the payload of a frame into the response of its message id
        /// </summary>
        public static ResponseMessage Decode(MessageId messageId, byte[] payload)
        {
            var response = ResponseTypes.TryGetValue(messageId, out var type)
                ? (ResponseMessage)Activator.CreateInstance(type)
                : new ResponseMessage { messageId = messageId };

            using (var reader = new BinaryReader(new MemoryStream(payload)))
                response.Read(reader);

            return response;
        }

        protected virtual void Read(BinaryReader reader)
        {
        }
    }
}
