/*
 * Class attribute holding one required attribute name; AllowMultiple lets a class list several
 * names by repeating it, each fixed by the constructor.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET attribute. Names an attribute that is required in the markup of the marked control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspRequiredAttributeAttribute : Attribute
    {
        [NotNull]
        public string Attribute { get; }

        public AspRequiredAttributeAttribute([NotNull] string attribute)
        {
            Attribute = attribute;
        }
    }
}
