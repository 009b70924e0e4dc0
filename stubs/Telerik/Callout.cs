// Stand-in for Telerik UI for WPF (not served): a callout shown in a popup beside a target element.
// Only what ProcessesGUI uses; animations are not played.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public enum CalloutAnimation { None, Fade, Move, Reveal, Scale }

    public class CalloutPopupSettings
    {
        public PlacementMode Placement { get; set; } = PlacementMode.Right;
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
        public bool AutoClose { get; set; } = true;
        public double ShowAnimationDuration { get; set; }
        public double CloseAnimationDuration { get; set; }
        public CalloutAnimation CloseAnimationType { get; set; }
    }

    public class RadCallout : ContentControl
    {
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            nameof(TextAlignment), typeof(TextAlignment), typeof(RadCallout), new PropertyMetadata(TextAlignment.Center));

        /// <summary>
        /// No outline is drawn in this stub, so StrokeThickness has no visible effect; Telerik's
        /// RadCallout uses it to stroke its callout shape.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(RadCallout), new PropertyMetadata(1.0));

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }

    public static class CalloutPopupService
    {
        private static readonly Dictionary<RadCallout, Popup> Open = new Dictionary<RadCallout, Popup>();

        public static void Show(RadCallout callout, FrameworkElement placementTarget, CalloutPopupSettings settings)
        {
            Close(callout);
            var popup = new Popup
            {
                Child = callout,
                PlacementTarget = placementTarget,
                Placement = settings.Placement,
                HorizontalOffset = settings.HorizontalOffset,
                VerticalOffset = settings.VerticalOffset,
                StaysOpen = !settings.AutoClose,
                AllowsTransparency = true,
            };
            Open[callout] = popup;
            popup.IsOpen = true;
        }

        public static void Close(RadCallout callout)
        {
            if (callout == null || !Open.TryGetValue(callout, out var popup)) return;
            popup.IsOpen = false;
            popup.Child = null;
            Open.Remove(callout);
        }

        public static void CloseAll()
        {
            foreach (var callout in new List<RadCallout>(Open.Keys)) Close(callout);
        }
    }
}
