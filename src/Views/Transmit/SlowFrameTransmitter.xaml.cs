/*
 * Lets the user send one slow message, or write one multiplexed slow buffer, on the SENT channel
 * held in DataContext, using the channel id set in TransmitChannelId. Each click builds its
 * payload from the control's own inputs and passes it to a bound command, which does the sending.
 * DataContext must be a SENTChannel and both commands must be bound before either button is
 * clicked, since the handlers cast and call them without checks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.MVVM.Converters;

namespace TorvoTo.JallaFen.App.Views.Transmit
{
    /// <summary>
    /// Sends a slow message and writes a multiplexed slow buffer of the SENT channel that is its DataContext
    /// </summary>
    public partial class SlowFrameTransmitter : UserControl
    {
        public static readonly DependencyProperty TransmitChannelIdProperty =
            DependencyProperty.Register("TransmitChannelId", typeof(ChannelId), typeof(SlowFrameTransmitter));

        public ChannelId TransmitChannelId
        {
            get => (ChannelId)GetValue(TransmitChannelIdProperty);
            set => SetValue(TransmitChannelIdProperty, value);
        }

        public static readonly DependencyProperty TransmitSlowCommandProperty =
            DependencyProperty.Register("TransmitSlowCommand", typeof(ICommand), typeof(SlowFrameTransmitter));

        public ICommand TransmitSlowCommand
        {
            get => (ICommand)GetValue(TransmitSlowCommandProperty);
            set => SetValue(TransmitSlowCommandProperty, value);
        }

        public static readonly DependencyProperty TransmitMultiplexCommandProperty =
            DependencyProperty.Register("TransmitMultiplexCommand", typeof(ICommand), typeof(SlowFrameTransmitter));

        public ICommand TransmitMultiplexCommand
        {
            get => (ICommand)GetValue(TransmitMultiplexCommandProperty);
            set => SetValue(TransmitMultiplexCommandProperty, value);
        }

        private readonly ValueFormatConverter valueFormatConverter = new ValueFormatConverter();

        /// <summary>
        /// One instance lasts as long as the control, so values typed into the multiplex panel stay
        /// between sends, and each send passes this same object.
        /// </summary>
        private readonly MultiplexMessage multiplexMessage = new MultiplexMessage(0);

        public SlowFrameTransmitter()
        {
            InitializeComponent();
            // Bindings inside MultiplexPanel edit this message, not the SENTChannel that the
            // control's own DataContext holds.
            MultiplexPanel.DataContext = multiplexMessage;
        }

        private byte ParseByte(string text)
        {
            // The text goes through the view's ValueFormatConverter and then Convert.ToByte, which
            // throws when that result is not convertible or lies outside 0 to 255; nothing here
            // catches it.
            return Convert.ToByte(valueFormatConverter.ConvertBack(text, typeof(byte), null, CultureInfo.CurrentCulture));
        }

        private void SendSlow_Click(object sender, RoutedEventArgs e)
        {
            // Data splits on spaces only and drops empty entries, so "01  02" gives two bytes and
            // an empty box gives an empty array; tabs or commas stay inside an entry and go to
            // ParseByte.
            var message = new SlowMessage(false, Direction.TX, TransmitChannelId)
            {
                FrameMessageId = ParseByte(SlowMessageIdBox.Text),
                Data = SlowDataBox.Text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(ParseByte).ToArray(),
                SlowChannelMode = ((SENTChannel)DataContext).SlowChannelMode,
                EnhancedFormat = EnhancedFormatBox.IsChecked == true
            };
            // CanExecute is not consulted before Execute.
            TransmitSlowCommand.Execute(message);
        }

        private void SendMultiplex_Click(object sender, RoutedEventArgs e)
        {
            // The bound command receives a tuple of the message and the channel id; when IsValid
            // is false, nothing is sent and nothing is shown.
            if (multiplexMessage.IsValid((SENTChannel)DataContext))
                TransmitMultiplexCommand.Execute((multiplexMessage, TransmitChannelId));
        }
    }
}
