/*
 * Combines three bound bool flags, ordered as the comment below lists them, into one status text
 * for display.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class SENTChannelStatusToTextConverter : IMultiValueConverter
    {
        /*
         vals[0] - isBusy
         vals[1] - isLogging
         vals[2] - isReplaying
         */
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values, or any non-bool among the first three, gives N/A. Values
            // beyond the third are ignored.
            if (values.Length >= 3)
            {
                object buffer = values[0];
                if (buffer is bool isBusy)
                {
                    buffer = values[1];
                    if (buffer is bool isLogging)
                    {
                        buffer = values[2];
                        if (buffer is bool isReplaying)
                        {
                            // Busy with logging gives Running and Logging, and busy alone gives
                            // Running. Not busy gives Stopped whatever the logging flag is, and
                            // not busy while replaying gives Replaying.
                            if (isBusy)
                            {
                                if (isLogging)
                                {
                                    if (!isReplaying)                                    
                                        return "Running and Logging";                                                                        
                                }
                                else if (!isReplaying)
                                    return "Running";
                            }
                            else if (!isReplaying)
                                return "Stopped";
                            else
                                return "Replaying";

                            // Reached only when busy and replaying are both true.
                            return "Unknown Status";
                        }
                    }
                }
            }

            return "N/A";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
