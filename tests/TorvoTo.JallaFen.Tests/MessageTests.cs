/*
 * Decodes hand-built payloads into SENT fast-frame answers. A good frame must carry no error code,
 * while an error frame must yield its error type, code and received CRC.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class MessageTests
    {
        [Fact]
        public void ErrorFrameDecodesItsErrorCodeAndAGoodFrameNone()
        {
            var fast = Decode<SENTReceivedFastResponseMessage>(0, 0, 1, 9, 9, 0, 3, 0xFF, 3, 1, 2, 15).Message;
            Assert.Equal((false, ChannelId.Ch1, (byte)3, (FrameErrorCode?)null), (fast.IsErrorFrame, fast.ChannelId, fast.Status, fast.ErrorCode));
            Assert.Equal(new byte[] { 1, 2, 15 }, fast.DataNibbles);

            var error = Decode<SENTReceivedFastErrorResponseMessage>(1, 0, 0, 4, 7, (byte)FrameErrorType.Pulse, 0, (byte)FrameErrorCode.PulseTooLong, 0).Message;
            Assert.Equal((true, (byte)4, FrameErrorType.Pulse, (FrameErrorCode?)FrameErrorCode.PulseTooLong), (error.IsErrorFrame, error.CrcReceived, error.ErrorType, error.ErrorCode));
        }

        private static T Decode<T>(params byte[] payload) where T : ResponseMessage, new()
        {
            // A throwaway T supplies the message id, so the check also proves that Decode maps
            // that id back to type T.
            return Assert.IsType<T>(ResponseMessage.Decode(new T().MessageId, payload));
        }
    }
}
