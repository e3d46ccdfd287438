/*
 * Pulse-level error causes with display names: a nibble value out of range, a pulse too short, or
 * a pulse too long.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    public enum FrameErrorCode : byte
    {
        [Display(Name = "Nibble out of range")]
        NibbleOutOfRange,
        [Display(Name = "Pulse too short")]
        PulseTooShort,
        [Display(Name = "Pulse too long")]
        PulseTooLong
    }
}
