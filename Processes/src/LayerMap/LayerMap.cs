using System.Collections.ObjectModel;
using System.Linq;
using Processes.Configs;

namespace Processes.LayerMap
{
    /// <summary>
    /// A collection of LayerPairs representing a set of processes to be applied against a set of layers.
    /// </summary>

    public class LayerMap : EvteTro.DISerialization.IZebraExtendable 
    {
       
        public ObservableCollection<LayerPair> Map { get; set; } = new ObservableCollection<LayerPair>();

        /// <summary>
        /// Add a new instance to the collection of LayerPairs
        /// </summary>
        public void AddNew()
        {
            Map.Add(new LayerPair { GCodeId = Map.Count + 1 });
        }

        /// <summary>
        /// Is the collection of LayerPairs adequately configured for use?
        /// </summary>
        /// <returns></returns>
        public bool IsConfigured() {

            return Map.Where(l =>l.Cut).All(l => l.Process != null);
        }


        /// <summary>
        /// Move a LayerPair down the collection. PropertyChanged event is fired.
        /// </summary>
        /// <param name="pair">LayerPair to move</param>
        public void MoveDown(LayerPair pair)
        {
            var current = Map.IndexOf(pair);
            var newPosition = current + 1;

            if (newPosition < Map.Count)
            {
                Map.Move(current, newPosition);
            }
        }

        /// <summary>
        /// Move a LayerPair up the collection. PropertyChanged event is fired,
        /// </summary>
        /// <param name="pair">LayerPair to move</param>
        public void MoveUp(LayerPair pair)
        {
            var current = Map.IndexOf(pair);
            var newPosition = current - 1;

            if (newPosition >= 0)
            {
                Map.Move(current, newPosition);
            }
        }


        /// <summary>
        /// Ensure the indices match the position in the collection.
        /// </summary>
        public void ReNumber()
        {
            var index = 1;

            foreach (var pair in Map)
            {
                pair.GCodeId = index++;
            }
        }

        /// <summary>
        /// Does the collection requires a GCodeId shuffle so that they correspond with the position in the collection
        /// </summary>
        /// <returns></returns>
        public bool RequiresReOrdering()
        {
            return Map.Select((p, i) => p.GCodeId == (i + 1)).Any(ordered => !ordered);
        }
    }
}
