using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Timers;

namespace TorvoTo.JallaFen.App.Models.AnalogueChannels
{
  /// <summary>
  /// Represents a single analogue output channel. This class stores results fetched from harware including configuration
  /// parameters which were fetched from SENT files and were used to configure hardware, as well as is responsible for storing
  /// info whether data was actually send to the hardware.
  /// </summary>
  public class AnalogueOutputChannelModel : AnalogueOutputChannel, IAnalogueChannelModel, IDisposable
  {
    #region Backing fields.
    /// <summary>
    /// Used for timed refreshment of forced ouput value written.
    /// </summary>
    private Timer valueWrittenTimer;
    /// <summary>
    /// Stores informatin whether forced output value was written to harware.
    /// </summary>
    private bool forceOutputValueWrittenMesssageShown;
    /// <summary>
    /// Stores information whether SENT Channel is set to the right one.
    /// </summary>
    private bool wrongSENTChannelBinding;
    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets SENT Channel correct binding state.
    /// </summary>
    public bool WrongSENTChannelBinding
    {
      get => wrongSENTChannelBinding;
      set => wrongSENTChannelBinding = value;
    }
    /// <summary>
    /// Gets or sets value which informs whether forced output value was written after force output request.
    /// </summary>
    public bool ForceOutputWrittenMessageShown
    {
      get => forceOutputValueWrittenMesssageShown;
      set
      {
        OnPropertyChanged(ref forceOutputValueWrittenMesssageShown, value);
        // Only a true value arms the timer. Stop followed by Start restarts the countdown, so
        // repeated writes keep the message up for 3500 ms after the latest one.
        if (value)
        {
          // hide message after some interval.
          valueWrittenTimer.Stop();
          valueWrittenTimer.Start();
        }
      }
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of AnalogueOutputChannelModel class.
    /// </summary>
    /// <param name="id">Channel Id.</param>
    public AnalogueOutputChannelModel(AnalogueOutputChannelId id) : base(id)
    {
      // Elapsed runs on a thread-pool thread, so the property change raised by the handler comes
      // off the UI thread.
      valueWrittenTimer = new Timer(3500);
      valueWrittenTimer.Elapsed += OnValueWrittenTimerElapsed;
    }
    #endregion
    #region Methods

    /// <summary>
    /// Finalizes created analogue output channel instance.
    /// </summary>
    public void Dispose()
    {
      valueWrittenTimer.Stop();
      // Detaching the handler keeps a stopped timer from calling back into this model after
      // disposal.
      valueWrittenTimer.Elapsed -= OnValueWrittenTimerElapsed;
    }
    private void OnValueWrittenTimerElapsed(object sender, ElapsedEventArgs e)
    {
      // Writing false does not re-arm the timer, so this does not restart the countdown.
      ForceOutputWrittenMessageShown = false;
    }
    #endregion
  }
}
