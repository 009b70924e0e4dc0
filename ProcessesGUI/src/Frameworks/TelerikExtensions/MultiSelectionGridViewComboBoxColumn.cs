/*
 * A grid column for a list of ids, such as a process's tags of one tag type. Its cell shows the
 * ids' display texts (ListValueDisplayConvertor) joined by commas; editing it opens a multiple
 * selection combo box over ItemsSource whose selection is written back to the list as ids
 * (ListValueConvertor).
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace ProcessesGUI.Frameworks.TelerikExtensions;

/// <summary>
/// A row's ids are read and written only through DataMemberBinding's Converter, which receives the
/// whole row.
/// </summary>
public class MultiSelectionGridViewComboBoxColumn : GridViewComboBoxColumn
{
    /// <summary>
    /// Maps an ItemsSource item to the id kept in the list. It is used both for preselecting and
    /// for writing back, so it must match the stored ids exactly for an item to show as selected.
    /// </summary>
    public Func<object, string> ListValueConvertor { get; set; } = o => o?.ToString() ?? string.Empty;

    /// <summary>
    /// Maps each stored list entry to the text shown in the cell.
    /// </summary>
    public Func<object, string> ListValueDisplayConvertor { get; set; } = o => o?.ToString() ?? string.Empty;

    protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
    {
        var text = new TextBlock();
        // With no Path, the converter receives the whole row. For example, ids "3" and "7" that
        // display as Cut and Drill show as "Cut, Drill".
        text.SetBinding(TextBlock.TextProperty, new Binding
        {
            Source = dataItem,
            Converter = new DisplayConverter(DataMemberBinding?.Converter, ListValueDisplayConvertor),
        });
        return text;
    }

    protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
    {
        // Without a converter, ids is null: nothing is preselected and selection changes are not
        // written back.
        var ids = DataMemberBinding?.Converter?.Convert(dataItem, typeof(IList), null, CultureInfo.CurrentCulture) as IList;
        var combo = new RadComboBox { AllowMultipleSelection = true, ItemsSource = ItemsSource, DisplayMemberPath = DisplayMemberPath };
        // Preselection happens before SelectionChanged is subscribed, so the initially selected
        // items do not add their ids a second time.
        foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
        {
            if (ids != null && ids.Contains(ListValueConvertor(item))) combo.SelectedItems.Add(item);
        }
        combo.SelectionChanged += (_, e) =>
        {
            if (ids == null) return;
            // The row's list object is edited in place, with removals before additions.
            foreach (var removed in e.RemovedItems) ids.Remove(ListValueConvertor(removed));
            foreach (var added in e.AddedItems) ids.Add(ListValueConvertor(added));
        };
        return combo;
    }

    private class DisplayConverter : IValueConverter
    {
        private readonly IValueConverter? _toList;
        private readonly Func<object, string> _display;

        public DisplayConverter(IValueConverter? toList, Func<object, string> display)
        {
            _toList = toList;
            _display = display;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When there is no converter, or it returns null, the value itself is used if it is
            // enumerable; otherwise the cell text is empty.
            var list = (_toList?.Convert(value, typeof(IList), parameter, culture) ?? value) as IEnumerable;
            return string.Join(", ", list?.Cast<object>().Select(_display) ?? Enumerable.Empty<string>());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
