/*
 * A WPF user control that lets the user edit rows of fast-channel frame templates and send one row
 * as a FastMessage through the bound TransmitCommand. Each template holds a status value and
 * nibble values as text in the global number format (hex or decimal) and re-checks after every
 * change that each value parses and lies in 0..15, exposing the result as HasError. When the
 * global format changes, every template's text is rewritten from the old radix to the new one.
 * NibbleCount decides which nibble columns stay editable and how many nibbles a sent message
 * carries. Templates can be saved to and loaded from .stx files together with the current format.
 */
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.App.Configuration;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.MVVM.Converters;
using TorvoTo.JallaFen.App.Properties;
using Microsoft.Win32;
using MS.SENT.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

namespace TorvoTo.JallaFen.App.Views.Transmit
{
    /// <summary>
    /// Interaction logic for FastFrameTransmitter.xaml
    /// </summary>
    public partial class FastFrameTransmitter : UserControl
    {
        /// <summary>
        /// Defaults to null. While null, every grid column stays editable, and createFastMessage
        /// returns null, so clicking Send does nothing.
        /// </summary>
        public static readonly DependencyProperty NibbleCountProperty =
            DependencyProperty.Register
            (
                "NibbleCount",
                typeof(byte?), typeof(FastFrameTransmitter),
                //nullable, default nibble count
                new PropertyMetadata(null, OnNibbleCountChanged)
            );

        /// <summary>
        /// Every change of the property, including one from a binding, is passed on to
        /// UpdateNibbleCount to lock or unlock grid columns.
        /// </summary>
        private static void OnNibbleCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FastFrameTransmitter).UpdateNibbleCount(e.NewValue as byte?);
        }

        public byte? NibbleCount
        {
            get => (byte?)GetValue(NibbleCountProperty);
            set => SetValue(NibbleCountProperty, value);
        }

        public static readonly DependencyProperty TransmitCommandProperty =
            DependencyProperty.Register("TransmitCommand", typeof(ICommand), typeof(FastFrameTransmitter));

        public ICommand TransmitCommand
        {
            get => (ICommand)GetValue(TransmitCommandProperty);
            set => SetValue(TransmitCommandProperty, value);
        }

        public static readonly DependencyProperty TransmitChannelIdProperty =
            DependencyProperty.Register("TransmitChannelId", typeof(ChannelId), typeof(FastFrameTransmitter));

        public ChannelId TransmitChannelId
        {
            get => (ChannelId)GetValue(TransmitChannelIdProperty);
            set => SetValue(TransmitChannelIdProperty, value);
        }

        private HexConverter HexConverter;

        private byte[] m_Nibbles;

        public byte[] Nibbles
        {
            get => m_Nibbles;
            set => m_Nibbles = value;
        }

        /// <summary>
        /// This is the grid's ItemsSource. The setter raises no notification, so code that replaces
        /// the collection must also reassign FrameGrid.ItemsSource, as LoadBtn_Click does.
        /// </summary>
        private ObservableCollection<FrameTemplate> m_Frames;

        public ObservableCollection<FrameTemplate> Frames
        {
            get => m_Frames;
            set => m_Frames = value;
        }


        /// <summary>
        /// One editable grid row. Values are kept as strings in whatever format is current, so the
        /// same text means different numbers in hex and in decimal mode.
        /// </summary>
        [Serializable]
        public class FrameTemplate : INotifyPropertyChanged
        {
            /// <summary>
            /// Static and shared by all templates. Each template built through the constructor
            /// takes the next value, and SendButton_Click finds a row by matching this Id against
            /// the button's Tag.
            /// </summary>
            public static int s_IdCounter;

            private int m_Id;



            /// <summary>
            /// The array is sized from Settings.Default.MaxNibbleCount. Nibble0 to Nibble7 index it
            /// directly, so they need at least 8 elements; any index past the end throws.
            /// </summary>
            public FrameTemplate()
            {
                Id = s_IdCounter++;

                Nibbles = new string[Settings.Default.MaxNibbleCount];

                Status = "0";

                for (var i = 0; i < Nibbles.Length; i++)
                {
                    Nibbles[i] = "0";
                }
            }

            private string m_Status;

            private string[] m_Nibbles;

            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get => m_Id; set => m_Id = value; }


            private bool _hasError;

            /// <summary>
            /// The value assigned here does not last: OnPropertyChanged recomputes _hasError from
            /// Validate right afterwards. Setting HasError = false on a row whose status is "10" in
            /// hex (16) leaves it true.
            /// </summary>
            public bool HasError
            {
                get => _hasError;
                set
                {
                    _hasError = value;
                    OnPropertyChanged(nameof(HasError));
                }
            }


            public string Status
            {
                get => m_Status;
                set
                {
                    m_Status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }

            /// <summary>
            /// Replacing the whole array raises only Nibbles, not Nibble0..Nibble7, so bound cells
            /// may keep showing the old values.
            /// </summary>
            public string[] Nibbles
            {
                get => m_Nibbles;
                set
                {
                    m_Nibbles = value;
                    OnPropertyChanged(nameof(Nibbles));
                }
            }


            /// <summary>
            /// The NibbleN properties are views onto the Nibbles array, which already carries the
            /// values into XML.
            /// </summary>
            [XmlIgnore]
            public string Nibble0
            {
                get => Nibbles[0];
                set
                {
                    Nibbles[0] = value;
                    OnPropertyChanged(nameof(Nibble0));
                }
            }


            [XmlIgnore]
            public string Nibble1
            {
                get => Nibbles[1];
                set
                {
                    Nibbles[1] = value;
                    OnPropertyChanged(nameof(Nibble1));
                }
            }

            [XmlIgnore]
            public string Nibble2
            {
                get => Nibbles[2];
                set
                {
                    Nibbles[2] = value;
                    OnPropertyChanged(nameof(Nibble2));
                }
            }

            [XmlIgnore]
            public string Nibble3
            {
                get => Nibbles[3];
                set
                {
                    Nibbles[3] = value;
                    OnPropertyChanged(nameof(Nibble3));
                }
            }

            [XmlIgnore]
            public string Nibble4
            {
                get => Nibbles[4];
                set
                {
                    Nibbles[4] = value;
                    OnPropertyChanged(nameof(Nibble4));
                }
            }

            [XmlIgnore]
            public string Nibble5
            {
                get => Nibbles[5];
                set
                {
                    Nibbles[5] = value;
                    OnPropertyChanged(nameof(Nibble5));
                }
            }
            public string Nibble6
            {
                get => Nibbles[6];
                set
                {
                    Nibbles[6] = value;
                    OnPropertyChanged(nameof(Nibble6));
                }
            }
            public string Nibble7
            {
                get => Nibbles[7];
                set
                {
                    Nibbles[7] = value;
                    OnPropertyChanged(nameof(Nibble7));
                }
            }

            // Create the OnPropertyChanged method to raise the event
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Raises the named property first, then re-runs Validate and always raises
                // HasError. Every edit, including a change to HasError itself, therefore refreshes
                // the row's error state.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

                _hasError = !Validate();

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasError)));
            }

            /// <summary>
            /// Checks Status and every element of Nibbles, including elements beyond the current
            /// NibbleCount. Any parse exception (empty, non-numeric or overflowing text) counts as
            /// invalid. For example, "F" in hex gives 15 and passes, "10" in hex gives 16 and
            /// fails, and "10" in decimal gives 10 and passes.
            /// </summary>
            public bool Validate()
            {
                try
                {
                    if (!IsWithinBounds(Transform(this.Status)))
                    {
                        return false;
                    }

                    foreach (var nibble in Nibbles)
                    {
                        if (!IsWithinBounds(Transform(nibble)))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            public bool IsWithinBounds(int number)
            {
                return number >= 0 && number < 16;
            }

            /// <summary>
            /// Null is read as 0, so a null value always passes validation. Other text is parsed in
            /// the radix of Enviroment.Current.Format and throws if it does not match.
            /// </summary>
            public int Transform(string input)
            {
                if (input == null)
                {
                    return 0;
                }

                if (Enviroment.Current.Format == Format.Hex)
                {
                    return int.Parse(input, System.Globalization.NumberStyles.HexNumber);
                }
                else
                {
                    return int.Parse(input);
                }
            }

            /// <summary>
            /// Status goes through its setter. Nibbles are written straight into the array, so a
            /// change event is raised by hand for each NibbleN name. Each raise also re-runs
            /// Validate.
            /// </summary>
            public void TransformValues(Func<string, string> transform)
            {
                Status = transform(Status);

                for (int i = 0; i < Nibbles.Length; i++)
                {
                    Nibbles[i] = transform(Nibbles[i]);
                    OnPropertyChanged($"Nibble{i}");
                }
            }
        }


        /// <summary>
        /// InitializeComponent must run before FrameGrid is touched. The control starts with one
        /// all-zero template.
        /// </summary>
        public FastFrameTransmitter()
        {
            Nibbles = new byte[Settings.Default.MaxNibbleCount];
            Nibbles[1] = 0;
            InitializeComponent();
            HexConverter = new HexConverter();
            Frames = new ObservableCollection<FrameTemplate>();
            Enviroment.Current.FormatChanged += (_, fmt) => UpdateDataFormat(fmt); ;
            Frames.Add(new FrameTemplate());
            FrameGrid.ItemsSource = Frames;
        }

        /// <summary>
        /// Reinterprets the text in the old radix and writes it out in the new one. Switching to
        /// Dec turns "A" into "10"; switching to Hex turns "12" into "C". Text that does not parse
        /// is left unchanged.
        /// </summary>
        private void UpdateDataFormat(Format fmt)
        {
            if (fmt == Format.Dec)
            {
                Frames.ForEach(x => x.TransformValues(input => int.TryParse(input, System.Globalization.NumberStyles.HexNumber, null, out var value) ? value.ToString() : input));
            }
            else if (fmt == Format.Hex)
            {
                Frames.ForEach(x => x.TransformValues(input => int.TryParse(input, out var value) ? value.ToString("X") : input));
            }
        }

        /// <summary>
        /// First unlocks every column, then locks the nibble columns from index n upward. Display
        /// index i + 1 holds nibble i, so display index 0 is never locked here. For example, with n
        /// = 4 and MaxNibbleCount = 8, display indices 5 to 8 become read-only.
        /// </summary>
        private void UpdateNibbleCount(byte? n)
        {
            FrameGrid.Columns.ForEach(x => x.IsReadOnly = false);

            if (!n.HasValue)
            {
                return;
            }

            for (int i = n.Value; i < Settings.Default.MaxNibbleCount; i++)
            {
                FrameGrid.ColumnFromDisplayIndex(i + 1).IsReadOnly = true;
            }
        }

        /// <summary>
        /// Only the first NibbleCount strings are parsed; Take returns fewer items if the array is
        /// shorter. Returns null when NibbleCount is unset.
        /// </summary>
        private FastMessage createFastMessage(string status, string[] data)
        {
            if (!NibbleCount.HasValue)
            {
                return null;
            }

            byte[] d = data.Take(NibbleCount.Value)
           .Select(ParseInputString)
           .ToArray();

            var res = new FastMessage(false, Direction.TX, this.TransmitChannelId)
            {
                Status = ParseInputString(status),
                DataNibbles = d
            };
            return res;
        }


        /// <summary>
        /// Parses in the current format. byte.Parse throws on text that is invalid or above 255,
        /// and any format other than Hex or Dec yields 0.
        /// </summary>
        public byte ParseInputString(string input)
        {
            if (Enviroment.Current.Format == Format.Hex)
            {
                return byte.Parse(input, System.Globalization.NumberStyles.HexNumber);
            }
            else if (Enviroment.Current.Format == Format.Dec)
            {
                return byte.Parse(input);
            }

            return 0;
        }

        /// <summary>
        /// The button's Tag must hold a boxed int Id. Rows with HasError set are skipped.
        /// DataContext must be a SENTChannel, whose SwapFastDataNibbles flag decides whether nibble
        /// order is swapped before the message is passed to TransmitCommand.
        /// </summary>
        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            var btn = (sender as Button);

            var template = this.Frames.FirstOrDefault(x => x.Id == (int)btn.Tag);

            if (template != null && !template.HasError)
            {
                var msg = createFastMessage(template.Status, template.Nibbles);

                if (msg != null)
                {
                    if ((this.DataContext as SENTChannel).SwapFastDataNibbles)
                    {
                        msg.SwapDataNibbles();
                    }
                    TransmitCommand.Execute(msg);
                }
            }
        }

        /// <summary>
        /// The constructor already sets Status to "0" and assigns the next Id from s_IdCounter.
        /// </summary>
        private void AddFrame_Click(object sender, RoutedEventArgs e)
        {
            Frames.Add(new FrameTemplate { Status = "0" });
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// If no row is selected, SelectedItem is null and Remove leaves the collection unchanged.
        /// </summary>
        private void RemoveFrame_Click(object sender, RoutedEventArgs e)
        {
            var row = FrameGrid.SelectedItem as FrameTemplate;

            Frames.Remove(row);
        }

        /// <summary>
        /// Replaces the collection with the loaded frames. ItemsSource is cleared and then set
        /// again so the grid binds to the new instance rather than the old one.
        /// </summary>
        private void LoadBtn_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "Stx File (*.stx)|*.stx";
            openFileDialog.CheckPathExists = true;

            if (openFileDialog.ShowDialog() == false)
                return;

            TransmitterConfig cfg = ConfigurationManager.LoadConfig<TransmitterConfig>(openFileDialog.FileName);

            Frames = new ObservableCollection<FrameTemplate>( cfg.GetTransformedFrameList());
            FrameGrid.ItemsSource = null;
            FrameGrid.ItemsSource = Frames;

        }

        /// <summary>
        /// Saves the current format along with the frames, because the stored strings can only be
        /// read correctly in a known radix.
        /// </summary>
        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new SaveFileDialog();
            openFileDialog.Filter = "Stx File (*.stx)|*.stx";
            openFileDialog.CheckPathExists = true;

            if (openFileDialog.ShowDialog() == false)
                return;


            ConfigurationManager.SaveConfig<TransmitterConfig>(
                new TransmitterConfig()
                {
                    Frames = Frames.ToList(),
                    DataFormat = Enviroment.Current.Format
                },
               openFileDialog.FileName
            );
        }
    }
}
