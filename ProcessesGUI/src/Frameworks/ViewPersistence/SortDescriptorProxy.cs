/*
 * Holds one saved sort: the column's unique name and its direction.
 */
using System.ComponentModel;

namespace ProcessesGUI.Frameworks.ViewPersistence;
public class SortDescriptorProxy
{
    public string ColumnUniqueName { get; set; }
    public ListSortDirection SortDirection { get; set; }
}
