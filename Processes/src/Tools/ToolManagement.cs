/*
 * Keeps a process's configuration parts in line with its tool.
 * EnforceToolConfigurationRequirements adds a fresh part for each required type that is missing
 * and removes parts the tool neither requires nor allows, logging each change. It then orders what
 * remains with the required parts first. IsRequiredConfig answers whether a part is required by
 * the process's tool, and it treats a tool that is missing from the library as requiring every
 * part.
 */
using EvteTro.Annotation;
using EvteTro.DISerialization;
using EvteTro.LinqExtensions;
using EvteTro.Logging;
using Serilog;
using System;
using System.Linq;

namespace Processes.Tools
{
    public static class ToolManagement
    {
        /// <summary>
        /// Shared by all calls: while one call is running, any further call returns true at once
        /// and changes nothing.
        /// </summary>
        private static bool IsEditing = false;//clean up any reentrancy during editing.
        /// <summary>
        /// This method is used to find the matching ITool from the Library that this process is using.
        /// </summary>
        /// <param name="process"></param>
        /// <param name="tools"></param>
        /// <returns></returns>
        public static bool EnforceToolConfigurationRequirements(IProcess process, System.Collections.Generic.IEnumerable<ITool> tools)
        {
            if (IsEditing)
                return true;
            IsEditing = true;
            try
            {
                // The first tool with a matching number wins. If there is none, the result is
                // false and the process is left untouched, while finally still clears the flag.
                var tool = tools.FirstOrDefault(t => t.ToolNumber == process.Tool);
                if (tool == null)
                    return false;
                foreach (var requiredProcessConfig in tool.RequiredProcessConfigs)
                {
                    // Matching is by exact runtime type, so a part of a derived type does not
                    // count as the required one.
                    var existing = process.Configs.Any(c => c.GetType() == requiredProcessConfig.GetType());
                    if (!existing)
                    {
                        // A new instance is made through the type's public parameterless
                        // constructor rather than adding the tool's own object.
                        var configPartOfType = Activator.CreateInstance(requiredProcessConfig.GetType()) as IProcessConfig;
                        process.Configs.Add(configPartOfType);
                        Log.Logger.RWarning(nameof(ToolManagement), "Added a {ProcessConfig} config from process {ProcessName} as it is required by your Tool Set up.", "Please check your process settings", requiredProcessConfig.GetType().Name, process.Name);
                    }
                }
                var allowedTypes = tool.OptionalProcessConfigs.Union(tool.RequiredProcessConfigs).Select(part => part.GetType()).ToList();
                // The list is built first so that parts can be removed without changing the
                // sequence being enumerated.
                var unwantedConfigs = process.Configs.Where(c => !allowedTypes.Contains(c.GetType())).ToList();    //remove any unwanted configs
                foreach (var config in unwantedConfigs)
                {
                    Log.Logger.RWarning(nameof(ToolManagement), "Removed a {ProcessConfig} config from process {ProcessName} as it is not permitted by your Tool Set up.", "Please check your process settings or reapply the Process from your library.", config.GetType().Name, process.Name);
                    process.Configs.Remove(config);
                }
                // The sort key is "A" for required parts or "B" for others, followed by the
                // ImageDescriber name or else the type name. For example, a required Speed part
                // becomes "ASpeed" and an optional Cooling part "BCooling", so Speed comes first
                // despite the alphabet.
                process.Configs.SortInPlaceOn(c => { var type = c.GetType(); var name = type.Name; var imgDesc = AttributeReflection.GetClassAttribute<ImageDescriberAttribute>(c); if (imgDesc != null) { name = imgDesc.Name; } return (tool.RequiredProcessConfigs.Any(a => a.GetType() == type) ? "A" : "B") + name; });
                return true;
            } finally
            {
                // The flag is cleared on every exit, including early returns and exceptions, so
                // later calls are not blocked.
                IsEditing = false;
            }
        }
        /// <summary>
        /// A method to determine if a config is required by a process's tool.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="process"></param>
        /// <param name="processLibrary"></param>
        /// <returns></returns>
        public static bool IsRequiredConfig(IProcessConfig config, IProcess process, IProcessLibrary processLibrary)
        {
            // When the process's tool is not in the library, the part is treated as required and
            // an error is logged.
            if(ToolIsMissing(process, processLibrary, out ITool tool)) return true;
            var configType = config.GetType();
            return tool.RequiredProcessConfigs.Any(c => c.GetType() == configType);
        }

        private static bool ToolIsMissing(IProcess process, IProcessLibrary processLibrary, out ITool tool)
        {
            // tool is null whenever the result is true.
            tool = processLibrary.Tools.FirstOrDefault(t => t.ToolNumber == process.Tool);
            if (tool == null)
            {
                Log.Logger.RError(nameof(ToolManagement), "Failed to find Tool {ToolId} in Process Library", "Please Validate / Clean your library", process.Tool);
                return true;
            }

            return false;
        }
    }
}
