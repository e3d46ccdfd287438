using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous
{
    /// <summary>
    /// Error reported by the device; its payload is UTF-8 text
    /// </summary>
    public class GeneralErrorResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.GeneralErrorResponse;

        public string ErrorDescription { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            ErrorDescription = System.Text.Encoding.UTF8.GetString(reader.ReadBytes((int)reader.BaseStream.Length));
        }
    }
}
