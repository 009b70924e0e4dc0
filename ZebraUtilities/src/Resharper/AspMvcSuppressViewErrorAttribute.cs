using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// ASP.NET MVC attribute. Allows disabling inspections for MVC views within a class or a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class AspMvcSuppressViewErrorAttribute : Attribute
    {
    }
}
