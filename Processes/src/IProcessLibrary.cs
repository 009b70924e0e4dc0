using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvteTro.DISerialization;
using Processes.Tools;

namespace Processes
{
    public interface IProcessLibrary : IFileSaveable, INameDescription
    {
        ObservableCollection<IProcess> Processes { get; set; }
        ObservableCollection<ITagType> TagTypes { get; set; }
        ObservableCollection<ITool> Tools { get; set; }
        void RemoveTag(ITagType tagType, ITag tag);
        void RemoveTagType(ITagType tagType);

        /// <summary>
        /// Updates process in library based on reference id in object.
        /// Tags in process will override tags in Tag library.
        /// </summary>
        /// <param name="process"></param>
        void UpdateProcess(IProcess process);

        /// <summary>
        /// Makes sure all processes in library have tags that exist in tag library
        /// Makes sure all tags in tag library have a category
        /// </summary>
        /// <param name="clean"></param>
        (bool ok, List<string> problems, List<string> fixes) ValidateLibrary(bool clean);
    }
}
