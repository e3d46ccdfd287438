/*
 * SENT channels 0 to 3 plus Any and All, the last two marked InternalUsage. Values are cast to a
 * single byte in frames and requests, and serve as dictionary keys.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    public enum ChannelId : byte
    {
        [Display(Name = "Channel 0")]
        Ch0,
        [Display(Name = "Channel 1")]
        Ch1,
        [Display(Name = "Channel 2")]
        Ch2,
        [Display(Name = "Channel 3")]
        Ch3,
        [InternalUsage]
        [Display(Name = "Any channel")]
        Any,
        [InternalUsage]
        [Display(Name = "All channels")]
        All
    }
}
