/*
 * Sets up logging, the DI container, the serializer, the error manager and the registry's save
 * hook, then loads the settings registry from the base folder, or starts a new one there, and
 * saves it. Next it loads the default process library and merges an optional second library into
 * it. Finally it validates the library with fixes, saves it and prints RErrorManager's error list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EvteTro.DISerialization;
using EvteTro.Logging;
using Processes;
using Serilog;

namespace ProcessLibraryExample
{
    /// <summary>
    /// Wires the shared instances as the host plug-in does, then loads (or makes) the default process library,
    /// merges another library file into it, validates and cleans it, and saves it.
    /// Usage: ProcessLibraryExample.exe BASE_FOLDER [LIBRARY_TO_MERGE]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine(@"Usage: ProcessLibraryExample.exe BASE_FOLDER [LIBRARY_TO_MERGE]   (e.g. /tmp\ZebraExample\)");
                return 1;
            }

            Log.Logger = new LoggerConfiguration().CreateLogger();
            ZebraDI.Instance = new ZebraDI(new List<Assembly> { typeof(ProcessLibrary).Assembly });
            // Built after ZebraDI.Instance, since the constructor reads the DI's types for its
            // binder.
            ZebraSerialization.Instance = new ZebraSerialization(ZebraDI.Instance);
            RErrorManager.Instance = new RErrorManager();
            // The lambda reads Instance only when called, so it can be assigned before Instance
            // exists but must not run until Instance is set.
            ZebraFileTypeRegistry.SaveRegistry = () => ZebraFileTypeRegistry.Instance.Save();

            // This registry only supplies FileName for the base folder; when that file exists, it
            // is replaced by the loaded one.
            var registry = new ZebraFileTypeRegistry { BaseFolder = args[0] };
            if (File.Exists(registry.FileName))
            {
                registry = ZebraSerialization.Instance.Load<ZebraFileTypeRegistry>(registry.FileName);
            }
            registry.ValidateDictionaries();
            ZebraFileTypeRegistry.Instance = registry;
            ZebraFileTypeRegistry.SaveRegistry();
            Console.WriteLine($"Settings registry: {registry.FileName}");

            // Silent by default, so a missing or unreadable library is replaced by a new saved
            // default.
            var library = ZebraSerialization.Instance.LoadDefault<ProcessLibrary>();
            Console.WriteLine($"Library \"{library.Name}\" from {library.FileName}: {library.Processes.Count} processes, {library.Tools.Count} tools, {library.TagTypes.Count} tag types");

            if (args.Length > 1)
            {
                var other = ZebraSerialization.Instance.Load<ProcessLibrary>(args[1]);
                // Load logs a failure and returns null, so an unreadable merge file is skipped.
                if (other != null)
                {
                    library.Merge(other);
                    Console.WriteLine($"Merged {args[1]}: {library.Processes.Count} processes, {library.Tools.Count} tools, {library.TagTypes.Count} tag types");
                }
            }

            var (ok, problems, fixes) = library.ValidateLibrary(true);
            Console.WriteLine(ok ? "Library is valid." : "Library has problems:");
            problems.ForEach(p => Console.WriteLine("  problem: " + p));
            fixes.ForEach(f => Console.WriteLine("  fixed: " + f));

            Console.WriteLine(library.Save() ? $"Saved {library.FileName}" : "Save failed.");
            foreach (var error in RErrorManager.Instance.ErrorsList)
            {
                Console.WriteLine($"  {error.Level}: {error.Message} {error.Remedy}");
            }
            return 0;
        }
    }
}
