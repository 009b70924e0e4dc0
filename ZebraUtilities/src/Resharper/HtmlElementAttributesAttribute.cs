/*
 * Attribute for fields, parameters and properties that can carry a name; the parameterless
 * constructor leaves Name null, the other sets it once.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class HtmlElementAttributesAttribute : Attribute
    {
        [CanBeNull]
        public string Name { get; }

        public HtmlElementAttributesAttribute()
        {
        }

        public HtmlElementAttributesAttribute([NotNull] string name)
        {
            Name = name;
        }
    }
}
