/*
 * Supplies the serialization layer with the ITool file type, saved as .json files under the
 * CutLibrary\Tools folder.
 */
using EvteTro.DISerialization;

namespace Processes.Tools
{
    public class IToolFileTypeRegistration : IZebraFileTypeRegistration
    {
        public ZebraFileType GetRegistration()
        {
            return new ZebraFileType(
                    typeof(ITool),
                    "Tool",
                    @"CutLibrary\Tools\",
                    () => null,
                    ".json",
                    "JSON | *.json");
        }
    }
}
