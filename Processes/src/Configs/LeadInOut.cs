/*
 * Holds the settings for a lead-in and lead-out process step as auto-properties with defaults.
 * Attributes on each property supply display names, descriptions and, for numeric values, allowed
 * ranges. The class has no logic of its own. The nested PartStrategy enum selects where leads are
 * placed, and its zero member, None, is also the property default.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using TorvaRen.Serialization;
using EvteTro.DISerialization;
using EvteTro.Annotation;

using Newtonsoft.Json;

namespace Processes.Configs
{
    [ImageDescriber("LeadInOut", "Lead into and out of a shape to ensure pierce marks do not damage parts.", image: "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAACXBIWXMAAAsTAAALEwEAmpwYAAAAIGNIUk0AAHolAACAgwAA+f8AAIDpAAB1MAAA6mAAADqYAAAXb5JfxUYAAAGkSURBVHja7Nc/axRRFAXw3wSjsTHRTRaL9QNoEVYs0mxiISbEIoVlooWNIDbaWNj5DURMERubbGVKm20kZBCxUUgZhCAGBCUqpFDJ4thM4GUymF1nNYJzq3fvvD/n3XPveUyUJImDtD4HbCWAEkAJ4N8EcObs+SSKor8CIGpMzn4KA+trr48eGxoZgEq1VscNzGCgy70TLOMRnmEb4lZzN4DT9YlfanGlWit6yTYe4i6+ZgH0/eHD4RBuYR5H9nysVGtLmdjg5oeNi5nDP2MNG2lqO7ExnAr8aykVi7so2HkNd4quMTm7gOvBnFe4h+fYzOMxz8an5hq4jctBOI5bzYlcAMHCjxhO3Xe4gpXfTP9JPMW51N+OW83D+9XAiWD8Be8L8L+Ft4Hf34kOtIPxd/wo0ub41q0QhZzUMVoAwDAudQugP9NCFzCS3qYbG8Q0hoLYmz0pCotwfGpuFC8zqteLFoSrcau5mCcSoa3iDh4EsePphmMFqHiMJ51SMJ/q/1YPVLCN+7iZFrT9MiCt+gW86PVDlNsm5X9BCaAE8N8D+DkAeJNm5hPp95YAAAAASUVORK5CYII=")]
    public class LeadInOut : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// Defaults to None, the enum's zero member. AcceptInside and AcceptOutside also start as
        /// true, so a new instance sets no side preference.
        /// </summary>
        [Display(Name = "Part Strategy")]
        [Description("Add the lead in or lead out on the inside or outside of a part. This will override the Accept Inside/Outside settings.")]
        public PartStrategy Strategy { get; set; } = PartStrategy.None;

        [Display(Name = "Accept Inside")]
        [Description("If the cut path is closed - do you accept overcut into the centre of the shape. Note this is overridden by Strategy.")]
        public bool AcceptInside { get; set; } = true;

        [Display(Name = "Accept Outside")]
        [Description("If the cut path is closed - do you accept overcut outside of the shape. Note this is overridden by Strategy.")]
        public bool AcceptOutside { get; set; } = true;

        [Display(Name = "Join")]
        [Description("Apply a geometry join operation in order to form closed shapes used for boundary detection.")]
        public bool Join { get; set; } = true;

        [Display(Name = "Preserve Join Direction")]
        [Description("Preserve the direction of lines when conducting a join the operation.")]
        public bool JoinPreserveDirection { get; set; } = true;

        /// <summary>
        /// Range only applies when DataAnnotations validation runs over the object. The setter
        /// itself accepts any double, so a length outside 0 to 25 mm can still be assigned
        /// directly.
        /// </summary>
        [Display(Name = "Lead In (mm)")]
        [Description("Length of lead out in mm.")]
        [Range(0, 25)]
        public double LeadIn { get; set; } = 5;

        [Display(Name = "Lead Out (mm)")]
        [Description("Length of lead out in mm.")]
        [Range(0, 25)]
        public double LeadOut { get; set; } = 5;

        /// <summary>
        /// The value is in degrees, so the 0 to 360 range covers a full turn. The default of 30
        /// lies inside it.
        /// </summary>
        [Display(Name = "Minimum Angle (°)")]
        [Description("Apply adjustment where the cut encounters a turn angle of at least X degrees.")]
        [Range(0.0, 360.0)]
        public double MinimumAngle { get; set; } = 30;

        /// <summary>
        /// The enum is nested, so outside code names it LeadInOut.PartStrategy. JSON reading and
        /// writing of its values goes through the converter named in the attribute.
        /// </summary>
        [JsonConverter(typeof(UnknownEnumAsZeroSerializer))]
        public enum PartStrategy
        {
            /// <summary>
            /// Each member's numeric value is explicit, so reordering the members would not change
            /// what each number means.
            /// </summary>
            None = 0,

            [Description("Inside - ensure leadin is within parts.")]
            Inside = 1,

            [Description("Outside - ensure leadin is outside of parts.")]
            Outisde = 2
        }
    }
}
