/*
 * Declares the fillet process configuration with the same two settings and defaults as Chamfer: a
 * join option applied before corners are identified, and a corner radius in millimetres.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    [ImageDescriber("Fillet", "Replace sharp corners with arcs rounding the corner.", "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAiElEQVRYhe3RsQ2AIBCF4adzWVhRa+sSuolhCVqpabRgAEdxA20wIVaoZyh8fw3cFw6MMfb7ikp1u8AnWADaO7PcvVgKbaABMFeqG3MBzoa7CGkAAqJOPVy8mRQG9WEFcdY7034OiCDTFeGdSXpbagX66UUpwJoV4J3ZsgLeRAABBBBAwM8BAA4OGxmAwLplIwAAAABJRU5ErkJggg==")]
    public class Fillet : IProcessConfig, IZebraExtendable
    {
        [Display(Name = "Join Options")]
        [Description("Geometry may require joining so that corners may be identified.")]
        public JoinOptions JoinOptions { get; set; } = JoinOptions.Join;

        /// <summary>
        /// The default is 3 mm within an inclusive range of 0 to 1000 mm. The Range attribute is
        /// metadata, and the setter accepts any double.
        /// </summary>
        [Display(Name = "Radius (mm)")]
        [Description("Radius of the circle which must fit into the corner being chamfered. The Chamfer line cuts the diameter of the circle.")]
        [Range(0, 1000)]
        public double Radius { get; set; } = 3;
    }
}
