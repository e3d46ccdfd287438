using System;
using System.Collections.Generic;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.App.Models.RealTimeFileLogging
{
  /// <summary>
  /// Model storing configuration for real time logging of SENT frames to file.
  /// </summary>
  public class RealTimeFileLoggingSettings : ModelBase
  {
    #region Global data types.
    /// <summary>
    /// Describes settings for particular frame type data.
    /// </summary>
    [Serializable]
    public class FrameTypeForLoggingData
    {
      /// <summary>
      /// Frame type parameter.
      /// </summary>
      public SENTFrameType FrameType { get; set; }
      /// <summary>
      /// Switch which informs that logging is enabled for given frame type.
      /// </summary>
      public bool LoggingEnabled { get; set; }
    }
    /// <summary>
    /// Describes settings per SENT channel.
    /// </summary>
    [Serializable]
    public struct ChannelForLoggingData
    {
      /// <summary>
      /// SENT channel Id.
      /// </summary>
      public ChannelId ChannelId { get; set; }
      /// <summary>
      /// Switch which informs that logging is enabled for this channel.
      /// </summary>
      public bool LoggingEnabled { get; set; }
    }
    /// <summary>
    /// Data container for controller logging settings.
    /// </summary>
    [Serializable]
    public class RealTimeFileLoggingParameters
    {
      /// <summary>
      /// Output file path.
      /// </summary>
      public string OutputFilePath { get; set; }
      /// <summary>
      /// Frame types for logging.
      /// </summary>
      public List<FrameTypeForLoggingData> FrameTypesForLogging { get; set; }
      /// <summary>
      /// List of SENT channels configuration for logging.
      /// </summary>
      public List<ChannelForLoggingData> ChannelsForLogging { get; set; }
    }
    #endregion
    /// <summary>
    /// Stores output file path.
    /// </summary>
    private string outputFilePath;
    /// <summary>
    /// Stores information which SENT frame types should be logged.
    /// </summary>
    private readonly Dictionary<SENTFrameType, bool> frameTypesForLogging;
    /// <summary>
    /// Stores information which SENT channels should be logged.
    /// </summary>
    private readonly Dictionary<ChannelId, bool> channelsForLogging;
    /// <summary>
    /// Output file path to which data should be logged.
    /// </summary>
    public string OutputFilePath
    {
      get => outputFilePath;
      set => OnPropertyChanged(ref outputFilePath, value);
    }
    /// <summary>
    /// Dictionary containing information which SENT frame types should be logged.
    /// </summary>
    public Dictionary<SENTFrameType, bool> FrameTypesForLogging => frameTypesForLogging;
    /// <summary>
    /// Dictionary containing information which SENT channels should be logged.
    /// </summary>
    public Dictionary<ChannelId, bool> ChannelsForLogging => channelsForLogging;

    /// <summary>
    /// Creates a new instance of RealTimeFileLoggingSettings class.
    /// </summary>
    public RealTimeFileLoggingSettings()
    {
      outputFilePath = string.Empty;
      frameTypesForLogging = new Dictionary<SENTFrameType, bool>();
      channelsForLogging = new Dictionary<ChannelId, bool>();
      // Every frame type gets a key, enabled by default. CheckIfShouldBeLogged relies on this
      // because it reads frame types with the indexer.
      foreach (SENTFrameType frameType in Enum.GetValues(typeof(SENTFrameType)))
      {
        FrameTypesForLogging[frameType] = true;
      }
      foreach (ChannelId channelId in Enum.GetValues(typeof(ChannelId)))
      {
        // Channels marked InternalUsage get no entry. CheckIfShouldBeLogged therefore always
        // returns false for them, and SetParameters cannot enable them.
        if (!channelId.HasAttribute<InternalUsageAttribute>())
        {
          ChannelsForLogging[channelId] = true;
        }
      }
    }

    /// <summary>
    /// Verifies if message should be logged.
    /// </summary>
    /// <param name="message">Message to be verified.</param>
    /// <returns>True when given message should be logged, false otherwise.</returns>
    public bool CheckIfShouldBeLogged(Message message)
    {
      // A frame type missing from the dictionary would throw KeyNotFoundException. A channel
      // missing from the dictionary returns false through TryGetValue instead.
      return FrameTypesForLogging[message.FrameType] && ChannelsForLogging.TryGetValue(message.ChannelId, out var shouldBeLogged) && shouldBeLogged;
    }

    /// <summary>
    /// Gets parameters of this model.
    /// </summary>
    /// <returns>
    /// Model parameters.
    /// </returns>
    public RealTimeFileLoggingParameters GetParameters()
    {
      // The lists and entries are new objects, so editing the returned parameters does not change
      // this model.
      var parameters = new RealTimeFileLoggingParameters()
      {
        OutputFilePath = OutputFilePath,
        FrameTypesForLogging = new List<FrameTypeForLoggingData>(),
        ChannelsForLogging = new List<ChannelForLoggingData>(),
      };
      foreach (var id in FrameTypesForLogging)
      {
        parameters.FrameTypesForLogging.Add(new FrameTypeForLoggingData()
        {
          FrameType = id.Key,
          LoggingEnabled = id.Value
        });
      }
      foreach (var id in ChannelsForLogging)
      {
        parameters.ChannelsForLogging.Add(new ChannelForLoggingData()
        {
          ChannelId = id.Key,
          LoggingEnabled = id.Value,
        });
      }
      return parameters;
    }

    /// <summary>
    /// Sets given parameters to this model.
    /// </summary>
    /// <param name="parameters">parameters to set.</param>
    public void SetParameters(RealTimeFileLoggingParameters parameters)
    {
      // The path is taken as given, null included, without validation.
      OutputFilePath = parameters.OutputFilePath;
      // A null list keeps the current values. Entries with unknown keys are skipped, so loaded
      // settings can change existing flags but never add keys. Keys absent from the saved data
      // keep their current values.
      if(parameters.FrameTypesForLogging != null)
      {
        foreach (var id in parameters.FrameTypesForLogging)
        {
          if(FrameTypesForLogging.ContainsKey(id.FrameType))
          {
            FrameTypesForLogging[id.FrameType] = id.LoggingEnabled;
          }
        }
      }
      // The dictionary is changed in place and its reference stays the same, so the change must be
      // announced explicitly. The event is raised even when nothing changed.
      InvokePropertyChanged(nameof(FrameTypesForLogging));
      if (parameters.ChannelsForLogging != null)
      {
        foreach (var id in parameters.ChannelsForLogging)
        {
          if(ChannelsForLogging.ContainsKey(id.ChannelId))
          {
            ChannelsForLogging[id.ChannelId] = id.LoggingEnabled;
          }
        }
      }
      InvokePropertyChanged(nameof(ChannelsForLogging));
    }
  }
}
