/*
 * Assembly-level attribute storing one directive string, set once by its constructor;
 * AllowMultiple lets an assembly repeat it for several directives.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Razor attribute. Adds an arbitrary directive text to razor views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorDirectiveAttribute : Attribute
    {
        [NotNull]
        public string Directive { get; }

        public RazorDirectiveAttribute([NotNull] string directive)
        {
            Directive = directive;
        }
    }
}
