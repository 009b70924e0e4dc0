/*
 * Holds the height and depth settings for cutting in several passes as float properties.
 * Attributes on them set the display order, descriptions and validation ranges. The one method,
 * GetSafeHeight, adds the spoil board, material and clearance heights to give a travel height. The
 * depth properties are only stored here.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using EvteTro.DISerialization;
using EvteTro.Annotation;

namespace Processes.Configs
{
    [ImageDescriber("Multiple Passes", "Define how to cut in multiple passes.", image: "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAAEnQAABJ0Ad5mH3gAAADdSURBVFhHY/wPBAwDCJig9IABmjogNK6A4fCxM1AedkDTKLB1jwbThnqaDFUl6QwS4qJgPjKgSxScv3QdHBrzFq9l+PLlG1QUAuiaBuYvWceQmFWFEi2MNm5RA5ILYNEyYA6AgQHNhjw8XAPnADtrE4b+9kr6ZENkAMqK9RVZDNJSEgyCAnz0cwAouMMCPRk8XGwZJCUQ5QFdHGBrZcKQlxGDtSBiADmAViAkNv//hcs3oDzsYLQ2pKkDRmtDGBitDbGB0doQBEZrw9HaEAxADqAVGK0NiQEj3QEMDACyd3EJ8qvmsAAAAABJRU5ErkJggg==")]
    public class MultiplePasses : IProcessConfig, IZebraExtendable
    {
        [Display(Name = "Material Height (mm)", Order = 1)]
        [Description("Height of the top of the material in mm. Normally the thickness of the material in mm.")]
        [Range(0, 100, ErrorMessage = "Height must be positive.")]
        public float MaterialHeight { get; set; } = 10;

        [Display(Name = "Clearance (mm)", Order = 2)]
        [Description("Clearance in mm required over the top of the material to traverse without snagging a blade. Actual travel height will be Material Height + LiftHieght")]
        [Range(0, 100, ErrorMessage = "Lift Height should be between 1 and 100mm.")]
        public float Clearance { get; set; } = 10;

        /// <summary>
        /// This property has no initializer, so it starts at 0. That is below the 0.1 minimum Range
        /// checks when validation runs, so it must be set before a validated instance is accepted.
        /// </summary>
        [Display(Name = "Cut Depth (mm)", Order = 3)]
        [Description("Depth to cut into the material in mm.")]
        [Range(0.1f, 100, ErrorMessage = "Cut Depth should be between 1 and 100mm.")]
        public float TotalCutDepth { get; set; }


        /// <summary>
        /// Like TotalCutDepth, this starts at 0 and needs a value of at least 0.1 to pass
        /// validation.
        /// </summary>
        [Display(Name = "Pass Depth (mm)", Order = 4)]
        [Description("Maximum depth of material to remove in a single pass in mm.")]
        [Range(0.1f, 100, ErrorMessage = "Pass Depth should be between 0.1 and 100mm.")]
        public float CutDepthPerPass { get; set; }


        [Display(Name = "Final Pass (mm)", Order = 5)]
        [Description("Depth of cut in the final pass. Used to produce a cleaner cut or to reduce cutting energy as parts become free.")]
        [Range(0, 100, ErrorMessage = "Cut Depth should be between 1 and 100mm.")]
        public float FinalPassCutDepth { get; set; }

        /// <summary>
        /// This is the only property whose range allows negative values, from -2 to 2 mm. It
        /// defaults to 0.
        /// </summary>
        [Display(Name = "Depth Adjust (mm)", Order = 6)]
        [Description("Small depth adjustment.")]
        [Range(-2, 2, ErrorMessage = "Only small depth Adjustments are permitted")]
        public float DepthAdjust { get; set; }

        [Display(Name = "Spoil Board Height (mm)", Order = 7)]
        [Description("Height of spoil board used")]
        [Range(0, 100, ErrorMessage = "Spoil board should be between 1 and 100mm.")]
        public float SpoilBoardHeight { get; set; }


        /// <summary>
        /// Sums three float properties and returns the result as a double. The addition is done in
        /// float before the value is widened. With the defaults, 0 spoil board plus 10 material
        /// plus 10 clearance gives 20 mm.
        /// </summary>
        public double GetSafeHeight()
        {
            return SpoilBoardHeight + MaterialHeight +Clearance; 
        }
    }
}
