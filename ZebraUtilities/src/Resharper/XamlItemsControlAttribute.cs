using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// XAML attribute. Indicates that the marked type should be treated as an ItemsControl-derived type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : Attribute
    {
    }
}
