/*
 * Streams received frame messages to a CSV file on a background thread while logging is on.
 * LoggingEnabled starts or stops a worker; LogMessage puts messages that pass the settings filter
 * into a concurrent queue, and the worker opens the file, sets the Logging state, then dequeues
 * and writes rows until its token is cancelled. _loggingStateLock guards the state and the token
 * source between callers and the worker.
 */
#nullable enable
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CsvHelper;
using CsvHelper.Configuration;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Misc;

#endregion

namespace TorvoTo.JallaFen.App.Models.RealTimeFileLogging;

public class RealTimeFileLoggingController : ModelBase, IDisposable
{
    #region Constants

    /// <summary>
    /// Rows written between explicit flushes; the rest are written out when the writers are
    /// disposed as the worker exits.
    /// </summary>
    private const int FlushInterval = 10000;

    #endregion

    #region Nested Types

    /// <summary>
    /// Logging is set only by the worker once the file is open; LogFileError follows an empty path
    /// or a write failure and lasts until logging is disabled.
    /// </summary>
    public enum RealTimeFileLoggingState
    {
        Disabled = 0,
        Logging = 1,
        LogFileError = 2
    }

    #endregion

    #region Private Fields

    private RealTimeFileLoggingState _loggingState;
    private readonly ConcurrentQueue<Message> _queue;
    private CancellationTokenSource? _cancellationTokenSource;
    private readonly object _loggingStateLock;

    #endregion

    #region Events

    public event Action? LoggingStateChanged;

    #endregion

    #region Public Properties

    public RealTimeFileLoggingState LoggingState
    {
        get => _loggingState;
        private set
        {
            // The derived flags and the event fire on whichever thread sets the state, possibly
            // the worker, and in this class always while _loggingStateLock is held.
            OnPropertyChanged(ref _loggingState, value);
            InvokePropertyChanged(nameof(LoggingStateLogging));
            InvokePropertyChanged(nameof(LoggingStateLogFileError));
            InvokePropertyChanged(nameof(LoggingEnabled));

            LoggingStateChanged?.Invoke();
        }
    }

    public bool LoggingEnabled
    {
        set
        {
            // The state is read under the lock, but EnableLogging and DisableLogging check it
            // again under the lock. After a LogFileError, setting true alone does nothing; setting
            // false and then true starts a new worker.
            var updated = false;

            RealTimeFileLoggingState currentState;
            lock (_loggingStateLock)
            {
                currentState = LoggingState;
            }

            if (value && currentState == RealTimeFileLoggingState.Disabled)
            {
                EnableLogging();
                updated = true;
            }
            else if (!value && currentState != RealTimeFileLoggingState.Disabled)
            {
                DisableLogging();
                updated = true;
            }

            if (updated)
                InvokePropertyChanged(nameof(LoggingEnabled));
        }
        // True for LogFileError too, so a failed session still reads as enabled until switched
        // off.
        get => LoggingState != RealTimeFileLoggingState.Disabled;
    }

    public bool LoggingStateLogging => LoggingState == RealTimeFileLoggingState.Logging;

    public bool LoggingStateLogFileError => LoggingState == RealTimeFileLoggingState.LogFileError;

    public RealTimeFileLoggingSettings Settings { get; }

    #endregion

    #region Constructors

    public RealTimeFileLoggingController()
    {
        _queue = new ConcurrentQueue<Message>();
        _loggingStateLock = new object();
        Settings = new RealTimeFileLoggingSettings();
    }

    #endregion

    #region Public Methods

    public void LogMessage(Message message)
    {
        lock (_loggingStateLock)
        {
            // Messages are dropped while the worker is still opening the file, because the state
            // becomes Logging only afterward.
            if (LoggingState != RealTimeFileLoggingState.Logging)
                return;
        }

        if (!Settings.CheckIfShouldBeLogged(message))
            return;

        _queue.Enqueue(message);
    }

    public void Dispose()
    {
        // Only signals the worker to stop; the state and the token source are left as they are.
        _cancellationTokenSource?.Cancel();
    }

    #endregion

    #region Private Methods

    private void EnableLogging()
    {
        lock (_loggingStateLock)
        {
            // The token source check blocks a second worker during startup, when the state is
            // still Disabled but a thread is already running.
            if (LoggingState != RealTimeFileLoggingState.Disabled || _cancellationTokenSource != null)
                return;

            _cancellationTokenSource = new CancellationTokenSource();
            new Thread(LoggingThreadStart) { IsBackground = true }.Start();
        }
    }

    private void DisableLogging()
    {
        lock (_loggingStateLock)
        {
            if (LoggingState == RealTimeFileLoggingState.Disabled)
                return;

            // Cancelling ends the worker's loop, which then disposes the file; clearing the source
            // lets EnableLogging start afresh.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
            LoggingState = RealTimeFileLoggingState.Disabled;

            // Drops rows queued but not yet written, so the next session starts empty.
            while (_queue.TryDequeue(out _))
            {
            }
        }
    }

    private void LoggingThreadStart()
    {
        WriteLogFile(_cancellationTokenSource!.Token);
    }

    private void WriteLogFile(CancellationToken cancellationToken)
    {
        var logFileError = false;

        if (string.IsNullOrEmpty(Settings.OutputFilePath))
        {
            logFileError = true;
        }
        else
        {
            try
            {
                var fileExisted = File.Exists(Settings.OutputFilePath);

                // Existing files are appended to without a header; CreateNew throws if the file
                // exists by then, which ends in LogFileError.
                using (var fileStream = fileExisted
                           ? File.Open(Settings.OutputFilePath, FileMode.Append)
                           : File.Open(Settings.OutputFilePath, FileMode.CreateNew))
                using (var streamWriter = new StreamWriter(fileStream))
                using (var csv = new CsvWriter(streamWriter, CultureInfo.InvariantCulture, false))
                {
                    lock (_loggingStateLock)
                    {
                        LoggingState = RealTimeFileLoggingState.Logging;
                    }

                    var fastMessageMap = new FastMessageMap(false);
                    csv.Context.RegisterClassMap(fastMessageMap);
                    var slowMessageMap = new SlowMessageMap(false);
                    csv.Context.RegisterClassMap(slowMessageMap);

                    if (!fileExisted)
                    {
                        // One header row covers both maps: columns are sorted by map index, each
                        // takes its first name, and duplicate and blank names are dropped.
                        // Example: fast columns at 0, 1, 2 and slow at 0, 1, 3 sharing the first
                        // two names give four headers.
                        var headers = fastMessageMap.MemberMaps
                            .Concat(slowMessageMap.MemberMaps)
                            .OrderBy(x => x.Data.Index)
                            .Select(x => x.Data.Names.FirstOrDefault())
                            .Distinct()
                            .Where(x => !string.IsNullOrEmpty(x));

                        foreach (var header in headers)
                            csv.WriteField(header);

                        csv.NextRecord();
                    }

                    var recordsSinceFlush = 0;
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        if (!_queue.TryDequeue(out var message))
                            continue;

                        switch (message)
                        {
                            case FastMessage fastMessage:
                                csv.WriteRecord(fastMessage);
                                break;
                            case SlowMessage slowMessage:
                                csv.WriteRecord(slowMessage);
                                break;
                            default:
                                // The general catch below turns this into LogFileError and ends
                                // the worker.
                                throw new Exception("Unsupported message type: " + message.GetType().Name);
                        }

                        csv.NextRecord();

                        recordsSinceFlush++;
                        if (recordsSinceFlush >= FlushInterval)
                        {
                            csv.Flush();
                            recordsSinceFlush = 0;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception)
            {
                // The token source stays set here, so logging must be disabled before it can be
                // enabled again.
                logFileError = true;
            }
        }

        if (logFileError)
        {
            lock (_loggingStateLock)
            {
                LoggingState = RealTimeFileLoggingState.LogFileError;
            }
        }
    }

    #endregion
}
