using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Indicates that the marked property refers to a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : Attribute
    {
    }
}
