using System.Collections.ObjectModel;
using System.Drawing;
using EvteTro.DISerialization;
using TorvaRen;

namespace Processes.Tools
{
    public interface ITool : IZebraExtendable
    {
        /// <summary>
        /// Textile description of tool. For finding in tool selection
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Traditional name of tool. For finding in tool selection
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Observable collection of optional configuration items when adding tool to process.
        /// </summary>
        ObservableCollection<IProcessConfig> OptionalProcessConfigs { get; set; }
        /// <summary>
        /// Observable collection of required configuration items when adding tool to process.
        /// </summary>
        ObservableCollection<IProcessConfig> RequiredProcessConfigs { get; set; }
        /// <summary>
        /// Tool Number identitical to CommonToolNumbers
        /// </summary>
        CommonToolIds ToolNumber { get; set; }
        /// <summary>
        /// Preferred color for this tool when displayed/
        /// </summary>
        Color ToolColor { get; set; }
        /// <summary>
        /// Creates a complete deep copy of the tool
        /// </summary>
        ITool Clone();
    }
}
