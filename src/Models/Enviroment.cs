/*
 * Holds app-wide display settings in a single instance that the Current getter creates on first
 * access. Changing Format raises both property-change notification and the FormatChanged event
 * carrying the new value.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;


namespace TorvoTo.JallaFen.App.Models
{
    public class Enviroment : ModelBase
    {
        private static Enviroment _current;
        public static Enviroment Current
        {
            get
            {
                if (_current == null)
                    return _current = new Enviroment();
                else
                    return _current;
            }
        }

        private Enviroment()
        { }

        public event EventHandler<Format> FormatChanged;

        private Format _format;
        public Format Format
        {
            get => _format;
            set => SetFormat(value);
        }

        private void SetFormat(Format value)
        {
            // Assigning the format that is already set returns early, so neither notification
            // fires.
            if (value == _format)
                return;

            OnPropertyChanged(ref _format, value);
            FormatChanged?.Invoke(this, value);
        }
    }

}
