/*
 * Builds a DevExpress filter criterion over a [ChannelId] column. For every ChannelId not marked
 * InternalUsageAttribute it adds one clause pairing that channel with a parameter placeholder,
 * joins the clauses with ||, and lets CriteriaOperator.Parse fill each ? from the bound values in
 * order.
 */
using DevExpress.Data.Filtering;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class DataTraceFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> buffer = new List<string>();

            foreach (ChannelId item in Enum.GetValues(typeof(ChannelId)))
            {
                if (!item.HasAttribute<InternalUsageAttribute>())                
                    buffer.Add($"(([ChannelId] == {(byte)item}) && ?)");                
            }

            // values must hold one entry per non-internal channel, in the order Enum.GetValues
            // yields them. For example, channels 0 and 1 give (([ChannelId] == 0) && ?) ||
            // (([ChannelId] == 1) && ?), with values[0] and values[1] as the two parameters.
            return CriteriaOperator.Parse(string.Join(" || ", buffer), values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
