using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Indicates that the marked member refers to a list of data fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : Attribute
    {
    }
}
