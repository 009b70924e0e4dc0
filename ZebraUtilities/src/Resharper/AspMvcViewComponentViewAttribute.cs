/*
 * Marker attribute with no members that may be placed on fields, parameters, properties and
 * methods.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Method)]
    public sealed class AspMvcViewComponentViewAttribute : Attribute
    {
    }
}
