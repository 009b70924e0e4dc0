using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// XAML attribute. Indicates that the marked property is used to bind an item of an ItemsControl-derived type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute
    {
    }
}
