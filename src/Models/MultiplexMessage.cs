/*
 * Holds one editable multiplex entry for a buffer slot, with change notification on each property,
 * and checks its ID and data against a channel's slow channel mode.
 */
#region Using Directives

using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.FrameMessages;

#endregion

namespace TorvoTo.JallaFen.App.Models;

public class MultiplexMessage : ModelBase
{
    #region Private Fields

    private byte _bufferIndex;
    private bool _enabled;
    private bool _enhancedConfig;
    private byte _messageId;
    private ushort _data;

    #endregion

    #region Public Properties

    public byte BufferIndex
    {
        get => _bufferIndex;
        set => OnPropertyChanged(ref _bufferIndex, value);
    }

    public bool Enabled
    {
        get => _enabled;
        set => OnPropertyChanged(ref _enabled, value);
    }

    public bool EnhancedConfig
    {
        get => _enhancedConfig;
        set => OnPropertyChanged(ref _enhancedConfig, value);
    }

    public byte MessageId
    {
        get => _messageId;
        set => OnPropertyChanged(ref _messageId, value);
    }

    public ushort Data
    {
        get => _data;
        set => OnPropertyChanged(ref _data, value);
    }

    #endregion

    #region Constructors

    public MultiplexMessage(byte index)
    {
        BufferIndex = index;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The limits depend on both EnhancedConfig and the channel: only when both select enhanced
    /// 8-bit mode is the ID limited to 15, while every other combination, including EnhancedConfig
    /// on a channel in another mode, limits the data to 4095, the largest 12-bit value.
    /// </summary>
    public bool IsValid(SENTChannel channel)
    {
        if (EnhancedConfig && channel.SlowChannelMode == SlowChannelMode.Enhanced8Bit)
        {
            if (MessageId > 15 || Data > 65535)
                return false;
        }
        else
        {
            if (MessageId > 255 || Data > 4095)
                return false;
        }

        return true;
    }

    #endregion
}
