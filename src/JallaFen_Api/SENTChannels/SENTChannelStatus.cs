namespace TorvoTo.JallaFen.Api.SENTChannels
{
    /// <summary>
    /// Run state of a SENT channel reported by the device
    /// </summary>
    public class SENTChannelStatus
    {
        public bool Running { get; set; }

        public bool Logging { get; set; }

        public bool Replaying { get; set; }
    }
}
