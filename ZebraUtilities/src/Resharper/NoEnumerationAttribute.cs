using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the collection passed as the marked parameter is not enumerated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : Attribute
    {
    }
}
