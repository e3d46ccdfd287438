/*
 * Code-behind for the real-time file logging tab. It keeps the bound log text box showing its
 * newest text, and it lets the user pick a CSV output file. The chosen path is written straight
 * into the settings of the logging controller on the MainViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TorvoTo.JallaFen.App.Models;

namespace TorvoTo.JallaFen.App.Views.RealTimeFileLogging
{
    /// <summary>
    /// Interaction logic for RealTimeFileLoggingTab.xaml
    /// </summary>
    public partial class RealTimeFileLoggingTab : UserControl
    {
        public RealTimeFileLoggingTab()
        {
            InitializeComponent();
        }

        private void LogTextBox_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                // When Text is null, ?? falls back to 0, so the caret index is never set from a
                // null length.
                textBox.CaretIndex = textBox.Text?.Length ?? 0;
                textBox.ScrollToHorizontalOffset(double.MaxValue);
            }
        }

        private void BrowseClicked(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = @"Log file (*.csv)|*.csv",
                CheckPathExists = true,
                CheckFileExists = false,
                Title = @"Open/Create log file",
            };
            // ShowDialog returns a nullable bool, so comparing with true skips both cancel (false)
            // and null. CheckFileExists is false, so the user may name a file that does not exist
            // yet.
            if (openFileDialog.ShowDialog() == true)
            {
                (DataContext as MainViewModel).RealTimeFileLoggingController.Settings.OutputFilePath = openFileDialog.FileName;
            }
        }
    }
}
