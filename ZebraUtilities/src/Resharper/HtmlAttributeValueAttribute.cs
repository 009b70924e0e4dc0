/*
 * Attribute for fields, parameters and properties holding one name string, set by its only
 * constructor and read-only afterwards.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class HtmlAttributeValueAttribute : Attribute
    {
        [NotNull]
        public string Name { get; }

        public HtmlAttributeValueAttribute([NotNull] string name)
        {
            Name = name;
        }
    }
}
