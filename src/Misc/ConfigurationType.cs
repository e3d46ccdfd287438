/*
 * A flag set naming configuration areas, with each value a distinct power of two so that several
 * can be combined.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using System;

    [Flags]
    public enum ConfigurationType
    {
        None = 0,

        SENTChannelsConfiguration = 1,

        AnalogueInputChannelsConfiguration = 2,

        AnalogueOutputChannelsConfiguration = 4,

        EthernetInterfaceConfiguration = 8,

        CANInterfaceConfiguration = 16,

        /// <summary>
        /// All combines every area flag, and None is zero.
        /// </summary>
        All = SENTChannelsConfiguration | AnalogueInputChannelsConfiguration | AnalogueOutputChannelsConfiguration | EthernetInterfaceConfiguration | CANInterfaceConfiguration
    }
}
