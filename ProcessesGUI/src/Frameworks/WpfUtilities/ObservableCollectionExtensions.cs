/*
 * Adds each item with Add in enumeration order, so one CollectionChanged event fires per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace ProcessesGUI.Frameworks.WpfUtilities;
public static class ObservableCollectionExtensions
{
    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }
}
