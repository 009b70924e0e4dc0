/*
 * Member-less sealed marker attribute usable on parameters, properties and fields.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }
}
