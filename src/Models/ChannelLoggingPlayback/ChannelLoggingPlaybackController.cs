using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Misc;
using DevExpress.Mvvm.Native;

namespace TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback
{
  #region Enums
  /// <summary>
  /// Functioal state of playback controller.
  /// </summary>
  public enum PlaybackControllerPlaybackState
  {
    /// <summary>
    /// No playback requested.
    /// </summary>
    NoPlayback = 0,
    /// <summary>
    /// Playback is in progress.
    /// </summary>
    PlaybackInProgress = 1,
    /// <summary>
    /// Playback ended successfully.
    /// </summary>
    PlaybackSucceeded = 2,
    /// <summary>
    /// Playback failed with error.
    /// </summary>
    PlaybackFailed = 3,
  }
  /// <summary>
  /// Denotes current log files loading state.
  /// </summary>
  public enum PlaybackControllerLogFileLoadingState
  {
    /// <summary>
    /// Log files vere not loaded.
    /// </summary>
    NotLoaded = 0,
    /// <summary>
    /// Log files loading in progress.
    /// </summary>
    Loading = 1,
    /// <summary>
    /// Log files were loaded.
    /// </summary>
    Loaded = 2,
  }
  #endregion

  /// <summary>
  /// Represents a single channel log playback controller. This class stores playback state for SENT data and
  /// is responsible for loading log files and playing them to given channels.
  /// </summary>
  public class ChannelLoggingPlaybackController : ModelBase, IDisposable, ISendMessageRequester
  {
    #region Backing fields
    /// <summary>
    /// Log files loading state.
    /// </summary>
    private PlaybackControllerLogFileLoadingState logFileLoadingState;
    /// <summary>
    /// PLayback state.
    /// </summary>
    private PlaybackControllerPlaybackState playbackState;
    /// <summary>
    /// Playback progress percent.
    /// </summary>
    private int playbackPercent;
    /// <summary>
    /// Update timer for checking state of playback.
    /// </summary>
    private Timer updateTimer;
    /// <summary>
    /// Channels for playback control.
    /// </summary>
    private readonly Dictionary<ChannelId, bool> channelPlaybackSelection;
    /// <summary>
    /// Available log files.
    /// </summary>
    private readonly ObservableCollection<PlaybackControllerLogFileEntry> logFileEntries;
    /// <summary>
    /// Represents playback controller support status.
    /// </summary>
    private bool playbackAllowed = true;
    #endregion

    #region Events
    /// <summary>
    /// Raises when interconnection requests some message to be send to connected hardware.
    /// </summary>
    public event Action<RequestMessage> SendMessageRequest;
    #endregion

    #region Properties
    /// <summary>
    /// Gets collection of channels which were selected for playback.
    /// </summary>
    public Dictionary<ChannelId, bool> ChannelPlaybackSelection => channelPlaybackSelection;
    /// <summary>
    /// Validates if at least one SENT channel is selected for playback.
    /// </summary>
    public bool AnySENTChannelSelected => channelPlaybackSelection.Values.Any(selectionValue => selectionValue);
    /// <summary>
    /// Playback controlelr's log file loading state.
    /// </summary>
    public PlaybackControllerLogFileLoadingState LogFileLoadingState
    {
      get => logFileLoadingState;
      private set => OnPropertyChanged(ref logFileLoadingState, value);
    }
    /// <summary>
    /// Payback state.
    /// </summary>
    public PlaybackControllerPlaybackState PlaybackState
    {
      get => playbackState;
      private set => OnPropertyChanged(ref playbackState, value);
    }
    /// <summary>
    /// Percent of playback status.
    /// </summary>
    public int PlaybackPercent
    {
      get => playbackPercent;
      // Out-of-range values are pinned rather than rejected. For example, 130 becomes 100 and -5
      // becomes 0.
      set => OnPropertyChanged(ref playbackPercent, value.Clamp(0, 100));
    }
    /// <summary>
    /// Number of log files present on harware.
    /// </summary>
    public ushort LogFilesCount
    {
      set
      {
        // A count arriving outside a refresh is dropped. This includes a late reply after Clear,
        // which then cannot repopulate the list.
        if (logFileLoadingState != PlaybackControllerLogFileLoadingState.Loading)
          //return when log files are not being loaded at the time.
          return;
        // The old list is cleared before rebuilding, so a new count replaces entries rather than
        // appending. A count of 3 gives indexes 0, 1 and 2. A count of 0 leaves the list empty but
        // still marks it Loaded.
        logFileEntries.Clear();
        for(ushort fileIndex = 0; fileIndex < value; ++fileIndex)
        {
          logFileEntries.Add(new PlaybackControllerLogFileEntry(fileIndex));
        }
        // State changes only after all entries exist, so observers of Loaded see the complete
        // list.
        LogFileLoadingState = PlaybackControllerLogFileLoadingState.Loaded;
      }
    }
    /// <summary>
    /// True when controller supports playback. False when hardware reported that playback feature is not supported.
    /// </summary>
    public bool PlaybackAllowed
    {
      get => playbackAllowed;
      set => OnPropertyChanged(ref playbackAllowed, value);
    }
    /// <summary>
    /// Log file entries loaded from controller hardware.
    /// </summary>
    public ObservableCollection<PlaybackControllerLogFileEntry> LogFileEntries => logFileEntries;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new instance of ChannelLoggingPlaybackController.
    /// </summary>
    /// <param name="usedSENTChannels">List of SENT channels used with given hardware version.</param>
    public ChannelLoggingPlaybackController(IEnumerable<ChannelId> usedSENTChannels)
    {
      logFileEntries = new ObservableCollection<PlaybackControllerLogFileEntry>();
      channelPlaybackSelection = new Dictionary<ChannelId, bool>();
      // Add throws on a duplicate channel id, so the given channels must be distinct.
      usedSENTChannels.ForEach(e =>
      {
        // by default playback is turned off for every channel.
        channelPlaybackSelection.Add(e, false);
      });
      // AnySENTChannelSelected is computed with no backing field, so bindings learn of it only
      // through explicit notifications like this one.
      InvokePropertyChanged(nameof(AnySENTChannelSelected));
      // AutoReset repeats the progress request every 250 ms until the timer is stopped by
      // FinishPlayback, Clear or Dispose.
      updateTimer = new Timer(250)
      {
        AutoReset = true
      };
      updateTimer.Elapsed += OnUpdateTimerHandler;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Starts log file index refreshing procedure.
    /// </summary>
    public void RefreshLogFilesList()
    {
      // This guard prevents a second count request while one is pending. If no reply comes, the
      // state stays Loading until Clear.
      if (LogFileLoadingState == PlaybackControllerLogFileLoadingState.Loading)
        //return when log files are already being loaded.
        return;
      // set controller state as loading until we receive response from hardware with total number of log files.
      LogFileLoadingState = PlaybackControllerLogFileLoadingState.Loading;
      // request log files count from hardware.
      SendMessageRequest?.Invoke(new SENTReadFileCountRequestMessage());
    }
    /// <summary>
    /// Starts playback procedure for given controller.
    /// </summary>
    /// <param name="logFileIndex">Index of file which should be played.</param>
    public void StartPlayback(ushort logFileIndex)
    {
      // The in-progress check blocks a second start request while the hardware is already playing.
      // Starting with no channel selected is ignored.
      if (!PlaybackAllowed || PlaybackState == PlaybackControllerPlaybackState.PlaybackInProgress || !AnySENTChannelSelected)
      {
        // playback is set to be in progress. return when we started playback before and it was reported ot be running or when playback is not supported.
        return;
      }
      // Switching to in-progress before sending makes any repeated call return at the guard above.
      PlaybackPercent = 0;
      PlaybackState = PlaybackControllerPlaybackState.PlaybackInProgress;
      // get channels for playback.
      var playedChannels =
        channelPlaybackSelection
        .Where(x => x.Value)
        .Select(x => x.Key)
        .ToHashSet();
      // The selection is copied into a new set, so toggling channels afterwards does not alter
      // this request.
      var request = new SENTStartPlaybackRequestMessage()
      {
        ChannelsWithEnabledPlayback = playedChannels,
        FileIndex = logFileIndex,
      };
      // start player.
      SendMessageRequest?.Invoke(request);
      // Polling starts after the start request has been raised. The status request below then
      // gives one immediate reading.
      updateTimer.Start();
      // request status in order to refresh playback status.
      SendMessageRequest?.Invoke(new SENTReadStatusRequestMessage());
    }
    /// <summary>
    /// Finishes playback procedure.
    /// </summary>
    /// <param name="success">Information whether playback was successful.</param>
    public void FinishPlayback(bool success)
    {
      // Only a running playback can finish, so a repeated or late call cannot overwrite an earlier
      // succeeded or failed result.
      if (PlaybackState != PlaybackControllerPlaybackState.PlaybackInProgress)
        //playback is not currently in progress. return.
        return;
      // stop timer before controller state change to end check loop.
      updateTimer.Stop();
      // set playback finish state.
      PlaybackState = success ? PlaybackControllerPlaybackState.PlaybackSucceeded : PlaybackControllerPlaybackState.PlaybackFailed;
    }

    /// <summary>
    /// Clears playback controllr state.
    /// </summary>
    public void Clear()
    {
      // stop controller from cyckling.
      updateTimer.Stop();
      // Leaving Loading here means a count reply still in flight is ignored by LogFilesCount.
      LogFileLoadingState = PlaybackControllerLogFileLoadingState.NotLoaded;
      // set controller state as no playback.
      PlaybackState = PlaybackControllerPlaybackState.NoPlayback;
      PlaybackPercent = 0;
      LogFileEntries.Clear();
    }

    /// <summary>
    /// Finalizes controller instance.
    /// </summary>
    public void Dispose()
    {
      // Clear also stops the timer before the handler is detached and the timer disposed.
      Clear();
      updateTimer.Elapsed -= OnUpdateTimerHandler;
      updateTimer.Dispose();
    }

    // handler for update timer when playback is in progress.
    private void OnUpdateTimerHandler(object sender, ElapsedEventArgs e)
    {
      // This runs on a thread-pool thread every 250 ms, so subscribers receive these requests off
      // the UI thread.
      SendMessageRequest?.Invoke(new SENTPlaybackProgressRequestMessage());
    }
    #endregion
  }
}
