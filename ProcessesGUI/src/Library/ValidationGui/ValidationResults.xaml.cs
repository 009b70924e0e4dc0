/*
 * Shows the outcome of a library validation: a validity flag, plus the error and repair messages
 * joined into newline-separated text.
 */
using System.Collections.Generic;
using System.Windows;

namespace ProcessesGUI.Library.ValidationGui;

/// <summary>
///     Interaction logic for ValidationResults.xaml
/// </summary>
public partial class ValidationResults
{
    public string ErrorText { get; set; }
    public bool IsValid { get; set; }
    public string RepairsText { get; set; }

    /// <summary>
    /// Defaults to an invalid result with no errors and no repairs.
    /// </summary>
    public ValidationResults()
        : this((false, new List<string>(), new List<string>()))
    {
    }

    public ValidationResults((bool isValid, List<string> errors, List<string> repairs) validation)
    {
        InitializeComponent();
        IsValid = validation.isValid;
        ErrorText = string.Join(System.Environment.NewLine, validation.errors);
        RepairsText = string.Join(System.Environment.NewLine, validation.repairs);

        // The properties raise no change notification, so they are filled in before the window
        // binds to itself.
        LayoutRoot.DataContext = this;
    }
}
