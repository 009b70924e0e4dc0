/*
 * Defines a named tag type that owns an observable collection of tag values.
 */
using System.Collections.ObjectModel;

namespace Processes
{
    public interface ITagType : INameDescription
    {
        ObservableCollection<ITag> Values { get; set; }
    }
}
