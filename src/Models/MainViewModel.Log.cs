#region Using Directives

using System;
using TorvoTo.JallaFen.App.MVVM;
using NLog;

#endregion

namespace TorvoTo.JallaFen.App.Models;

public partial class MainViewModel : CommandModelBase, IDisposable
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Writes a line to the console of device messages and to the log
    /// </summary>
    private void Log(string message)
    {
        Logger.Info(message);
        // Goes to the log file first; the console collection is only changed through
        // UiContext.Send, since callers include timeout and response handlers.
        UiContext.Send(_ => ConsoleData.Add(message), null);
    }
}
