/*
 * Parameter-only attribute that stores the AssertionConditionType value given to its constructor;
 * the property has no setter, so the value cannot change once the attribute is built.
 */
using System;

namespace ZebraUtilities.Resharper
{
    /// <summary>
    /// Indicates that the marked parameter is evaluated to true
    /// or to false within the body of a method invocation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : Attribute
    {
        public AssertionConditionType ConditionType { get; }

        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            ConditionType = conditionType;
        }
    }
}
