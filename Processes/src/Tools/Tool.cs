using EvteTro.DISerialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.DataAnnotations;
using TorvaRen;

namespace Processes.Tools
{
    /// <summary>
    /// This defines a machine "tool" that may create a segment.
    /// </summary>
    public class Tool : ITool
    {
        /// <summary>
        /// The tool's named so that we may use the number in gCode commands.
        /// </summary>
        [Display(Name = "Tool Number", Order = 1)]
        [Description("Tool number to be entered in the gCode.")]
        [Range(1, 1000, ErrorMessage = "Tool number must be between 1 and 1000")]
        public CommonToolIds ToolNumber { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// The deep copy of the Tool.
        /// </summary>
        /// <returns></returns>
        public ITool Clone()
        {
           return ZebraSerialization.Instance.JsonClone<Tool>(this);
        }

        /// <summary>
        /// The color to paint gCode segments this machine forms.
        /// </summary>
        public Color ToolColor { get; set; } = Color.Black;

        /// <summary>
        /// Short name of the tool.
        /// </summary>
        [Display(Name = "Tool Name", Order = 2)]
        [Description("Short name of the tool.")]
        public string Name { get; set; } = "New Tool";

        /// <summary>
        /// Short description of what this tool does.
        /// </summary>
        [Display(Name = "Description", Order = 3)]
        [Description("Please enter a short description of this tool.")]
        public string Description { get; set; } = "A newly defined tool.";
        /// <summary>
        /// A machine will have certain ProcessConfig classes that it requires
        /// </summary>
        [Display(Name = "Required Configurations", Order = 4)]
        [Description("Please enter the types of configuration that this tool REQUIRES.")]
        [Browsable(false)]
        public System.Collections.ObjectModel.ObservableCollection<IProcessConfig> RequiredProcessConfigs { get; set; } = new System.Collections.ObjectModel.ObservableCollection<IProcessConfig>();

        /// <summary>
        /// A machine will have certain ProcessConfig classes that it allows to be configured.
        /// </summary>
        [Display(Name = "Optional Configurations", Order = 5)]
        [Description("Please enter the types of configuration that this tool MAY use.")]
        [Browsable(false)]
        public System.Collections.ObjectModel.ObservableCollection<IProcessConfig> OptionalProcessConfigs { get; set; } = new System.Collections.ObjectModel.ObservableCollection<IProcessConfig>();
    }
}
