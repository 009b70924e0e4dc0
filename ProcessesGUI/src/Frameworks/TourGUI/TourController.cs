/*
 * Shows the guided tour as one reused RadCallout placed next to the current step's target element.
 * The constructor builds a TourViewModel, passing OnGuidedTourStepChanged to it as its step
 * callback. It creates the callout with the model as content and loads three placement styles from
 * the window's resources. StartGuidedTour shows step 0 and marks the model as started. After that,
 * the model reports each step index through the callback, and unloading the window closes the
 * callout.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Telerik.Windows.Controls;

namespace ProcessesGUI.Frameworks.TourGUI;

/// <summary>
/// TourController class is to control visuals of guided tour feature.
/// </summary>
public class TourController
{
    private readonly RadCallout _callout;
    private readonly Style _calloutLeftPlacementStyle;
    private readonly Style _calloutRightPlacementStyle;
    private readonly Style _calloutTopPlacementStyle;
    private readonly List<GuidedTourStep> _steps;
    private readonly TourViewModel _tourModel;

    public TourController(ContentControl window, List<GuidedTourStep> steps, bool autoStart = false)
    {
        _steps     = steps;
        // The model receives both the callback and the same step list, so the indices it reports
        // line up with _steps.
        _tourModel = new TourViewModel(OnGuidedTourStepChanged, steps);

        if (autoStart)
        {
            // Starting on Loaded means the steps' target elements are in the window's visual tree
            // before the first callout is placed.
            window.Loaded += delegate
            {
                StartGuidedTour();
            };
        }

        window.Unloaded += delegate
        {
            CalloutPopupService.Close(_callout);
        };

        // TryFindResource returns null when the key is missing, and the callout then has no
        // content template.
        DataTemplate resizableCalloutContentTemplate = window.TryFindResource("GuidedTourCalloutContentTemplate") as DataTemplate;

        // One callout is reused for every step, and its content and data context are the view
        // model, so the template binds to the tour state. Its size is fixed at 320 by 150.
        _callout = new RadCallout()
                   {
                       DataContext          = _tourModel,
                       Content              = _tourModel,
                       ContentTemplate      = resizableCalloutContentTemplate,
                       Background           = new SolidColorBrush(Colors.White),
                       TextAlignment        = TextAlignment.Left,
                       Padding              = new Thickness(0),
                       Width                = 320,
                       Height               = 150,
                       StrokeThickness      = 1,
                       UseLayoutRounding    = true
                   };

        // Each style is null if its key is missing, and assigning it in OnGuidedTourStepChanged
        // then clears the callout's style.
        _calloutRightPlacementStyle = window.TryFindResource("CalloutInsidePopup_RightPlacementStyle") as Style;
        _calloutLeftPlacementStyle  = window.TryFindResource("CalloutInsidePopup_LeftPlacementStyle") as Style;
        _calloutTopPlacementStyle   = window.TryFindResource("CalloutInsidePopup_TopPlacementStyle") as Style;
    }

    public void StartGuidedTour()
    {
        CalloutPopupService.CloseAll();

        OnGuidedTourStepChanged(0);
        _tourModel.IsTourStarted = true;
    }

    private void OnGuidedTourStepChanged(int selectedIndex)
    { // Show the callout of current guided tour step.
        // The previous step's callout is closed first. An index outside the list, such as
        // _steps.Count after the last step, therefore leaves no callout showing.
        CalloutPopupService.CloseAll();

        if (selectedIndex < 0 || selectedIndex >= _steps.Count)
        {
            return;
        }

        GuidedTourStep step = _steps[selectedIndex];

        // AutoClose is false, so the callout stays open until the next step change, a restart or
        // the window unloading.
        CalloutPopupSettings settings = new()
                                        {
                                            Placement             = step.PlacementMode,
                                            HorizontalOffset      = step.HorizontalOffset,
                                            VerticalOffset        = step.VerticalOffset,
                                            AutoClose             = false,
                                            ShowAnimationDuration = 0.45,
                                            CloseAnimationDuration = 0.2,
                                            CloseAnimationType     = CalloutAnimation.Fade
                                        };

        // The style has to match the placement so the callout's drawn shape fits the side it opens
        // on. Any mode other than Left or Top, Bottom included, falls to the right style.
        switch (step.PlacementMode)
        {
            case PlacementMode.Left :
            {
                _callout.Style = _calloutLeftPlacementStyle;
                break;
            }

            case PlacementMode.Top :
            {
                _callout.Style = _calloutTopPlacementStyle;
                break;
            }

            default :
            {
                _callout.Style = _calloutRightPlacementStyle;
                break;
            }
        }

        // Applies the new style's layout before Show positions the callout against the target.
        _callout.UpdateLayout();
        CalloutPopupService.Show(_callout, step.PlacementTarget, settings);
    }
}
