using System;

namespace EvteTro.Resharper
{
    /// <summary>
    /// Specify how value of the parameter of a function would be used within IEnumerable, ICollection, IList, 
    /// IDictionary and ISet.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        
        Read = 1,
        
        ModifyExistingContent = 2,
        
        UpdatedContent = ModifyExistingContent | 4
    }
}
