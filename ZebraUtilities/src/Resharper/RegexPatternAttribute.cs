using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that marked parameter contains a regular expression pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegexPatternAttribute : Attribute
    {
    }
}
