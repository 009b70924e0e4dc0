/*
 * Sealed marker attribute with no members, allowed only on fields, properties and parameters.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }
}
