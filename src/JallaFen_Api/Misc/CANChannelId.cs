/*
 * The single defined CAN channel. Its value 0 is the one-byte payload of CAN channel requests.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CANChannelId : byte
    {
        [Display(Name = "CAN channel 0")]
        Ch0
    }
}
