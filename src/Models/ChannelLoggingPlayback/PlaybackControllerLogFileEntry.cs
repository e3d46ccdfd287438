namespace TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback
{
  /// <summary>
  /// Holds log files entry.
  /// </summary>
  public class PlaybackControllerLogFileEntry
  {
    #region Backing fields
    /// <summary>
    /// Stores file name generated for given file index.
    /// </summary>
    private readonly string generatedFileName;
    /// <summary>
    /// Stores file index.
    /// </summary>
    private readonly ushort fileIndex;
    #endregion
    #region Properties
    /// <summary>
    /// Generated file name.
    /// </summary>
    public string GeneratedFileName => generatedFileName;
    /// <summary>
    /// Index of given file.
    /// </summary>
    public ushort FileIndex => fileIndex;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new instance of PlaybackControllerLogFileEntry.
    /// </summary>
    /// <param name="fileIndex">File index.</param>
    public PlaybackControllerLogFileEntry(ushort fileIndex)
    {
      // The name follows the index with no padding. Index 0 gives "LogFile0.BIN" and index 12
      // gives "LogFile12.BIN". Index and name are fixed at construction.
      this.fileIndex = fileIndex;
      // file name doesn't need to be string interpolated because file names are fixed and generated in specific way on controller.
      generatedFileName = "LogFile" + fileIndex + ".BIN";
    }
    #endregion
  }
}
