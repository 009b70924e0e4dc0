using EvteTro.DISerialization;

namespace Processes
{
    public class ProcessLibraryFileTypeRegistration : IZebraFileTypeRegistration
    {
        public ZebraFileType GetRegistration()
        {
            return new ZebraFileType(
                    typeof(IProcessLibrary),
                    "Process Library",
                    @"ProcessLibrary\",
                    () => new ProcessLibrary(),
					".json", 
                    "JSON | *.json");
        }
    }
}
