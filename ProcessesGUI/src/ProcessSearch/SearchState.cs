/*
 * Carries the tag filters and tools that ApplySearchCriteria reads; it keeps the given dictionary
 * and list themselves, so later edits to them change the search.
 */
using System.Collections.Generic;
using Processes;
using Processes.Tools;

namespace ProcessesGUI.ProcessSearch
{
    public class SearchState
    {
        public Dictionary<string, List<ITag>> SearchDictionary { get; }
        public List<ITool>                    SearchTools      { get; }

        public SearchState(Dictionary<string, List<ITag>> searchDictionary,
                           List<ITool>                    searchTools)
        {
            SearchDictionary = searchDictionary;
            SearchTools      = searchTools;
        }
    }
}
