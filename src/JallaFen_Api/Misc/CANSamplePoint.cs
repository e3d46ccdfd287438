/*
 * Sample points, each tagged with a SamplePointProperties value. Percent87_5 is marked as excluded
 * at the 4M data rate.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CANSamplePoint : byte
    {
        [SamplePointProperties(4)]
        Percent75,
        [SamplePointProperties(5)]
        Percent80,
        [SamplePointProperties(8)]
        [ExcludeForDataBaudRates(CANDeviceDataBaudRate.Rate4M)]
        Percent87_5
    }
}
