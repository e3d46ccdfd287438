/*
 * Four analogue output channels, AOUT0 to AOUT3, with byte as the underlying type.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum AnalogueOutputChannelId : byte
    {
        AOUT0,
        AOUT1,
        AOUT2,
        AOUT3
    }
}
