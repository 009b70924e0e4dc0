/*
 * Declares the chamfer process configuration: how geometry is joined before corners are found, and
 * the size of the corner cut as a radius in millimetres.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    [ImageDescriber("Chamfer", "Replace sharp corners with straight lines cutting the corner.", "iVBORw0KGgoAAAANSUhEUgAAACEAAAAhCAYAAABX5MJvAAAACXBIWXMAAAsSAAALEgHS3X78AAABPUlEQVRYw+3YPUoDQRTA8X9kbT1BDpFqmhgSEZJ2mxSaQmUusJ2VQsDCIpALJCDCFjIn2MqEtTFVvIFHMCmEkGJtNjCkMLPu7I7FvmqmeMyPefPF1E67lx3cxtIDXh0jzjyt8wF8lTh4e9fQEUEchbOyBK3eINm1j/gHUSEqRIWoEIfCczj2DdCIo3DmZCaEVMGm7hNHYeCkHEKqJ2AMXDtZEyngClgBQemIPUBnMe0vS0X8BigFcQhQOMIEUCjCFFAYQkgVmAIKQQip7tNzwAhgHZEChlkAVu8OIdUjcAusswCsIYRUE0AC30A7C8BKOTTAFmhmBeRGaIAEOP8LIFc5hFRvQDMFXCym/djGo6bR6g1Mcj43dd/fA7zYelmNDXNWte36ITk+mQN3eWZAR8yz/ie8P8sRMLK1vX8Adft867TihusAAAAASUVORK5CYII=")]
    public class Chamfer : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// Defaults to JoinOptions.Join, the same default that Fillet and ClearArea use, so corners
        /// are sought on joined geometry unless this is changed.
        /// </summary>
        [Display(Name ="Join Options")]
        [Description("Geometry may require joining so that corners may be identified.")]
        public JoinOptions JoinOptions { get; set; } = JoinOptions.Join;

        /// <summary>
        /// The default is 3 mm within a range of 0 to 1000 mm. It is a double, unlike the float
        /// tool width and heights in the other configs.
        /// </summary>
        [Display(Name = "Radius (mm)")]
        [Description("Radius of the circle which must fit into the corner being chamfered. The Chamfer line cuts the diameter of the circle.")]
        [Range(0, 1000)]
        public double Radius { get; set; } = 3;
    }
}
