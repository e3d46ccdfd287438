using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Marks an enum value that is not offered to the user
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InternalUsageAttribute : Attribute
    {
    }
}
