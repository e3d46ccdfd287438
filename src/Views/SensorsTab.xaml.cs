/*
 * Code-behind for the sensors tab. It exposes static lists for the channel and encoding pickers,
 * and it handles the clear, add and delete buttons by changing the collections on the
 * MainViewModel taken from DataContext. Clearing runs three steps: it empties the received
 * messages, resets each definition's last received message, and then empties the last-received
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.Views.RealTimeFileLogging;
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Views.DataTrace;

namespace TorvoTo.JallaFen.App.Views
{
    /// <summary>
    /// Interaction logic for SensorsTab.xaml
    /// </summary>
    public partial class SensorsTab : UserControl
    {
        /// <summary>
        /// This is a hard cast, so it throws InvalidCastException if DataContext holds any other
        /// type. A null DataContext yields null.
        /// </summary>
        private MainViewModel ViewModel => (MainViewModel)DataContext;

        public static IEnumerable<KeyValuePair<string, ChannelId>> SensorChannels
        {
            get
            {
                // Any is added first so that it heads the list. In the loop, values marked with
                // InternalUsageAttribute are left out.
                var list = new List<KeyValuePair<string, ChannelId>>();
                list.Add(new KeyValuePair<string, ChannelId>(ChannelId.Any.GetDisplayName(), ChannelId.Any));
                foreach (ChannelId channel in Enum.GetValues(typeof(ChannelId)))
                {
                    if (channel.HasAttribute<InternalUsageAttribute>()) continue;
                    list.Add(new KeyValuePair<string, ChannelId>(channel.GetDisplayName(), channel));
                }

                return list;
            }
        }

        public static IEnumerable<Encoding> Encodings => Enum.GetValues(typeof(Encoding)).Cast<Encoding>();

        public SensorsTab()
        {
            InitializeComponent();
        }

        private void Clear(object sender, RoutedEventArgs e)
        {
            ViewModel.SensorMessages.Clear();
            ViewModel.SensorDefinitions.ForEach(sensorDefinition =>
                sensorDefinition.ClearLastReceivedSensorMessage(true));
            ViewModel.LastReceivedSensorMessages.Clear();
        }

        private void AddClicked(object sender, RoutedEventArgs e)
        {
            ViewModel.SensorDefinitions.Add(new SensorDefinition());
        }

        private void DelClicked(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete the first selected row?", null, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;

            // As the prompt says, only the row held in SelectedValue is removed. With no
            // selection, or a value that is not a SensorDefinition, null is passed to Remove.
            var selectedSensorDef = DefDataGrid.SelectedValue as SensorDefinition;
            ViewModel.SensorDefinitions.Remove(selectedSensorDef);
        }
    }
}
