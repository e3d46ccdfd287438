/*
 * The error category of a frame, with None for no error. Message writes and reads it as a single
 * byte.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    public enum FrameErrorType : byte
    {
        None,
        [Display(Name = "CRC error")]
        Crc,
        [Display(Name = "Pulse error")]
        Pulse,
        [Display(Name = "Sync error")]
        Sync
    }
}
