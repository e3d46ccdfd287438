/*
 * Checks a sensor definition, taken as the first item of a binding group, against the bit width of
 * the channels it may use. Channels marked for internal use are skipped. A definition set to Any
 * is checked against every remaining channel, and a specific ID only against its own channel. The
 * first failure stops the loop and is returned.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Models;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    class DefinitionValidtaion: ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            SensorDefinition def = (value as BindingGroup).Items[0] as SensorDefinition;

            foreach (ChannelId id in System.Enum.GetValues(typeof(ChannelId)))
            {
                if (!id.HasAttribute<InternalUsageAttribute>())
                {
                    if (def.ChannelId == ChannelId.Any || def.ChannelId == id)
                    {
                        var result = Validate(def, MainViewModel.Instance.Channels[id]);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }

            return ValidationResult.ValidResult;

        }

        private ValidationResult Validate(SensorDefinition def, JallaFen.Api.SENTChannels.SENTChannel sent)
        {
            // Each nibble holds four bits, so a channel with 6 nibbles offers bits 0 to 23.
            int maxLength = sent.NibbleCount * 4;


            if (def.StartBit < 0 || def.StartBit >= maxLength)
            {
                return new ValidationResult(false, "Start bit is out of range for channel " + sent.ChannelId.GetDisplayName() + "!");
            }

            // The end bit is exclusive: start 20 with length 4 ends at 24 and fits, but length 8
            // ends at 28 and fails.
            int endBit = def.StartBit + def.Length;

            if (endBit < 0 || endBit > maxLength || def.Length < 0)
            {
                return new ValidationResult(false, "Length is out of range for channel " + sent.ChannelId.GetDisplayName() + "!");
            }

            // Null means a pass, so the caller goes on to the remaining channels.
            return null;
        }
    }
}
