using System;


// ReSharper disable InconsistentNaming

// ReSharper disable once CheckNamespace
namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ItemNotNull and ItemCanBeNull are markers without arguments that say whether the items of a
    /// marked collection or result may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class ItemNotNullAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class ItemCanBeNullAttribute : Attribute {}

    /// <summary>
    /// NotNull and CanBeNull are markers without arguments that say whether the marked element may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute {}

    /// <summary>
    /// FormatParameterName names the parameter of the marked member that holds the format string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Delegate | AttributeTargets.Property | AttributeTargets.Constructor)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        [NotNull]
        public string FormatParameterName { get; }

        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }
    }

    /// <summary>
    /// AllowMultiple lets one member name several value providers, each kept in Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ValueProviderAttribute : Attribute
    {
        [NotNull]
        public string Name { get; }

        public ValueProviderAttribute([NotNull] string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Marker without arguments for values that must not be negative.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.Delegate)]
    public sealed class NonNegativeValueAttribute : Attribute {}

    /// <summary>
    /// Marks a parameter that receives the name of one of the caller's parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute {}
    
    /// <summary>
    /// Applies to any target. The parameterless constructor chains to the bool overload with true.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        public bool Required { get; }

        public LocalizationRequiredAttribute() : this(true) {}

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }
    }
    
    /// <summary>
    /// Marks types whose values should not be compared with == or !=.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute {}

    /// <summary>
    /// Applied to its own declaration with typeof(Attribute), so it is meant only for attribute
    /// classes. AllowMultiple lets a class list several required base types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true), BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        [NotNull]
        public Type BaseType { get; }

        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }
    }
    
    /// <summary>
    /// Marks a parameter, such as a delegate or sequence, that is used only during the call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute {}

    /// <summary>
    /// Marks methods that have no observable side effects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SourceTemplateAttribute : Attribute {}

    /// <summary>
    /// The six location-format attributes from here on share one shape: assembly, field or property
    /// targets, repeatable, with a Format string kept as given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcAreaMasterLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcAreaPartialViewLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcAreaViewLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcMasterLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcPartialViewLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        [NotNull]
        public string Format { get; }

        public AspMvcViewLocationFormatAttribute([NotNull] string format)
        {
            Format = format;
        }
    }

    /// <summary>
    /// Markers without arguments for master pages, model types and partial views; the model-type
    /// marker applies only to parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class AspMvcPartialViewAttribute : Attribute {}
}
