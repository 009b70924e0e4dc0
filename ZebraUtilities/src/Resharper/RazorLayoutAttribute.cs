/*
 * Member-less sealed marker attribute allowed only on properties.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute
    {
    }
}
