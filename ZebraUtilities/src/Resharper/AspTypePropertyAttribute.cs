/*
 * Property-only attribute carrying one boolean flag, CreateConstructorReferences, which has no
 * default, must be passed to the only constructor and never changes afterwards.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Indicates that a property is a string containing a type name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : Attribute
    {
        public bool CreateConstructorReferences { get; }

        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }
    }
}
