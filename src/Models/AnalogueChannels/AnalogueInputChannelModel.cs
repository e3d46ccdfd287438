using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.App.Models.AnalogueChannels
{
  /// <summary>
  /// Represents a single analogue input channel. This class stores results fetched from SENT frames including configuration parameters which were fetched
  /// from last loaded file. It does not use these parameters to configure hardware.
  /// </summary>
  public class AnalogueInputChannelModel : AnalogueInputChannel, IAnalogueChannelModel
  {
    #region Backing fields.
    /// <summary>
    /// Stores information whether SENT Channel is set to the right one.
    /// </summary>
    private bool wrongSENTChannelBinding;
    #endregion
    #region Properties
    /// <summary>
    /// Gets or  sets SENT Channel correct binding state.
    /// </summary>
    public bool WrongSENTChannelBinding
    {
      // This setter raises no property change notification, unlike the flag on the output channel
      // model. A new value here does not notify views bound through ModelBase change events.
      get => wrongSENTChannelBinding;
      set => wrongSENTChannelBinding = value;
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Creates a new instance of AnalogueInputChannelModel class.
    /// </summary>
    /// <param name="id">Channel Id.</param>
    public AnalogueInputChannelModel(AnalogueInputChannelId id) : base(id)
    {
    }
    #endregion
  }
}
