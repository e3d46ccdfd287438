/*
 * A plain serialisable snapshot of the CAN settings, with no change notification.
 * CANInterface.GetConfiguration fills it with copies, and CANInterface.SetConfiguration copies it
 * back into the live model.
 */
using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ThirdParty;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    /// <summary>
    /// Configuration of the CAN interface
    /// </summary>
    [DataContract]
    public class CANConfiguration
    {
        [DataMember]
        public CANIdData RXIdData { get; set; }

        [DataMember]
        public CANIdData TXIdData { get; set; }

        /// <summary>
        /// The keys are SENT channel ids. SetConfiguration looks each key up in the interface's own
        /// dictionary, so every key must exist there.
        /// </summary>
        [DataMember]
        public SerializableDictionary<ChannelId, CANIdData> AlternativeCANIds { get; set; }

        [DataMember]
        public CANProtocolType ProtocolType { get; set; }

        [DataMember]
        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; }

        [DataMember]
        public CANSamplePoint ArbitrationSamplePoint { get; set; }

        [DataMember]
        public CANDeviceDataBaudRate DataBaudRate { get; set; }

        [DataMember]
        public CANSamplePoint DataSamplePoint { get; set; }
    }
}
