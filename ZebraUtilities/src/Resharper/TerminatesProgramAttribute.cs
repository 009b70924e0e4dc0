/*
 * Method-only marker attribute with no data; it is marked obsolete, so every use raises a compiler
 * warning naming the replacement annotation.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the marked method unconditionally terminates control flow execution.
    /// </summary>
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TerminatesProgramAttribute : Attribute
    {
        public TerminatesProgramAttribute() { }
    }
}
