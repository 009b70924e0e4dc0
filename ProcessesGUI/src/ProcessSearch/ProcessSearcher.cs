/*
 * Narrows a process sequence, first by tag filters and then by tools, by chaining deferred Where
 * clauses that run only when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using TorvaRen;
using EvteTro.LinqExtensions;
using Processes;
using Processes.Tools;

namespace ProcessesGUI.ProcessSearch
{
    public static class ProcessSearcher
    {
        public static IEnumerable<IProcess> ApplySearchCriteria(this IEnumerable<IProcess> processes,
                                                                SearchState                state)
        {
            // Filters for different keys must all pass; for example, {Material:[a,b], Finish:[]}
            // keeps processes whose Material tags pass AnyItemsInCommonWith against a and b,
            // whatever their Finish tags.
            foreach (KeyValuePair<string, List<ITag>> filter in state.SearchDictionary)
            {
                List<string> acceptableTagIds = filter.Value.Select(t => t.Id).ToList();
                processes = processes
                    .Where(c =>
                               !filter.Value.Any() ||
                               (c.Tags.ContainsKey(filter.Key) &&
                                c.Tags[filter.Key].AnyItemsInCommonWith(acceptableTagIds)));
            }

            // An empty tool list skips tool filtering; otherwise a process's Tool must match one
            // of the chosen ToolNumbers.
            if (state.SearchTools.Any())
            {
                var toolIds = state.SearchTools
                                   .Select(t => t.ToolNumber)
                                   .Distinct()
                                   .ToHashSet();

                processes = processes.Where(c => toolIds.Contains(c.Tool));
            }

            return processes;
        }
    }
}
