/*
 * Class attribute pairing a tag name with a control Type; AllowMultiple lets one class repeat it,
 * once per pairing.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Indicates that a Control has a collection property that contains Controls of a given type.
    /// Use more than once to supply multiple types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspChildControlTypeAttribute : Attribute
    {
        [NotNull]
        public Type ControlType { get; }

        [NotNull]
        public string TagName { get; }

        /// <summary>
        /// Arguments come tag name first, then type, the reverse of the property declaration order.
        /// </summary>
        public AspChildControlTypeAttribute([NotNull] string tagName, [NotNull] Type controlType)
        {
            TagName = tagName;
            ControlType = controlType;
        }
    }
}
