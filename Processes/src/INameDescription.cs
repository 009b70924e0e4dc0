using System.ComponentModel;

namespace Processes
{
    public interface INameDescription : INotifyPropertyChanged, EvteTro.DISerialization.IZebraExtendable
    {
        /// <summary>
        /// Text description of process that could propogate to exported files.
        /// Something a textile plant manager may type to help keep track of what process does.
        /// Basically a 2nd name.
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Text reference to process that won't change even when name does.
        /// Within project referenec
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Text name of process that could propogate to exported files.
        /// Maybe it would show up as part of a where-used process list like on an operator sheet or route.
        /// </summary>
        string Name { get; set; }
    }
}
