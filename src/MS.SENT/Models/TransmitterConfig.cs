/*
 * Serializable configuration that holds transmitter frame templates along with the number format
 * their values were written in. GetTransformedFrameList converts those values to the current
 * environment format on demand. It rewrites the stored frames and DataFormat, so later calls
 * return them unchanged.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using TorvoTo.JallaFen.App.Models;
using static TorvoTo.JallaFen.App.Views.Transmit.FastFrameTransmitter;
using TorvoTo.JallaFen.Api.Misc;

namespace MS.SENT.Models
{
    [System.Serializable]
    public class TransmitterConfig : ConfigurationBase
    {
        #region Fields
        private Format _dataFormat;
        private List<FrameTemplate> _frames;
        #endregion

        #region Properties
        public Format DataFormat { get=> _dataFormat; set => _dataFormat = value; }
        public List<FrameTemplate> Frames { get => _frames; set => _frames = value; }
        #endregion
        #region Methods
        public List<FrameTemplate> GetTransformedFrameList()
        {
            // When the formats match, the same list is returned without conversion.
            if (DataFormat == Enviroment.Current.Format)
            {
                return Frames;
            }

            // Frames are changed in place, so callers already holding the list see the converted
            // text too.
            foreach (var item in Frames)
            {
                if (Enviroment.Current.Format == Format.Hex)
                {
                    // Decimal to hex: "12" becomes "C". Text that does not parse as decimal is
                    // kept as it is.
                    item.TransformValues(input => int.TryParse(input, out var value) ? value.ToString("X") : input);
                }
                else
                {
                    // Any format other than Hex counts as decimal, so values are read as hex: "C"
                    // becomes "12".
                    item.TransformValues(input => int.TryParse(input, System.Globalization.NumberStyles.HexNumber, null, out var value) ? value.ToString() : input);
                }
            }
            // Recording the new format makes the next call return early instead of converting
            // again.
            DataFormat = Enviroment.Current.Format;

            return Frames;
        }
        #endregion    
        public TransmitterConfig()
        {

        }
    }
}
