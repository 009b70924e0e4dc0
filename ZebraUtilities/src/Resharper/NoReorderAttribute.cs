using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the code_analysis should not recommend reordering members within the containing namespace, class, or struct.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class NoReorderAttribute : Attribute
    {
    }
}
