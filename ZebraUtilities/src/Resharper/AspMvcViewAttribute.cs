/*
 * Sealed marker attribute without members, allowed on methods, parameters, properties and fields.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Field)]
    public sealed class AspMvcViewAttribute : Attribute
    {
    }
}
