// Stand-in for Telerik UI for WPF (not served): the grid view on WPF's DataGrid, and a data form that
// generates a labelled editor for each browsable property of its current item. Only what ProcessesGUI uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Data.DataForm;

namespace Telerik.Windows.Controls
{
    public enum GridViewLengthUnitType { Auto, Pixel, SizeToCells, SizeToHeader, Star }

    public struct GridViewLength
    {
        public GridViewLength(double value, GridViewLengthUnitType unitType)
        {
            Value = value;
            UnitType = unitType;
        }

        public double Value { get; }
        public GridViewLengthUnitType UnitType { get; }

        public static implicit operator GridViewLength(double pixels) => new GridViewLength(pixels, GridViewLengthUnitType.Pixel);

        public static implicit operator DataGridLength(GridViewLength length) => length.UnitType switch
        {
            GridViewLengthUnitType.Auto => DataGridLength.Auto,
            GridViewLengthUnitType.SizeToCells => DataGridLength.SizeToCells,
            GridViewLengthUnitType.SizeToHeader => DataGridLength.SizeToHeader,
            GridViewLengthUnitType.Star => new DataGridLength(length.Value, DataGridLengthUnitType.Star),
            _ => new DataGridLength(length.Value),
        };
    }

    /// <summary>
    /// A DataGrid whose auto-generated columns, one text column for each browsable property, come from the
    /// items' runtime type: WPF's own take the declared item type, which for an interface leaves out the members
    /// of its base interfaces.
    /// </summary>
    public class RadGridView : DataGrid
    {
        /// <summary>
        /// ShowGroupPanel is only stored: no group panel is shown and rows are never grouped,
        /// whereas Telerik's grid shows a panel for grouping by dragged column headers when this is
        /// true.
        /// </summary>
        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(
            nameof(ShowGroupPanel), typeof(bool), typeof(RadGridView), new PropertyMetadata(true));

        private readonly List<DataGridColumn> _generatedColumns = new List<DataGridColumn>();
        private Type _generatedFor;

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e) => e.Cancel = true;

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            var type = Items.Cast<object>().FirstOrDefault(i => i != CollectionView.NewItemPlaceholder)?.GetType();
            if (!AutoGenerateColumns || type == null || type == _generatedFor) return;
            _generatedFor = type;
            _generatedColumns.ForEach(c => Columns.Remove(c));
            _generatedColumns.Clear();
            foreach (var property in RadDataForm.BrowsableProperties(type))
            {
                var writable = property.SetMethod?.IsPublic == true;
                var column = new DataGridTextColumn
                {
                    Header = property.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? property.Name,
                    IsReadOnly = !writable,
                    Binding = new Binding(property.Name) { Mode = writable ? BindingMode.TwoWay : BindingMode.OneWay },
                };
                _generatedColumns.Add(column);
                Columns.Add(column);
            }
        }

        public bool ShowGroupPanel
        {
            get => (bool)GetValue(ShowGroupPanelProperty);
            set => SetValue(ShowGroupPanelProperty, value);
        }
    }

    public class GridViewColumn : DataGridTemplateColumn { }

    public class GridViewDataColumn : DataGridTextColumn
    {
        public Binding DataMemberBinding
        {
            get => Binding as Binding;
            set
            {
                Binding = value;
                Header ??= value?.Path?.Path;
            }
        }

        /// <summary>
        /// This is only stored; nothing in this stub filters by it, because the grid offers no
        /// column filtering.
        /// </summary>
        public string FilterMemberPath { get; set; }
    }

    /// <summary>
    /// The cells stay a plain text column that shows the bound value itself, and ItemsSource and
    /// DisplayMemberPath are only stored; Telerik's combo column shows the matching item's display
    /// member and edits with a combo box.
    /// </summary>
    public class GridViewComboBoxColumn : GridViewDataColumn
    {
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMemberPath { get; set; }
    }

    public enum DataFormCommandButtonsVisibility { None, Add, Edit, Delete, Commit, Cancel, Navigation, All }

    /// <summary>A labelled editor bound to one property of the form's current item.</summary>
    public class DataFormDataField : ContentControl
    {
        public string Label { get; set; }
        public Binding DataMemberBinding { get; set; }
        public bool IsReadOnly { get => !IsEnabled; set => IsEnabled = !value; }
        internal Type PropertyType { get; set; }

        internal virtual FrameworkElement CreateEditor()
        {
            if (PropertyType == typeof(bool))
            {
                var check = new CheckBox();
                check.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, DataMemberBinding);
                return check;
            }
            if (PropertyType != null && PropertyType.IsEnum)
            {
                var choice = new ComboBox { ItemsSource = Enum.GetValues(PropertyType) };
                choice.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, DataMemberBinding);
                return choice;
            }
            var text = new TextBox();
            text.SetBinding(TextBox.TextProperty, DataMemberBinding);
            return text;
        }
    }

    public class DataFormComboBoxField : DataFormDataField
    {
        public IEnumerable ItemsSource { get; set; }
        public string SelectedValuePath { get; set; }
        public string DisplayMemberPath { get; set; }

        internal override FrameworkElement CreateEditor()
        {
            var choice = new ComboBox { ItemsSource = ItemsSource, SelectedValuePath = SelectedValuePath, DisplayMemberPath = DisplayMemberPath };
            choice.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, DataMemberBinding);
            return choice;
        }
    }

    /// <summary>
    /// Shows a field for each browsable public property of CurrentItem, in Display order. The fields are made when
    /// the form is shown, and again when CurrentItem changes while it is shown.
    /// </summary>
    public class RadDataForm : ContentControl
    {
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            nameof(CurrentItem), typeof(object), typeof(RadDataForm), new PropertyMetadata(null, (d, e) =>
            {
                if (((RadDataForm)d).IsLoaded) ((RadDataForm)d).GenerateFields();
            }));

        public RadDataForm()
        {
            Loaded += (_, _) => GenerateFields();
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public bool AutoGenerateFields { get; set; } = true;
        /// <summary>
        /// This is only stored: the form draws no command buttons, whereas Telerik's RadDataForm
        /// shows the chosen add, edit, delete, commit, cancel and navigation buttons.
        /// </summary>
        public DataFormCommandButtonsVisibility CommandButtonsVisibility { get; set; } = DataFormCommandButtonsVisibility.All;

        public event EventHandler<AutoGeneratingFieldEventArgs> AutoGeneratingField;

        private void GenerateFields()
        {
            var fields = new StackPanel { DataContext = CurrentItem };
            Content = fields;
            if (CurrentItem == null || !AutoGenerateFields) return;
            foreach (var property in BrowsableProperties(CurrentItem.GetType()))
            {
                var display = property.GetCustomAttribute<DisplayAttribute>();
                var args = new AutoGeneratingFieldEventArgs(property.Name, new DataFormDataField
                {
                    Label = display?.GetName() ?? property.Name,
                    PropertyType = property.PropertyType,
                    IsReadOnly = property.SetMethod?.IsPublic != true,
                    DataMemberBinding = new Binding(property.Name) { Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay },
                });
                AutoGeneratingField?.Invoke(this, args);
                if (args.Cancel || args.DataField == null) continue;
                var field = args.DataField;
                field.Content = new DockPanel { Children = { new Label { Content = field.Label, Width = 160 }, field.CreateEditor() } };
                fields.Children.Add(field);
            }
        }

        internal static IEnumerable<PropertyInfo> BrowsableProperties(Type type) => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false)
            .OrderBy(p => p.GetCustomAttribute<DisplayAttribute>()?.GetOrder() ?? 0);
    }
}

namespace Telerik.Windows.Controls.Data.DataForm
{
    public class AutoGeneratingFieldEventArgs : EventArgs
    {
        public AutoGeneratingFieldEventArgs(string propertyName, DataFormDataField dataField)
        {
            PropertyName = propertyName;
            DataField = dataField;
        }

        public string PropertyName { get; }
        public DataFormDataField DataField { get; set; }
        public bool Cancel { get; set; }
    }
}
