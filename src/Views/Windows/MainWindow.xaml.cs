/*
 * Forwards the window's closing and its button clicks to the MainViewModel held in DataContext,
 * which does all the work. On closing, it tries to write the configuration to EEPROM and then
 * disposes the view model. The other handlers call the playback controller and the RTC timestamp
 * provider.
 */
using System.ComponentModel;
using System.Windows;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback;

namespace TorvoTo.JallaFen.App.Views.Windows
{
    /// <summary>
    /// Main window: one tab for each job of the device
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws unless DataContext is a MainViewModel, and every handler goes through
        /// it.
        /// </summary>
        private MainViewModel ViewModel => (MainViewModel)DataContext;

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The EEPROM write runs before Dispose, while the view model is still usable; e.Cancel
            // is never set, so closing always goes ahead.
            ViewModel.TryWriteConfigToEEPROM();
            ViewModel.Dispose();
        }

        private void RefreshLogFiles_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ChannelLoggingPlaybackController.RefreshLogFilesList();
        }

        private void StartPlayback_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no item is selected or the selection is not a
            // PlaybackControllerLogFileEntry.
            if (LogFilesList.SelectedItem is PlaybackControllerLogFileEntry entry)
                ViewModel.ChannelLoggingPlaybackController.StartPlayback(entry.FileIndex);
        }

        private void RefreshDeviceTimestamp_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RTCTimeStampProvider.RefreshDeviceTimestamp();
        }

        private void SetTimestampFromPC_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RTCTimeStampProvider.SetTimestampToDevice(true);
        }

        private void SetChosenTimestamp_Click(object sender, RoutedEventArgs e)
        {
            // The two timestamp buttons differ only in the flag passed to SetTimestampToDevice.
            ViewModel.RTCTimeStampProvider.SetTimestampToDevice(false);
        }
    }
}
