/*
 * Assembly-level attribute storing a single namespace name; AllowMultiple lets an assembly declare
 * it repeatedly, once per name, each fixed at construction.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Razor attribute. Names a namespace to be imported within razor views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorImportNamespaceAttribute : Attribute
    {
        [NotNull]
        public string Name { get; }

        public RazorImportNamespaceAttribute([NotNull] string name)
        {
            Name = name;
        }
    }
}
