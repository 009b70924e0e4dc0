/*
 * Holds one saved grouping by column, with a sort direction that may be null.
 */
using System.ComponentModel;

namespace ProcessesGUI.Frameworks.ViewPersistence;
public class GroupDescriptorProxy
{
    public string ColumnUniqueName { get; set; }
    public ListSortDirection? SortDirection { get; set; }
}
