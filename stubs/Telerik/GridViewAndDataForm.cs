// Stand-in for Telerik UI for WPF (not served): the grid view on WPF's DataGrid, and a data form that
// generates a labelled editor for each browsable property of its current item. Only what 001_ProcessesGUI uses.
using System;
using System.Collections;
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

    public class RadGridView : DataGrid
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(
            nameof(ShowGroupPanel), typeof(bool), typeof(RadGridView), new PropertyMetadata(true));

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
            set => Binding = value;
        }

        public string FilterMemberPath { get; set; }
    }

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

    /// <summary>Shows a field for each browsable public property of CurrentItem, in Display order.</summary>
    public class RadDataForm : ContentControl
    {
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            nameof(CurrentItem), typeof(object), typeof(RadDataForm), new PropertyMetadata(null, (d, e) => ((RadDataForm)d).GenerateFields()));

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public bool AutoGenerateFields { get; set; } = true;
        public DataFormCommandButtonsVisibility CommandButtonsVisibility { get; set; } = DataFormCommandButtonsVisibility.All;

        public event EventHandler<AutoGeneratingFieldEventArgs> AutoGeneratingField;

        private void GenerateFields()
        {
            var fields = new StackPanel { DataContext = CurrentItem };
            Content = fields;
            if (CurrentItem == null || !AutoGenerateFields) return;
            var properties = CurrentItem.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false)
                .OrderBy(p => p.GetCustomAttribute<DisplayAttribute>()?.GetOrder() ?? 0);
            foreach (var property in properties)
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
