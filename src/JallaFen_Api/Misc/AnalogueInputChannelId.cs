/*
 * Four analogue input channels, AIN0 to AIN3, with byte as the underlying type.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum AnalogueInputChannelId : byte
    {
        AIN0,
        AIN1,
        AIN2,
        AIN3
    }
}
