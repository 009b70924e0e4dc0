/*
 * Assembly-level attribute recording a type name and a field name as strings; one assembly may
 * carry it many times.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Razor attribute. Declares a property of the given type that is injected into razor views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorInjectionAttribute : Attribute
    {
        [NotNull]
        public string FieldName { get; }

        [NotNull]
        public string Type { get; }

        /// <summary>
        /// The type string comes first and the field name second, the reverse of the property
        /// order.
        /// </summary>
        public RazorInjectionAttribute([NotNull] string type, [NotNull] string fieldName)
        {
            Type = type;
            FieldName = fieldName;
        }
    }
}
