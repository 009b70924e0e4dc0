/*
 * Holds a grid column's saved layout: its display position, header, unique name and Telerik width.
 */
using Telerik.Windows.Controls;

namespace ProcessesGUI.Frameworks.ViewPersistence;
public class ColumnProxy
{
    public int DisplayOrder { get; set; }
    public string Header { get; set; }
    public string UniqueName { get; set; }
    public GridViewLength Width { get; set; }
}
