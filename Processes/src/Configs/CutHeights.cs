/*
 * Holds the vertical settings of a cut in millimetres and derives two Z heights from them by
 * simple sums. No value is clamped, so out-of-range inputs flow straight into the results.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    public class CutHeights : IProcessConfig, IZebraExtendable
    {
        [Display(Name = "Cut Depth (mm)", Order = 3)]
        [Description("Depth of cut into the material in mm.")]
        [Range(0, 100, ErrorMessage = "Cut Depth should be between 1 and 100mm.")]
        public float CutDepth { get; set; }


        [Display(Name = "Depth Adjust (mm)", Order = 4)]
        [Description("A manual adjustment to the Cut Height in mm. Use a positive number to raise the cut from the bed.")]
        [Range(-10, 10, ErrorMessage = "Depth adjustment must be between -10 and 10 mm.")]
        public float DepthAdjust { get; set; }

        [Display(Name = "Lift Height (mm)", Order = 2)]
        [Description("Height to lift clear of the material before traveling over the material.")]
        [Range(0, 100, ErrorMessage = "Lift Height should be between 1 and 100mm.")]
        public float LiftHeight { get; set; } = 30f;

        [Display(Name = "Material Height (mm)", Order = 1)]
        [Description("Height of metireal to be cut. ")]
        [Range(0, 100, ErrorMessage = "Material Height should be between 1 and 100mm.")]
        public float MaterialHeight { get; set; } = 10f;

        [Display(Name = "Spoil Board Height (mm)", Order = 5)]
        [Description("Height of spoil board used")]
        [Range(0, 100, ErrorMessage = "Spoil board should be between 1 and 100mm.")]
        public float SpoilBoardHeight { get; set; }


        /// <summary>
        /// This is the material top minus the cut depth, shifted by DepthAdjust. For example, spoil
        /// 5, material 10, depth 3 and adjust 0.5 give 5 + 10 - 3 + 0.5 = 12.5; with all defaults
        /// the result is 10.
        /// </summary>
        public float GetCutHeight()
        {
            
            return SpoilBoardHeight + MaterialHeight - CutDepth + DepthAdjust;
        }

        /// <summary>
        /// This ignores CutDepth and adds LiftHeight above the adjusted material top. With the
        /// defaults it is 0 + 10 + 0 + 30 = 40.
        /// </summary>
        public float GetSafeHeight()
        {
            return SpoilBoardHeight + MaterialHeight + DepthAdjust + LiftHeight;
        }
    }
}
