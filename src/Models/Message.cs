/*
 * A message that exposes its data and a method returning its bytes.
 */
namespace TorvoTo.JallaFen.App.Models
{
    using TorvoTo.JallaFen.Api.Misc;

    public interface IMessage
    {
        byte[] Data { get; }

        byte[] GetBytes();
    }
}
