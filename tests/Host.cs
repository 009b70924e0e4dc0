/*
 * Gives each test its own settings folder under /tmp\ZebraTest\ and new shared instances; the
 * serializer is built on the freshly made DI container, and the registry is validated before it
 * becomes Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EvteTro.DISerialization;
using EvteTro.Logging;
using Processes;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Wires the shared instances the way the plug-in that hosts these libraries does.</summary>
    public static class Host
    {
        public static string UnixPath(string windowsPath) => windowsPath.Replace('\\', '/');

        /// <summary>Fresh settings under /tmp\ZebraTest\{name}\ and fresh shared instances.</summary>
        public static ZebraFileTypeRegistry Wire(string name, List<Assembly> plugins = null)
        {
            var baseFolder = @"/tmp\ZebraTest\" + name + @"\";
            // The folder is removed with its contents so nothing from an earlier run carries over;
            // UnixPath turns it into /tmp/ZebraTest/E1/ for E1.
            if (Directory.Exists(UnixPath(baseFolder))) Directory.Delete(UnixPath(baseFolder), true);
            var assemblies = new List<Assembly> { typeof(ProcessLibrary).Assembly };
            assemblies.AddRange(plugins ?? new List<Assembly>());
            Log.Logger = new LoggerConfiguration().CreateLogger();
            ZebraDI.Instance = new ZebraDI(assemblies);
            ZebraSerialization.Instance = new ZebraSerialization(ZebraDI.Instance);
            RErrorManager.Instance = new RErrorManager();
            // The delegate reads Instance each time it runs, so saves go to whichever registry is
            // current, including one swapped in by a backup restore.
            ZebraFileTypeRegistry.SaveRegistry = () => ZebraFileTypeRegistry.Instance.Save();
            var registry = new ZebraFileTypeRegistry { BaseFolder = baseFolder };
            registry.ValidateDictionaries();
            ZebraFileTypeRegistry.Instance = registry;
            return registry;
        }
    }
}
