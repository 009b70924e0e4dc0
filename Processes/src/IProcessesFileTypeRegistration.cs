/*
 * Supplies the serialization layer with the IProcess file type, saved as .json under
 * CutLibrary\Processes.
 */
namespace Processes
{
    public class IProcessesFileTypeRegistration : EvteTro.DISerialization.IZebraFileTypeRegistration
    {
        public EvteTro.DISerialization.ZebraFileType GetRegistration()
        {
            return new EvteTro.DISerialization.ZebraFileType(typeof(IProcess), "Processes", @"CutLibrary\Processes\", () => null, ".json", "JSON | *.json");
        }
    }
}
