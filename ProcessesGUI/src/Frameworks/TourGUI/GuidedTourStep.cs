/*
 * Describes one guided tour step: the callout's title and text, the element it points at, its
 * placement and pixel offsets, and which navigation buttons are enabled. A new step enables
 * Previous and Next, disables Tour Again and is placed to the right of its target.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ProcessesGUI.Frameworks.TourGUI;
/// <summary>
/// GuidedTourStep class is used to define tooltip information of target element.
/// </summary>
public class GuidedTourStep
{
    public GuidedTourStep()
    {
        IsPreviousStepEnabled = true;
        IsNextStepEnabled     = true;

        IsTourAgainEnabled    = false;
    }

    public string Description          { get; set; }
    public int    HorizontalOffset     { get; set; }
    public bool   IsNextStepEnabled     { get; set; }
    public bool   IsPreviousStepEnabled { get; set; }
    public bool   IsTourAgainEnabled    { get; set; }
    public FrameworkElement PlacementTarget  { get; set; }
    /// <summary>
    /// TourController gives any placement other than Left or Top the right-placement style.
    /// </summary>
    public PlacementMode    PlacementMode    { get; set; } = PlacementMode.Right;
    public int              SequenceIndex    { get; set; }
    public string           Title            { get; set; }
    public int              VerticalOffset   { get; set; }
}
