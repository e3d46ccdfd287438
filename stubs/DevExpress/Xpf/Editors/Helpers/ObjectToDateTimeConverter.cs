// Stands in for the DevExpress component ObjectToDateTimeConverter (DevExpress.Xpf.Editors.Helpers), written on plain .NET.
using System;

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class ObjectToDateTimeConverter
    {
        /// <summary>
        /// The value when it is a DateTime, else the default DateTime
        /// </summary>
        public static DateTime TryConvertToDateTime(object value)
        {
            return value is DateTime dateTime ? dateTime : default;
        }
    }
}
