namespace TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback
{
    public enum PlaybackControllerLogFileLoadingState
    {
        NotLoaded,

        Loading,

        Loaded
    }

    public enum PlaybackControllerPlaybackState
    {
        NoPlayback,

        PlaybackInProgress,

        PlaybackSuccess,

        PlaybackError
    }
}
