using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the marked method is an assertion method that halts control flow when its condition is met.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : Attribute
    {
    }
}
