/*
 * Holds a library of processes together with the tag types and tools they refer to, and keeps
 * those references consistent. Each process keeps its tags as entries keyed by tag type id, each
 * holding a list of tag ids. So RemoveTag and RemoveTagType strip those ids from every process
 * before they drop the definition. ValidateLibrary checks every process against the library's
 * tools, tag types and tool configuration rules. When asked, it also repairs what it can, and it
 * reports the remaining problems and the repairs separately.
 */
using EvteTro.DISerialization;
using EvteTro.LinqExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Processes.Tools;

namespace Processes
{
    public class ProcessLibrary : ANameDescription, IProcessLibrary
    {
        /// <summary>
        /// The collections start empty through their initializers; only the name and description
        /// need placeholder text.
        /// </summary>
        public ProcessLibrary()
        {
            Name = "A new Process Library";
            Description = "Description Pending";
        }

        public string FileName { get; set; }
        /// <summary>
        /// Ids in this collection are not kept unique here; ValidateLibrary renames later
        /// duplicates.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IProcess> Processes { get; set; } = new System.Collections.ObjectModel.ObservableCollection<IProcess>();
        public System.Collections.ObjectModel.ObservableCollection<ITagType> TagTypes { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ITagType>();
        public System.Collections.ObjectModel.ObservableCollection<ITool> Tools { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ITool>();

        /// <summary>
        /// A null tag type or tag leaves everything unchanged. Otherwise the tag id goes from every
        /// process first, then the tag from its type, so no process keeps an id for a tag that no
        /// longer exists.
        /// </summary>
        public void RemoveTag(ITagType tagType, ITag tag)
        {
            if (tagType == null || tag == null) return;
            foreach (var process in Processes)
            {
                // Only processes that already have an entry for this tag type and hold the id are
                // touched; no empty entry is created for the others.
                if (process.Tags.TryGetValue(tagType.Id, out var values) && values.Contains(tag.Id))
                {
                    values.Remove(tag.Id);
                }
            }
            tagType.Values.Remove(tag);
        }

        /// <summary>
        /// A null tag type leaves everything unchanged; each process loses its whole entry for the
        /// type, and processes without one are unaffected.
        /// </summary>
        public void RemoveTagType(ITagType tagType)
        {
            if (tagType == null) return;
            foreach (var process in Processes)
            {
                process.Tags.Remove(tagType.Id);
            }
            TagTypes.Remove(tagType);
        }

        /// <summary>
        /// Replaces by Id: every process sharing the given Id is removed and the given process is
        /// appended at the end, so this also adds a new process and moves an existing one last.
        /// </summary>
        public void UpdateProcess(IProcess process)
        {
            Processes.RemoveWhere(c => c.Id == process.Id);
            Processes.Add(process);
        }

        /// <summary>
        /// With clean true, undefined tag types, undefined tags and disallowed config parts are
        /// removed and listed as fixes instead of problems. Undefined tools and missing required
        /// parts are reported as problems either way. ok is true only when no problem remains.
        /// </summary>
        public (bool ok, List<string> problems, List<string> fixes) ValidateLibrary(bool clean)
        {
            List<string> problems = new List<string>();
            List<string> fixedProblems = new List<string>();

            // A process whose Tool matches no tool's ToolNumber is reported, never repaired.
            var knownTools = new HashSet<TorvaRen.CommonToolIds>(this.Tools.Select(t => t.ToolNumber));
            problems.AddRange(
                this.Processes.Where(c => !knownTools.Contains(c.Tool))
                .Select(c => $"Process \"{c.Name}\" ({c.Id}) uses an undefined tool {c.Tool}")
            );

            // ToDictionary throws if two tag types share an Id.
            var knownTagTypes = this.TagTypes.ToDictionary(t => t.Id);
            foreach (var process in Processes)
            {
                // ToArray takes a snapshot so that removing an entry while cleaning does not
                // change the collection being enumerated; the tag id loop below uses ToArray for
                // the same reason.
                foreach (var tagsOfType in process.Tags.ToArray())
                {
                    if (!knownTagTypes.TryGetValue(tagsOfType.Key, out var knownType))
                    {
                        var problem = $"Process \"{process.Name}\" ({process.Id}) uses an undefined Tag Type with id {tagsOfType.Key}";
                        if (clean)
                        {
                            process.Tags.Remove(tagsOfType.Key);
                            fixedProblems.Add(problem);
                        }
                        else
                            problems.Add(problem);
                        // With no known type there is nothing to check its tag ids against, so the
                        // tag level check is skipped.
                        continue;
                    }
                    foreach (var tagId in tagsOfType.Value.ToArray())
                    {
                        if (!knownType.Values.Any(t => t.Id == tagId))
                        {
                            var problem = $"Process \"{process.Name}\" ({process.Id}) uses an undefined Tag with id {tagId} for Tag Type {knownType.Name}";
                            if (clean)
                            {
                                tagsOfType.Value.Remove(tagId);
                                fixedProblems.Add(problem);
                            }
                            else
                                problems.Add(problem);
                        }
                    }
                }
            }

            foreach (var tool in Tools)
            {
                // Parts are compared by full type name. Example: the tool requires A and allows B,
                // and a process holds A and C. Nothing required is missing, but C is not
                // permitted, and it is removed when cleaning.
                var requiredTypes = new HashSet<string>(tool.RequiredProcessConfigs.Select(p => p.GetType().FullName));
                var possibleTypes = new HashSet<string>(tool.OptionalProcessConfigs.Select(p => p.GetType().FullName));
                possibleTypes.UnionWith(requiredTypes);
                foreach (var process in Processes.Where(c => c.Tool == tool.ToolNumber))
                {
                    var configTypes = new HashSet<string>(process.Configs.Select(p => p.GetType().FullName));
                    if (!requiredTypes.IsSubsetOf(configTypes))
                    {
                        problems.Add($"Process \"{process.Name}\" ({process.Id}) is missing required configuration parts");
                    }
                    if (!configTypes.IsSubsetOf(possibleTypes))
                    {
                        var problem = $"Process \"{process.Name}\" ({process.Id}) contains configuration parts not permitted by its tool";
                        if (clean)
                        {
                            process.Configs.RemoveWhere(c => !possibleTypes.Contains(c.GetType().FullName));
                            fixedProblems.Add(problem);
                        }
                        else
                            problems.Add(problem);
                    }
                }
            }

            // The first process with an Id keeps it, and each later one gets a new Id. This
            // happens whether or not clean is set, and it is recorded only as a fix, so it never
            // affects ok.
            HashSet<string> usedIds = new HashSet<string>();
            foreach (var process in Processes)
            {
                if (usedIds.Contains(process.Id))
                {
                    var oldId = process.Id;
                    process.GenerateNewId();
                    fixedProblems.Add($"Found duplicate Id {oldId} replaced with {process.Id}");
                }
                usedIds.Add(process.Id);
            }

            return (!problems.Any(), problems, fixedProblems);


        }
    }
}
