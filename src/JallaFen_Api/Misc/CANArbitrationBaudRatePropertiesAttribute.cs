using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Data baud rates that cannot be combined with an arbitration baud rate
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CANArbitrationBaudRatePropertiesAttribute : Attribute
    {
        public CANDeviceDataBaudRate[] NotAllowedDataBaudRates { get; }

        public CANArbitrationBaudRatePropertiesAttribute(params CANDeviceDataBaudRate[] notAllowedDataBaudRates)
        {
            NotAllowedDataBaudRates = notAllowedDataBaudRates;
        }
    }
}
