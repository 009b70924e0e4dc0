using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the marked method is a LINQ-style method whose enumeration is deferred.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : Attribute
    {
    }
}
