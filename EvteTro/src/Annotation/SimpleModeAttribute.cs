/*
 * Marks a property with an integer order, exposed through the public Order field.
 */
using System;

namespace EvteTro.Annotation
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SimpleModeAttribute : Attribute
    {
        public readonly int Order;
        public SimpleModeAttribute(int order) { Order = order; }
    }
}
