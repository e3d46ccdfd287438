/*
 * Arbitration rates tagged with time quanta per bit, where rate times quanta is always 5 million,
 * for example 250k × 20. Rate1M excludes the 1M data rate.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CANDeviceArbitrationBaudRate : byte
    {
        [CANBaudRateProperties(40)]
        Rate125k,
        [CANBaudRateProperties(20)]
        Rate250k,
        [CANBaudRateProperties(10)]
        Rate500k,
        [CANBaudRateProperties(5)]
        [CANArbitrationBaudRateProperties(CANDeviceDataBaudRate.Rate1M)]
        Rate1M
    }
}
