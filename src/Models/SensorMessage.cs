/*
 * Carries one decoded sensor reading with change notification on each property; IgnoreBase keeps
 * the base class members out of CsvHelper's mapping.
 */
#region Using Directives

using TorvoTo.JallaFen.Api.Misc;
using System;

#endregion

namespace TorvoTo.JallaFen.App.Models;

[CsvHelper.Configuration.Attributes.IgnoreBase]
public class SensorMessage : ModelBase
{
    #region Private Fields

    private bool _slow;
    private ChannelId _channelId;
    private TimeSpan _time;
    private string _sensorName;
    private double _sensorValue;
    private string _unit;

    #endregion

    #region Public Properties

    public bool Slow
    {
        get => _slow;
        set => OnPropertyChanged(ref _slow, value);
    }

    public ChannelId ChannelId
    {
        get => _channelId;
        set => OnPropertyChanged(ref _channelId, value);
    }

    public TimeSpan Time
    {
        get => _time;
        set => OnPropertyChanged(ref _time, value);
    }

    public string SensorName
    {
        get => _sensorName;
        set => OnPropertyChanged(ref _sensorName, value);
    }

    public double SensorValue
    {
        get => _sensorValue;
        set => OnPropertyChanged(ref _sensorValue, value);
    }

    public string Unit
    {
        get => _unit;
        set => OnPropertyChanged(ref _unit, value);
    }

    #endregion

    /// <summary>
    /// Copies all six values through the notifying setters, so an instance that views are bound to
    /// updates in place; SensorDefinition uses this to refresh its stored last reading.
    /// </summary>
    public void ApplyFrom(SensorMessage message)
    {
        Slow = message.Slow;
        ChannelId = message.ChannelId;
        Time = message.Time;
        SensorName = message.SensorName;
        SensorValue = message.SensorValue;
        Unit = message.Unit;
    }
}
