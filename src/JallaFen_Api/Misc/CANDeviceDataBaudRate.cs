/*
 * Data rates tagged with time quanta per bit, where rate times quanta is always 20 million, for
 * example 2M × 10.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CANDeviceDataBaudRate : byte
    {
        [CANBaudRateProperties(20)]
        Rate1M,
        [CANBaudRateProperties(10)]
        Rate2M,
        [CANBaudRateProperties(5)]
        Rate4M
    }
}
