/*
 * Holds the blade overcut and undercut settings as plain auto-properties with defaults, split by
 * Display GroupName into Adjustment, Nesting, Micro Cuts and Join groups. Order values are
 * numbered in separate bands per group (1 to 4, 21 to 23, 31 to 33, 61 to 62), so a new setting
 * can go into its group without renumbering the others. The Range attributes only describe allowed
 * values, and none of the setters check them.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    [ImageDescriber("BladeAdjust", "Enables under and over cutting of parts to ensure a clean cut.", "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAIGNIUk0AAHolAACAgwAA+f8AAIDpAAB1MAAA6mAAADqYAAAXb5JfxUYAAAAJcEhZcwAACxIAAAsSAdLdfvwAAADTSURBVFhH7ZVNCsIwEEaj3k3Bjb+g4BEUz6AbN/UeOeaYgIHk61dJSklcTOFR+jrtvE2pEZGmUFkTKhFrrRDobClUIn6hcaOBvw54PF9z5oegEikJCLj7C+YRKr8LEkjAaOJdyeKAH4oXTokGZAcg8Us220Mxy9Varrd7dgDCAnrP7fbH5BN0z838GY94JrkIwHJPVsAvwrvQ9wRjioAhqEQ0QAM0QAM0gAU4R2dLoRLBAP9rbRpwOl/aBnTd22k+WwqViA9AcGYsVNaEyppQWQ8xH/HnjSPtZgQHAAAAAElFTkSuQmCC")]
    public class BladeAdjust : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// This is a signed value: the default of 2 overcuts by 2 mm, while -2 would undercut by 2
        /// mm. The range is symmetric, with 75 mm either way.
        /// </summary>
        [Display(Name = "Start Adjustment (mm)", GroupName = "Adjustment", Order = 1,
            Description = "Adjustment in mm. Positive value will overcut. Negative will undercut.")]
        [Range(-75, 75)]
        public double StartAdjustment { get; set; } = 2;

        [Display(Name = "End Adjustment (mm)", GroupName = "Adjustment", Order = 2,
            Description = "Adjustment in mm. Positive value will overcut. Negative will undercut.")]
        [Range(-75, 75)]
        public double EndAdjustment { get; set; } = 2;

        /// <summary>
        /// The range of 0 to 360 is inclusive at both ends. With the default of 30, only turns of
        /// at least 30 degrees qualify, as the description states.
        /// </summary>
        [Display(Name = "Minimum Angle (°)", GroupName = "Adjustment", Order = 3,
            Description = "Apply adjustment where the cut encounters a turn angle of at least X degrees.")]
        [Range(0, 360)]
        public double MinimumAngle { get; set; } = 30;

        /// <summary>
        /// Per its description this length takes precedence over the micro cut settings below, so a
        /// segment shorter than the default 0.1 mm is dropped rather than micro cut.
        /// </summary>
        [Display(Name = "Minimum Segment Length (mm)", GroupName = "Adjustment", Order = 4,
            Description = "Segments below this length (mm) will be dropped - this over rides MicroCuts")]
        [Range(0, 100)]
        public double MinimumSegmentLength { get; set; } = 0.1;


        [Display(Name = "Accept Inside", GroupName = "Nesting", Order = 21,
            Description = "If the cut path is closed - do you accept overcut into the centre of the shape.")]
        public bool AcceptInside { get; set; } = true;

        [Display(Name = "Accept Outside", GroupName = "Nesting", Order = 22,
            Description = "If the cut path is closed - do you accept overcut outside of the shape.")]
        public bool AcceptOutside { get; set; } = true;

        [Display(Name = "Allow Unclosed Curve Extension", GroupName = "Nesting", Order = 23,
            Description = "Permit unclosed curves to be extended - disable to force reverse cutting.")]
        public bool AllowUnclosedCurveExtension { get; set; } = true;


        [Display(Name = "Use MicroCuts", GroupName = "Micro Cuts", Order = 31,
            Description =
                "If a segment is too short to account for over cut, it may be replaced by a Micro Cut - a lift, plunge, lift cycle with a very short forward motion. Note the Minimum Segment Length over rides MicroCuts.")]
        public bool UseMicroCuts { get; set; } = true;

        /// <summary>
        /// The typeof(double) form of Range parses its string bounds as doubles, so the lower bound
        /// can be 0.001 rather than an integer, which keeps zero out of range.
        /// </summary>
        [Display(Name = "Micro Cut Below (mm)", GroupName = "Micro Cuts", Order = 32,
            Description =
                "If the adjusted curve becomes lower than this value then a Micro Cut will be used. ")]
        [Range(typeof(double), "0.001", "200")]
        public double MicroCutBelow { get; set; } = 2;

        /// <summary>
        /// This shares the 0.001 to 200 bounds with MicroCutBelow. The default of 0.1 mm matches
        /// the tenth of a millimetre the description recommends.
        /// </summary>
        [Display(Name = "MicroCut Length (mm)", GroupName = "Micro Cuts", Order = 33,
            Description =
                "Length of the MicroCut in millimeters - should be extremely short - a tenth of a mm or less.")]
        [Range(typeof(double), "0.001", "200")]
        public double MicroCutLength { get; set; } = 0.1;


        [Display(Name = "Join", GroupName = "Join", Order = 61,
            Description =
                "Apply a geometry join operation in order to form closed shapes used for boundary detection.")]
        public bool Join { get; set; } = true;

        [Display(Name = "Preserve Join Direction", GroupName = "Join", Order = 62,
            Description = "Preserve the direction of lines when conducting a join the operation.")]
        public bool JoinPreserveDirection { get; set; } = true;
    }
}
