/*
 * Holds one saved filter condition: the operator, the value to compare and case sensitivity.
 */
using Telerik.Windows.Data;

namespace ProcessesGUI.Frameworks.ViewPersistence;
public class FilterDescriptorProxy
{
    public bool IsCaseSensitive { get; set; }
    public FilterOperator Operator { get; set; }
    public object Value { get; set; }
}
