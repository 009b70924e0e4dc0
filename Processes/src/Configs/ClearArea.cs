/*
 * Holds the settings for hatching an area: tool width, hatch angle, boundary offset, line joining,
 * overlap, fillet and join options. Only GetOverlapPercent does any work, turning the integer
 * overlap percentage into a fraction; everything else is an auto-property with a default. Display
 * Order values set the edit order regardless of the order in which the properties are declared.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    [ImageDescriber("Clear Area", "Hatch an area","iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAACXBIWXMAAAsTAAALEwEAmpwYAAAAIGNIUk0AAHolAACAgwAA+f8AAIDpAAB1MAAA6mAAADqYAAAXb5JfxUYAAAJ6SURBVHjaxFfLbtUwED3jXBZI/AFLxIbvGt9809j5o7ssFCE2iCJQkaDAFVVbkgwLJpWTxnlcBdXSyI4yPjOZx7FDqorHHG6BTgHglfe+sXWxpQO7qZchhC8AWgBtVVUOwF2M8RmAGwCbhI4mUlAQUT32QlXJnFcAzaYpICIlIgBQEfksIp9E5CMAMHOrqg6ACyGcEVEdQngDgEymPkbNaQoh9L7mXpi5BaBmiFJh5ibRg4icm5OvU4wxYebacGtVLQwTqooHxjth5rsJwNSBsyXGE9wm5wBE5JuBXq4ErWecfWu471PjqrqoDR+MGOOOmRuriybGuFuxXUeLMMa42ol0ntB7UOfDluqE5oopFRGBiNyvV+zt2aFTqbjXSgAOh8NJkdydSiD7/X7UgS2JCN2cicA7ItIQwvmSLzcioiFuLwLe+7ZjPO+9U1UQETJpoqUHmve+TuYixXOp8aqqCABsbr336JwYAKZ7nT2PRs17X1dVVRiuA9Ck+qn3TkR+AYCIXHXvUuVkNGVZvgCAsixfAqgzegCwE5EPhnsxPM5dJqw009uFUTeYuY0xPpmpA5dN16C3j0aZP7reZuZsT//b3nvOccZFcrr2MRacZIsIJmd8TtxM9S4n+BWElivCxxlzeZ04Cy4tr18XpkhnU+C913ReSONLiKhN59EIMLMOLhk6c8m4sgh8V9XnE7rDm1Y72gUGemugNzOd0Y7ciGjC2Z+Ge5zrgqVE5CxiYGa1S4kOQz5CRDRHRH/M09u1hWXkdezILA21iPw23OshBm31b2jHbe4npsj9wGzmQAjhuluXZfmUmRFjpNU8sIHQVAf9txScOv4OAKWManww449WAAAAAElFTkSuQmCC")]
    public class ClearArea : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// Both ends of 0 to 360 are allowed, so 0 and 360 describe the same direction. The default
        /// is 0.
        /// </summary>
        [Display(Name = "Angle (°)", Order = 2)]
        [Description("Angle of the clearance tool paths in degrees")]
        [Range(0, 360, ErrorMessage = "Must be positive angle in degrees.")]
        public double HatchAngleDegrees { get; set; } = 0;


        /// <summary>
        /// This defaults to false while JoinLines defaults to true, so per this description
        /// JoinLines must also be switched off before this is enabled.
        /// </summary>
        [Display(Name = "Force Lines in One Direction", Order = 5)]
        [Description("Ensure lines are only cut in one direction. To use this option you must turn off line joining.")]
        public bool LinesCutInOneDirection { get; set; }


        /// <summary>
        /// Returns (100 - LineOverlap) as a fraction of 100. The integer subtraction happens first,
        /// then division by 100.0 makes the result a double, so 50 gives 0.5, 0 gives 1.0 and 99
        /// gives 0.01.
        /// </summary>
        public double GetOverlapPercent()
        {
            return (100 - this.LineOverlap)/100.0;
        }

        /// <summary>
        /// A radius of 0 turns filleting off, as the description says. The default of 3 mm matches
        /// the Chamfer and Fillet radius defaults.
        /// </summary>
        [Display(Name = "Fillet Radius (mm)", Order = 5)]
        [Description("Apply a fillet to the generated tool paths to avoid burning by router stops. Use 0 to disable.")]
        [Range(0, 1000, ErrorMessage = "Range must be between 0 and 1000mm")]
        public double FilletRadius { get; set; } = 3;

        [Display(Name = "Join Lines", Order = 4)]
        [Description("Join hatching lines into a single zigzag")]
        public bool JoinLines { get; set; } = true;

        [Display(Name = "Join Options", Order = 10)]
        [Description("Geometry may require joining so that corners may be identified.")]
        public JoinOptions JoinOptions { get; set; } = JoinOptions.Join;

        [Display(Name = "Line Overlap (%)", Order = 6)]
        [Description("Geometry may require joining so that corners may be identified.")]
        [Range(0, 99, ErrorMessage = "Range must be between 0 and 99%")]
        public int LineOverlap { get; set; } = 50;

        [Display(Name = "Offset Boundary", Order = 3)]
        [Description("Should the boundary be offset by half the tool width? Yes for routing, no for laser.")]
        public bool OffsetBoundary { get; set; } = true;

        [Display(Name = "Tool Width (mm)", Order = 1)]
        [Description("Width the tool will clear on one pass in mm.")]
        [Range(0, 1000, ErrorMessage = "Width must be positive")]
        public float ToolWidth { get; set; } = 4f;
    }
}
