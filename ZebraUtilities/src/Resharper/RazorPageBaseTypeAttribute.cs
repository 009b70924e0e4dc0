/*
 * Assembly-level, repeatable attribute storing a base type name and, from the second constructor,
 * a page name.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Razor attribute. Sets the base type for razor views, optionally for a single named page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorPageBaseTypeAttribute : Attribute
    {
        [NotNull]
        public string BaseType { get; }

        [CanBeNull]
        public string PageName { get; }

        /// <summary>
        /// Leaves PageName null.
        /// </summary>
        public RazorPageBaseTypeAttribute([NotNull] string baseType)
        {
            BaseType = baseType;
        }

        /// <summary>
        /// pageName carries no NotNull mark; passing null gives the same state as the one-argument
        /// constructor.
        /// </summary>
        public RazorPageBaseTypeAttribute([NotNull] string baseType, string pageName)
        {
            BaseType = baseType;
            PageName = pageName;
        }
    }
}
