using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Data baud rates at which a sample point cannot be used
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExcludeForDataBaudRatesAttribute : Attribute
    {
        public CANDeviceDataBaudRate[] DataBaudRates { get; }

        public ExcludeForDataBaudRatesAttribute(params CANDeviceDataBaudRate[] dataBaudRates)
        {
            DataBaudRates = dataBaudRates;
        }
    }
}
