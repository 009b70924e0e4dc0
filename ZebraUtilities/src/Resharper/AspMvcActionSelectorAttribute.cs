/*
 * Member-less sealed marker attribute limited to parameters and properties.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }
}
