using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Part of an analogue input configuration that is read or written
    /// </summary>
    public enum ADCConfigOperation : byte
    {
        [Display(Name = "SENT channel binding")]
        BindSENTChannel,
        [Display(Name = "Input multiplier")]
        Multiplier
    }
}
