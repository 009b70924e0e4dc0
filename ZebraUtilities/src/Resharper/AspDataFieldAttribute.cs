using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Indicates that the marked member refers to a data field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldAttribute : Attribute
    {
    }
}
