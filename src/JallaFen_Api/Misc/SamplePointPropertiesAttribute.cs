using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Number of time quanta a bit needs for a sample point
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SamplePointPropertiesAttribute : Attribute
    {
        /// <summary>
        /// Minimum time quanta per bit for the field this attribute marks.
        /// </summary>
        public int MinTimeQuantaCount { get; }

        public SamplePointPropertiesAttribute(int minTimeQuantaCount)
        {
            MinTimeQuantaCount = minTimeQuantaCount;
        }
    }
}
