/*
 * Once ApplicationStart hooks the dispatcher, every exception that reaches the WPF dispatcher
 * unhandled is logged as fatal. If the main window has loaded, the main view model's connector is
 * disconnected and a modal error window shows the message and stack trace before the exception is
 * marked handled.
 */
using TorvoTo.JallaFen.Api;
using System.Diagnostics;
using TorvoTo.JallaFen.App.Models;
using System.Runtime;
using System;
using TorvoTo.JallaFen.App.Views.Windows;
using NLog;
using System.Windows.Threading;
using System.Windows;

namespace TorvoTo.JallaFen.App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static Logger AppLogger = LogManager.GetCurrentClassLogger();

        private void ApplicationStart(object sender, StartupEventArgs e)
        {
            Application.Current.DispatcherUnhandledException += UnhandledException;
        }

        static void UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            AppLogger.Log(LogLevel.Fatal, e.Exception);

            // Handled is set only in this branch, so an exception raised before the main window
            // loads is logged but stays unhandled.
            if (Application.Current.MainWindow?.IsLoaded == true)
            {
                var viewModel = Application.Current.MainWindow.DataContext as MainViewModel;
                viewModel?.Connector.Disconnect();
                UnhandledErrorWindow unhandledErrorWindow = new UnhandledErrorWindow(e.Exception.Message + "\n\n" + e.Exception.StackTrace);
                unhandledErrorWindow.Owner = Application.Current.MainWindow;
                unhandledErrorWindow.ShowDialog();
                e.Handled = true;
            }
        }
    }
}
