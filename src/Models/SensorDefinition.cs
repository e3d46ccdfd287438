/*
 * Describes how to pull one scaled value out of frame messages and keeps the last value decoded.
 * ConvertToSensorMessage filters by channel and slow ID, packs nibbles or bytes into a bit array,
 * reads Length bits from StartBit and applies Multiplier and Offset. Every setter that shapes the
 * decoding clears the stored last value, which was decoded under the old settings.
 */
#region Using Directives

using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace TorvoTo.JallaFen.App.Models;

[CsvHelper.Configuration.Attributes.IgnoreBase]
public class SensorDefinition : ModelBase
{
    #region Private Fields

    private string _name;
    private bool _slowChannel;
    private int _slowID;
    private ChannelId _channelID;
    private int _startBit;
    private int _length;
    private Encoding _encoding;
    private double _multiplier;
    private double _offset;
    private string _unit;
    private SensorMessage _lastReceivedSensorMessage;

    #endregion

    #region Public Properties

    public string Name
    {
        get => _name;
        set => OnDataPropertyChanged(ref _name, value);
    }

    public bool SlowChannel
    {
        get => _slowChannel;
        set => OnDataPropertyChanged(ref _slowChannel, value);
    }

    public int SlowId
    {
        get => _slowID;
        set => OnDataPropertyChanged(ref _slowID, value);
    }

    public ChannelId ChannelId
    {
        get => _channelID;
        set => OnDataPropertyChanged(ref _channelID, value);
    }

    public int StartBit
    {
        get => _startBit;
        set => OnDataPropertyChanged(ref _startBit, value);
    }

    public int Length
    {
        get => _length;
        set => OnDataPropertyChanged(ref _length, value);
    }

    public Encoding Encoding
    {
        get => _encoding;
        set => OnDataPropertyChanged(ref _encoding, value);
    }

    public double Multiplier
    {
        get => _multiplier;
        set => OnDataPropertyChanged(ref _multiplier, value);
    }

    public double Offset
    {
        get => _offset;
        set => OnDataPropertyChanged(ref _offset, value);
    }

    public string Unit
    {
        get => _unit;
        set => OnDataPropertyChanged(ref _unit, value);
    }

    [CsvHelper.Configuration.Attributes.Ignore]
    public SensorMessage LastReceivedSensorMessage
    {
        get => _lastReceivedSensorMessage;
        set => OnPropertyChanged(ref _lastReceivedSensorMessage, value);
    }

    #endregion

    #region Constructors

    public SensorDefinition()
    {
        // Defaults read one unscaled bit from any channel; fields are set directly so construction
        // clears nothing.
        _channelID = ChannelId.Any;
        _length = 1;
        _multiplier = 1;
    }

    #endregion

    #region Public Methods

    public SensorMessage ConvertToSensorMessage(Message message)
    {
        // Null for error frames, for a slow definition given anything but a slow message whose
        // FrameMessageId equals SlowId, for a fast definition given a slow message, when either
        // side names ChannelId.All, or when a specific channel differs; ChannelId.Any matches any
        // other.
        if (message.IsErrorFrame
            || (SlowChannel && (!(message is SlowMessage m) || (m.FrameMessageId != SlowId)))
            || (!SlowChannel && (message is SlowMessage))
            || (ChannelId == ChannelId.All) || (message.ChannelId == ChannelId.All)
            || ((ChannelId != ChannelId.Any) && (ChannelId != message.ChannelId)))
            return null;

        byte[] arrayData;
        if (message is FastMessage fastMessage)
        {
            var data = Encoding == Encoding.Reversed ? fastMessage.DataNibbles.Reverse() : fastMessage.DataNibbles;

            var lowNibbles = data.Where((_, i) => i % 2 != 0);
            if (data.Count() % 2 != 0)
                // For an odd number of nibbles, append a zero to make a full byte
                lowNibbles = lowNibbles.Append((byte)0);
            var highNibbles = data.Where((_, i) => i % 2 == 0);

            // Each byte takes an even-index nibble in its low half and the next odd-index nibble
            // in its high half, so bit 0 is the lowest bit of the first nibble. Example: nibbles
            // 1, 2, 3 give bytes 0x21 and 0x03.
            arrayData = lowNibbles.Zip(highNibbles, (x, y) => (byte)((x << 4) | y)).ToArray();
        }
        else
        {
            // Reversed flips the byte order and swaps each byte's nibbles, reversing the nibble
            // order overall.
            if (message is SlowMessage slowMessage)
                arrayData = Encoding == Encoding.Reversed
                    ? slowMessage.Data.Reverse().Select(NibbleSwap).ToArray()
                    : slowMessage.Data;
            else
                throw new ArgumentException("Unsupported message type: " + message.GetType().Name);
        }

        var decodedData = new BitArray(arrayData);
        // Example: two bytes give 16 bits, so StartBit 8 with Length 8 ends at bit 15 and passes,
        // while Length 9 returns null.
        if ((StartBit + Length - 1 >= decodedData.Length) || (StartBit < 0))
            return null;

        // Example: raw 33 with Multiplier 0.5 and Offset -10 gives 6.5.
        var value = (GetData(decodedData) * Multiplier) + Offset;

        var newValue = new SensorMessage { Slow = SlowChannel, Time = message.Timestamp ?? TimeSpan.Zero, ChannelId = message.ChannelId, SensorName = Name, SensorValue = value, Unit = Unit };

        // Later results are copied into the stored instance so bindings to it update; after the
        // first call the returned object is a separate one.
        if(LastReceivedSensorMessage != null)
        {
            LastReceivedSensorMessage.ApplyFrom(newValue);
        }
        else
        {
            LastReceivedSensorMessage = newValue;
        }

        return newValue;
        
    }

    public void ClearLastReceivedSensorMessage(bool silent = false)
    {
        if (LastReceivedSensorMessage is null)
            return;

        // Silent clears the field without a change notification.
        if (silent)
            _lastReceivedSensorMessage = null;
        else
            LastReceivedSensorMessage = null;
    }

    #endregion

    #region Private Methods

    private ulong GetData(BitArray bits)
    {
        // Bit StartBit becomes the least significant bit of the result.
        ulong value = 0;
        for (var i = 0; i < Length; i++)
            if (bits.Get(i + StartBit))
                value |= 1UL << i;

        return value;
    }

    private static byte NibbleSwap(byte value)
    {
        return (byte)(((value & 0x0F) << 4) | ((value & 0xF0) >> 4));
    }

    private void OnDataPropertyChanged<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        OnPropertyChanged(ref storage, value, propertyName);

        ClearLastReceivedSensorMessage();
    }

    #endregion
}
