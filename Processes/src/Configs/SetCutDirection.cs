/*
 * Holds the chosen cut direction for closed curves as one enum property with display labels and an
 * embedded image string; the nested enum defines the two named values.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;
using Newtonsoft.Json;

namespace Processes.Configs
{
    [ImageDescriber(name: "Cut Direction",
        description: "Modify the cut direction of closed curves.",
        image: "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAACXBIWXMAAAsTAAALEwEAmpwYAAAAIGNIUk0AAHolAACAgwAA+f8AAIDpAAB1MAAA6mAAADqYAAAXb5JfxUYAAAEqSURBVHja7NehTgNBEAbg75o6DA5DAjV4NIgiqCRgEWgsD0AoBt03ICGpbm0VhFoSHuHuEWqwHGbFpbm7JpferaCTTPaSS3b/nX/mn9kkz3MxrSey7QAk56PbNvdP8YB5rAgcY4b38B2NgmGIxhj7MXPgCd+4LgLIW/SNtMSsgiHS2GW4iglghssekipfLqZJyJOkoZdZhjPc46ttISom4goTvIWSBP2Owj0Pipit/2gbQIY7LJtK8VUxXA1sUHd4WQT28BPE4jXUamft+AijoNfptg9fLqaV7fgQJzjAS0XXSpq2+7X1t4yCAR433Li1wbGPz9gj2So2gNO6kakLABlucFGmVIUkasWLZfgREvK5S1rKlHDcJS29Gg3fRMt23gW7t+G/B/A3AAW7TwbMyyEMAAAAAElFTkSuQmCC",
        null)]
    public class SetCutDirection : IProcessConfig, IZebraExtendable
    {
        [Display(Name = "Direction", Order = 1)]
        [Description("Direction which curves should be cut in.")]
        public CutDirection Direction { get; set; } = CutDirection.Clockwise;

        public SetCutDirection() : base()
        {

        }

        /// <summary>
        /// Clockwise is -1 and AntiClockwise is 1, so negating either gives the other; no member is
        /// 0, so default(CutDirection) names no member, and the property initializer sets Clockwise
        /// instead.
        /// </summary>
        public enum CutDirection : int
        {
            Clockwise = -1,
            AntiClockwise = 1
        };
    }
}
