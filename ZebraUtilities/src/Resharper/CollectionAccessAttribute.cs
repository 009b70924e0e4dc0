/*
 * Attribute for constructors, methods and properties that stores one CollectionAccessType value,
 * fixed at construction and exposed through a read-only property.
 */
using System;

namespace ZebraUtilities.Resharper
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : Attribute
    {
        public CollectionAccessType CollectionAccessType { get; }

        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            CollectionAccessType = collectionAccessType;
        }
    }
}
