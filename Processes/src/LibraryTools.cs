/*
 * Extension methods on IProcessLibrary. Merge folds a second library into the first: tools are
 * matched by ToolNumber, tag types, tags and processes by case-insensitive name. Items that don't
 * match are added as the same instances, not copies, and incoming processes get their tag ids
 * rewritten onto the matching existing ids. CheckLayerMap and UpdateLayerMap match the processes
 * held by a LayerMap to library processes by Id, to compare them or to refresh them.
 */
using TorvaRen;
using EvteTro.DISerialization;
using EvteTro.LinqExtensions;
using Processes.LayerMap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Processes
{
    public static class LibraryTools
    {
        public static void Merge(this IProcessLibrary library, IProcessLibrary newLibrary)
        {
            foreach (var newTool in newLibrary.Tools)
            {
                if (!library.Tools.Any(t => t.ToolNumber == newTool.ToolNumber))
                {
                    library.Tools.Add(newTool);
                }
            }
            //add in the unique tags.
            Dictionary<string, string> idTranslation = new Dictionary<string, string>();
            foreach (var tagType in newLibrary.TagTypes)
            {
                var existingTagType = library.TagTypes.FindNameMatch(tagType);
                if(existingTagType == null)
                {
                    // An unmatched tag type is added whole, with its tags, keeping all their ids,
                    // so none of them need translating.
                    library.TagTypes.Add(tagType);
                } else
                {
                    // Dictionary.Add throws if the incoming library repeats an id already mapped.
                    idTranslation.Add(tagType.Id, existingTagType.Id);
                    foreach(var tag in tagType.Values)
                    {
                        var existingTag = existingTagType.Values.FindNameMatch(tag);
                        if(existingTag == null)
                        {
                            // An unmatched tag goes into the existing tag type and keeps its own
                            // id.
                            existingTagType.Values.Add(tag);
                        } else
                        {
                            idTranslation.Add(tag.Id, existingTag.Id);
                        }
                    }
                }
            }

            foreach (var process in newLibrary.Processes)
            {
                var found = library.Processes.FindNameMatch(process);
                // A process whose name already exists is skipped; the existing one is kept
                // unchanged.
                if (found == null)
                {
                    // Rewrites both keys (tag type ids) and values (tag ids). Example: incoming
                    // key "A" with values ["x"], where A matched existing "B" and x matched "y",
                    // becomes "B": ["y"]; ids with no translation stay as they are.
                    process.Tags = process.Tags.ToDictionary(kvp => idTranslation.TryGetValue(kvp.Key, out var id) ? id : kvp.Key, kvp => new System.Collections.ObjectModel.ObservableCollection<string>(kvp.Value.Select(v => idTranslation.TryGetValue(v, out var id) ? id : v)));
                    library.Processes.Add(process);
                } 
            }

        }

        static T FindNameMatch<T>(this IEnumerable<T> list, INameDescription copy) where T: INameDescription
        {
           // Throws if an item in list has a null Name; a null copy.Name matches nothing.
           return list.FirstOrDefault(t => t.Name.Equals(copy.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns false at the first mapped process whose library counterpart with the same Id
        /// differs in its JSON form. Null entries and processes missing from the library don't
        /// cause failure.
        /// </summary>
        public static bool CheckLayerMap(this IProcessLibrary library,LayerMap.LayerMap map)
        {
            foreach (var layerPair in map.Map)
            {
                if(layerPair.Process != null)
                {
                    var found = library.Processes.FirstOrDefault(p => p.Id == layerPair.Process.Id);
                    if (found == null)
                    {
                        //don't worry its missing anyway.
                    }
                    else if (!ZebraSerialization.Instance.JsonEquality(found, layerPair.Process))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static void UpdateLayerMap(this IProcessLibrary library, LayerMap.LayerMap map)
        {
            foreach (var layerPair in map.Map)
            {
                if (layerPair.Process != null)
                {
                    var found = library.Processes.FirstOrDefault(p => p.Id == layerPair.Process.Id);
                    if (found != null)
                    {
                        // Clone keeps the library process's Id, so the map still refers to the
                        // same process but now holds its own copy of the current data.
                        layerPair.Process = found.Clone();
                    }
                }
            }
        }
    }
}
