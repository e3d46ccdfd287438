using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Number of time quanta of one bit at a CAN baud rate
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CANBaudRatePropertiesAttribute : Attribute
    {
        public int TimeQuantaCount { get; }

        public CANBaudRatePropertiesAttribute(int timeQuantaCount)
        {
            TimeQuantaCount = timeQuantaCount;
        }
    }
}
