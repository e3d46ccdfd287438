/*
 * Channel model flag that marks a wrong SENT channel binding.
 */
namespace TorvoTo.JallaFen.App.Models.AnalogueChannels
{
    public interface IAnalogueChannelModel
    {
        bool WrongSENTChannelBinding { get; set; }
    }
}
