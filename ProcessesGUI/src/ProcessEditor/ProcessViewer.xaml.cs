/*
 * Displays one process and its ordered list of configuration parts, with the control bound to
 * itself. Dependency properties supply the process, the library whose tools fill the tool picker,
 * and an edit flag. When a new process is set, its first config is selected. Buttons add a fresh
 * instance of the chosen config type, delete the selected config, or move it up or down. A
 * multi-value converter shows an error marker unless the process meets its tool configuration
 * requirements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors.Core;
using Processes;
using Processes.Tools;
using Serilog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataForm;

namespace ProcessesGUI.ProcessEditor;

/// <summary>
///     Interaction logic for ProcessViewer.xaml
/// </summary>
public partial class ProcessViewer
{
    /// <summary>
    /// Defaults to false, so generated form fields are read-only until the host turns editing on.
    /// </summary>
    public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
        nameof(IsEditable), typeof(bool), typeof(ProcessViewer), new PropertyMetadata(defaultValue: false));

    public static readonly DependencyProperty ProcessLibraryProperty = DependencyProperty.Register(
        nameof(ProcessLibrary), typeof(ProcessLibrary), typeof(ProcessViewer), new PropertyMetadata(null));

    /// <summary>
    ///     Process
    /// </summary>
    public static readonly DependencyProperty ProcessProperty = DependencyProperty.Register(
        nameof(Process), typeof(IProcess), typeof(ProcessViewer),
        new PropertyMetadata(defaultValue: null, ProcessChanged));

    public ProcessViewer()
    {
        InitializeComponent();
        LayoutRoot.DataContext = this;
    }

    /// <summary>
    /// Opens a help popup for the config passed as the parameter; any other parameter is ignored.
    /// </summary>
    public ICommand ShowHelp =>
        new ActionCommand(obj =>
        {
            if (obj is IProcessConfig processConfig)
            {
                var popup = new ProcessConfigHelpPopup(this, processConfig);
                popup.ShowWindow = true;
            }
        });

    private void RadDataForm_AutoGeneratingField(object? sender, AutoGeneratingFieldEventArgs e)
    {
        // Replaces the generated `Tool` field with a combo box over the library's tools. It shows
        // each tool's `Name` and writes the chosen `ToolNumber` back to `Tool` two-way.
        if (e.PropertyName == "Tool")
        {
            var toolField = new DataFormComboBoxField
            {
                ItemsSource = ProcessLibrary.Tools, SelectedValuePath = "ToolNumber",
                DisplayMemberPath = "Name",
                DataMemberBinding = new Binding("Tool")
                    { Mode = BindingMode.TwoWay },
                Label = "Tool"
            };
            e.DataField = toolField;
        }

        // Applies to every generated field, the tool combo included, using the `IsEditable` value
        // at the time the field is generated.
        e.DataField.IsReadOnly = !IsEditable;
    }

    public bool IsEditable
    {
        get => (bool)GetValue(IsEditableProperty);
        set => SetValue(IsEditableProperty, value);
    }

    public ProcessLibrary? ProcessLibrary
    {
        get => (ProcessLibrary)GetValue(ProcessLibraryProperty);
        set => SetValue(ProcessLibraryProperty, value);
    }

    /// <summary>
    /// Selects the first config when the new process has at least one. With a null process or an
    /// empty list, the selection is left as it is.
    /// </summary>
    private static void ProcessChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is ProcessViewer viewer)
        {
            var list = viewer.Process?.Configs;
            if (list?.Count > 0)
            {
                viewer.ProcessConfigListBox.SelectedIndex = 0;
            }
        }
    }

    public IProcess? Process
    {
        get => (IProcess)GetValue(ProcessProperty);
        set => SetValue(ProcessProperty, value);
    }


    private void btnAddProcessConfig_Click(object? sender, RoutedEventArgs e)
    {
        if (Process == null)
        {
            return;
        }

        if (cmbAddConfigTypes.SelectedItem is not IProcessConfig selectedNewConfig)
        {
            return;
        }

        try
        {
            // Builds a new instance of the selected item's runtime type with its parameterless
            // constructor. The combo item only names the type, and its values are not copied.
            if (Activator.CreateInstance(selectedNewConfig.GetType()) is IProcessConfig newConfig)
            {
                Process.Configs.Add(newConfig);
            }
            else
            {
                // Sends a non-config result into the catch block, so every failure is logged
                // instead of thrown.
                throw new ArgumentNullException(nameof(newConfig));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to add config part {ConfigName}", selectedNewConfig);
        }
    }

    private void btnDeleteProcessConfig_Click(object? sender, RoutedEventArgs e)
    {
        if (Process == null)
        {
            return;
        }

        if (ProcessConfigListBox.SelectedItem is not IProcessConfig selectedConfig)
        {
            return;
        }

        // `Remove` returns false when the item is not in the list. That case is logged rather than
        // thrown.
        if (!Process.Configs.Remove(selectedConfig))
        {
            Log.Error("Failed to delete config part {ConfigName}", selectedConfig);
        }
    }

    private void btnProcessConfigUp_Click(object? sender, RoutedEventArgs e)
    {
        if (Process != null)
        {
            if (ProcessConfigListBox.SelectedItem is IProcessConfig selectedConfig)
            {
                var currentIndex = Process.Configs.IndexOf(selectedConfig);
                // The target index is clamped at 0. For example, index 3 moves to 2, while the top
                // item gives `Move(0, 0)` and stays put.
                Process.Configs.Move(currentIndex, Math.Max(currentIndex - 1, 0));
            }
        }
    }

    private void btnProcessConfigDown_Click(object? sender, RoutedEventArgs e)
    {
        if (Process != null)
        {
            if (ProcessConfigListBox.SelectedItem is IProcessConfig selectedConfig)
            {
                var currentIndex = Process.Configs.IndexOf(selectedConfig);
                // The target index is clamped at `Count - 1`. With five configs, index 2 moves to
                // 3, while index 4 stays at 4.
                Process.Configs.Move(currentIndex, Math.Min(currentIndex + 1, Process.Configs.Count - 1));
            }
        }
    }
}

/// <summary>
/// Expects the process at `values[0]` and the library's tools at `values[1]`, and returns the
/// visibility of an error marker.
/// </summary>
public class ShowErrorIfToolRequirementsNotMetConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values.Length < 2
            || values[0] is not IProcess process
            || values[1] is not IEnumerable<ITool> tools)
        {
            // Missing or mistyped inputs leave the error marker visible.
            return Visibility.Visible;
        }

        // Materialises the tool sequence into a list before the requirement check.
        var toolList = tools.ToList();
        // The marker is hidden only when the requirement check returns true.
        return ToolManagement.EnforceToolConfigurationRequirements(process, toolList)
            ? Visibility.Hidden
            : Visibility.Visible;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        System.Globalization.CultureInfo culture)
    {
        // The converter is one-way; converting back is not supported.
        throw new NotSupportedException();
    }
}
