/*
 * Registers ProcessLibrary as the "Process Library" file type, stored as .json files in a
 * ProcessLibrary folder and created new through its parameterless constructor.
 */
using EvteTro.DISerialization;

namespace Processes
{
    public class ProcessLibraryFileTypeRegistration : IZebraFileTypeRegistration
    {
        public ZebraFileType GetRegistration()
        {
            return new ZebraFileType(
                    typeof(ProcessLibrary),
                    "Process Library",
                    @"ProcessLibrary\",
                    () => new ProcessLibrary(),
					".json", 
                    "JSON | *.json");
        }
    }
}
