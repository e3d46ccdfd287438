/*
 * A CAN identifier together with its extended-id, CAN FD and bit-rate-switch flags. Every setter
 * goes through ModelBase.OnPropertyChanged, so observers are notified only when a value actually
 * differs.
 */
using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    /// <summary>
    /// CAN identifier and the frame format used with it
    /// </summary>
    [DataContract]
    public class CANIdData : ModelBase
    {
        private uint id;
        private bool useExtendedId;
        private bool useCANFD;
        private bool bitRateSwitch;

        [DataMember]
        public uint Id
        {
            get => id;
            set => OnPropertyChanged(ref id, value);
        }

        [DataMember]
        public bool UseExtendedId
        {
            get => useExtendedId;
            set => OnPropertyChanged(ref useExtendedId, value);
        }

        [DataMember]
        public bool UseCANFD
        {
            get => useCANFD;
            set => OnPropertyChanged(ref useCANFD, value);
        }

        [DataMember]
        public bool BitRateSwitch
        {
            get => bitRateSwitch;
            set => OnPropertyChanged(ref bitRateSwitch, value);
        }

        /// <summary>
        /// Copies through the setters rather than replacing the object, so existing bindings to
        /// this instance keep working. PropertyChanged fires only for the fields whose value
        /// differs.
        /// </summary>
        public void CopyFrom(CANIdData data)
        {
            Id = data.Id;
            UseExtendedId = data.UseExtendedId;
            UseCANFD = data.UseCANFD;
            BitRateSwitch = data.BitRateSwitch;
        }
    }
}
