/*
 * A WPF control that sends an SPC receive-mode request for the bound SENT channel to
 * MainViewModel.Instance.Port. Configure sends the mode currently held in SPCRXMode, and Reset
 * sends SPCRXMode.Disabled. SENTChannel must be set before either button is clicked, because the
 * request reads its ChannelId.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.App.Models;

namespace TorvoTo.JallaFen.App.Views.Transmit
{
    /// <summary>
    /// Interaction logic for SPCPulseGenerationControl.xaml
    /// </summary>
    public partial class SPCPulseGenerationControl : UserControl, INotifyPropertyChanged
    {
        public static DependencyProperty SENTChannelProperty =
            DependencyProperty.Register("SENTChannel", typeof(SENTChannel), typeof(SPCPulseGenerationControl));


        public SPCPulseGenerationControl()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// A plain field-backed property that raises PropertyChanged itself, unlike SENTChannel,
        /// which is a dependency property.
        /// </summary>
        public SPCRXMode SPCRXMode
        {
            get => _modeType;
            set
            {
                _modeType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SPCRXMode)));
            }
        }

        public SENTChannel SENTChannel
        {
            get => GetValue(SENTChannelProperty) as SENTChannel;
            set => SetValue(SENTChannelProperty, value);
        }

        private SPCRXMode _modeType;

        /// <summary>
        /// Builds one request from the channel's ChannelId and the given mode and sends it right
        /// away. No reply is read here.
        /// </summary>
        private void ConfigureAutodetectSSM(SPCRXMode type)
        {
            var data = new SENTSPCReceiveRequestMessage()
            {
                ChannelId = SENTChannel.ChannelId,
                SPCRXMode = type,
            };
            data.SendTo(MainViewModel.Instance.Port);
        }

        private void Configure_Click(object sender, RoutedEventArgs e)
        {
            this.ConfigureAutodetectSSM(this.SPCRXMode);
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            this.ConfigureAutodetectSSM(SPCRXMode.Disabled);
        }
    }
}
