/*
 * Exercises the EvteTro libraries through xUnit facts. A plug-in compiled at run time is zipped,
 * installed, loaded and found by the DI container. The settings registry names folders and files,
 * and JSON objects are saved, loaded, cloned and compared. Dated backups are pruned and restored,
 * Serilog extension calls reach the error manager, and small helper extensions behave as callers
 * expect. Each fact first calls Host.Wire, which replaces the shared static instances and wipes
 * that fact's folder, so facts depend on this global state and run one at a time. Failures are
 * usually checked through RErrorManager.Instance.ErrorsList rather than through exceptions.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EvteTro.Annotation;
using EvteTro.Colouring;
using EvteTro.DISerialization;
using EvteTro.DISerialization.ZebraBackup;
using EvteTro.LinqExtensions;
using EvteTro.Logging;
using Microsoft.CSharp;
using Processes;
using Processes.Configs;
using Serilog;
using Xunit;

namespace Tests
{
    public class EvteTroTests
    {
        [Fact]
        public void E1_PluginIsInstalledFromAZipLoadedAndFound()
        {
            var registry = Host.Wire("E1");
            // BaseFolder mixes separators, e.g. /tmp\ZebraTest\E1\, so UnixPath turns it into
            // /tmp/ZebraTest/E1/ before any file-system call.
            var build = Host.UnixPath(registry.BaseFolder) + "build/";
            Directory.CreateDirectory(build + "zip");
            // The references are System.dll plus the assemblies declaring IZebraExtendable and
            // IProcessConfig, which the source below needs in order to implement
            // Processes.IProcessConfig; the output gets the .zcp extension inside the folder that
            // is zipped next.
            var options = new CompilerParameters(new[] { "System.dll", typeof(IZebraExtendable).Assembly.Location, typeof(IProcessConfig).Assembly.Location },
                build + "zip/SamplePlugin.zcp");
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "namespace SamplePlugin { public class Engraving : Processes.IProcessConfig { } }");
            Assert.Empty(compiled.Errors);
            ZipFile.CreateFromDirectory(build + "zip", build + "SamplePlugin.zip");

            // The test expects installation to unpack into a folder named after the archive,
            // giving PluginRoot + SamplePlugin\SamplePlugin.zcp.
            ZebraDI.InstallPlugin(build + "SamplePlugin.zip", registry.PluginRoot());
            Assert.True(File.Exists(registry.PluginRoot() + @"SamplePlugin\SamplePlugin.zcp"));
            var plugins = ZebraDI.LoadPlugins(registry.PluginRoot()).ToList();
            Assert.Equal("SamplePlugin", plugins.Single().GetName().Name);

            // Re-wiring with the loaded assembly adds it to the list ZebraDI scans beside the
            // Processes assembly; Wire also deletes the E1 folder again, build output included,
            // while the Assembly objects are handed over in the plugins list.
            Host.Wire("E1", plugins);
            var configs = ZebraDI.Instance.FindAll<IProcessConfig>().Select(c => c.GetType().Name).ToList();
            Assert.Contains("Engraving", configs);
            Assert.Contains(nameof(CutHeights), configs);
            Assert.Empty(ZebraDI.LoadPlugins(@"/tmp\ZebraTest\NoSuchFolder\"));
        }

        [Fact]
        public void E2_SettingsRegistryNamesFoldersAndFiles()
        {
            var registry = Host.Wire("E2");
            // Expected root is the base folder plus Settings\ZebraCut\; the mixed separators are
            // compared as plain strings, so the exact text matters.
            var settings = @"/tmp\ZebraTest\E2\Settings\ZebraCut\";
            Assert.Equal(settings, registry.SettingsRoot());
            Assert.Equal(settings + "SettingsRegistry.json", registry.FileName);
            Assert.Equal(@"ProcessLibrary\DefaultProcessLibrary.json", registry.DefaultInstanceFilenames[nameof(ProcessLibrary)]);
            var spaced = new ZebraFileTypeRegistry { BaseFolder = @"/tmp\Zebra Test\" };
            spaced.ValidateDictionaries();
            Assert.Equal(@"ProcessLibrary\DefaultProcessLibrary.json", spaced.DefaultInstanceFilenames[nameof(ProcessLibrary)]);
            Assert.Equal(settings + @"ProcessLibrary\", registry.GetDirectoryFor<ProcessLibrary>());
            Assert.Equal(".json", registry.GetExtOf<ProcessLibrary>());
            Assert.Equal("Process Library File|*.json", registry.GetFileDialogFilter<ProcessLibrary>());
            // ConstructFileNameFor makes a file name in the type's folder from the given text:
            // "a/b." is expected to come out as a_b.json.
            Assert.Equal(settings + @"ProcessLibrary\a_b.json", registry.ConstructFileNameFor(new ProcessLibrary(), "a/b."));
            // No registration exists for string; Assert.Throws needs the thrown type to be exactly
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => registry.GetExtOf<string>());

            new ProcessLibrary { Name = "One" }.Save(registry.ConstructFileNameFor(new ProcessLibrary(), "One"));
            new ProcessLibrary { Name = "Two" }.Save(registry.ConstructFileNameFor(new ProcessLibrary(), "Two"));
            Assert.Equal(new[] { "One", "Two" }, registry.LoadAll<ProcessLibrary>().Select(l => l.Name).OrderBy(n => n));

            Assert.Equal("Backup Zip|*.zip", registry.FilterForText("ZebraSettingsBackup"));
            Assert.Equal(".zip", registry.ExtensionWithDotForText("ZebraSettingsBackup"));
            Assert.True(Directory.Exists(registry.GetDirectoryForText("ZebraSettingsBackup")));
            // An unknown key gives the fallback filter "Unknown |*.txt" and leaves an error
            // mentioning the key in ErrorsList instead of throwing.
            Assert.Equal("Unknown |*.txt", registry.FilterForText("Nothing"));
            Assert.Contains(RErrorManager.Instance.ErrorsList, e => e.Message.Contains("Nothing"));

            // Setting FileName splits the path three ways: for
            // D:\Shop\Config\Cutting\Registry.json the base folder is D:\Shop\, the settings
            // folder Config\Cutting\ and the file name Registry.json.
            registry.FileName = @"D:\Shop\Config\Cutting\Registry.json";
            Assert.Equal((@"D:\Shop\", @"Config\Cutting\", "Registry.json"), (registry.BaseFolder, registry.SettingsFolder, registry.RegistryFileName));
        }

        [Fact]
        public void E3_JsonSavesLoadsClonesComparesAndOnlyKnowsExtensionTypes()
        {
            var registry = Host.Wire("E3");
            var process = new Process { Name = "Cut" };
            process.Configs.Add(new CutHeights { CutDepth = 4 });
            var file = registry.BaseFolder + "process.json";
            Assert.True(ZebraSerialization.Instance.SaveObj(process, file));
            // The type marker is the short name "Process", and the space after the colon means the
            // output is written indented.
            Assert.Contains("\"$type\": \"Process\"", File.ReadAllText(file));
            var loaded = ZebraSerialization.Instance.LoadItem<Process>(file);
            Assert.True(ZebraSerialization.Instance.JsonEquality(process, loaded));
            // The clone is deep: its config is a different instance, and changing its CutDepth
            // from 4 to 5 makes the two compare unequal.
            var clone = ZebraSerialization.Instance.JsonClone(process);
            Assert.NotSame(process.Configs[0], clone.Configs[0]);
            ((CutHeights)clone.Configs[0]).CutDepth = 5;
            Assert.False(ZebraSerialization.Instance.JsonEquality(process, clone));

            // A $type naming FileInfo, which is not among the registered extensions, yields null
            // plus an error naming it, not an exception.
            Assert.Null(ZebraSerialization.Instance.FromJson<Process>("{\"$type\":\"FileInfo\"}"));
            Assert.Contains(RErrorManager.Instance.ErrorsList, e => e.Message.Contains("Unable to find Zebra extension called \"FileInfo\""));
            Assert.Null(ZebraSerialization.Instance.Load<ProcessLibrary>(registry.BaseFolder + "missing.json", true));
            Assert.Null(ZebraSerialization.Instance.LoadItem<Process>(registry.BaseFolder + "missing.json"));
        }

        [Fact]
        public void E4_BackupsAreSavedOnceADayAndRestored()
        {
            var registry = Host.Wire("E4");
            var library = ZebraSerialization.Instance.LoadDefault<ProcessLibrary>();
            var backups = registry.GetDirectoryForText("ZebraSettingsBackup");
            // Same day of the year four years back: the first day of that year plus DayOfYear - 1
            // days, so day 45 adds 44 days.
            var sameDayEarlierYear = new DateTime(DateTime.Now.Year - 4, 1, 1).AddDays(DateTime.Now.DayOfYear - 1);
            // Creates 102 empty files, old000.zip to old101.zip, with file i dated i days before
            // that day, so old000 is the newest of them.
            for (var i = 0; i < 102; i++)
            {
                var old = Path.Combine(Host.UnixPath(backups), $"old{i:000}.zip");
                File.WriteAllText(old, "");
                File.SetLastWriteTime(old, sameDayEarlierYear.AddDays(-i));
            }
            // After today's backup there are 103 zips; the test expects 101 to remain, with
            // old100.zip among those removed.
            ZebraSettingsBackup.AutoBackup();
            var zips = Directory.GetFiles(Host.UnixPath(backups), "*.zip").Select(Path.GetFileName).ToList();
            Assert.Equal(101, zips.Count);
            Assert.DoesNotContain("old100.zip", zips);
            var backup = Path.Combine(Host.UnixPath(backups), zips.Single(z => !z.StartsWith("old")));
            // A second call on the same day must not add another backup, yet the count still
            // drops, to 100.
            ZebraSettingsBackup.AutoBackup();
            zips = Directory.GetFiles(Host.UnixPath(backups), "*.zip").Select(Path.GetFileName).ToList();
            Assert.Equal(100, zips.Count);
            Assert.Single(zips, z => !z.StartsWith("old"));

            library.Name = "Changed after backup";
            library.Save();
            // Extracting into the Restored folder replaces ZebraFileTypeRegistry.Instance with a
            // registry read from there; its dictionaries must match and its library must carry the
            // name from backup time, not the later change.
            ZebraSettingsBackup.ExtractAndLoadBackup(backup, @"/tmp\ZebraTest\E4\Restored\SettingsRegistry.json", false);
            var restored = ZebraFileTypeRegistry.Instance;
            Assert.NotSame(registry, restored);
            Assert.Equal(registry.DefaultInstanceFilenames, restored.DefaultInstanceFilenames);
            var restoredLibrary = ZebraSerialization.Instance.Load<ProcessLibrary>(@"/tmp\ZebraTest\E4\Restored\ProcessLibrary\DefaultProcessLibrary.json");
            Assert.Equal("A new Process Library", restoredLibrary.Name);

            ZebraSettingsBackup.ExtractAndLoadBackup(backup, @"/tmp\ZebraTest\E4\Restored\SettingsRegistry.json", false);
            Assert.Contains(RErrorManager.Instance.ErrorsList, e => e.Message == "Extract location not empty.");
            ZebraSettingsBackup.LoadBackup(@"/tmp\ZebraTest\E4\none.json");
            Assert.Same(restored, ZebraFileTypeRegistry.Instance);

            Host.Wire("E4");
            library = ZebraSerialization.Instance.LoadDefault<ProcessLibrary>();
            ZebraSettingsBackup.SaveBackup(backup);
            library.Name = "Kept";
            library.Save();
            // The registry file is deleted and a directory made at its path before extracting over
            // the current location with the flag set; the library saved after the backup must
            // still read Kept.
            File.Delete(Host.UnixPath(ZebraFileTypeRegistry.Instance.FileName));
            Directory.CreateDirectory(Host.UnixPath(ZebraFileTypeRegistry.Instance.FileName));
            ZebraSettingsBackup.ExtractAndLoadBackup(backup, ZebraFileTypeRegistry.Instance.FileName, true);
            Assert.Equal("Kept", ZebraSerialization.Instance.Load<ProcessLibrary>(library.FileName).Name);
        }

        [Fact]
        public void E5_LoggingReachesTheManagerWhichNotifiesAtItsLevel()
        {
            Host.Wire("E5");
            var manager = RErrorManager.Instance;
            var notified = 0;
            manager.OnNotifyError += () => notified++;
            manager.MinimumNotifyLevel = RErrorLevel.Warning;
            // Arguments run source, template, remedy text, then property values: 3 fills {count},
            // and "None" does not appear in the message.
            Log.Logger.RInfo("Test", "Cut {count} parts", "None", 3);
            Assert.Equal(0, notified);
            Log.Logger.RWarning("Test", "Careful", "Mind");
            // The exception comes before the template; Serilog renders the string value "lid" with
            // quotes, giving Broke "lid".
            Log.Logger.RError("Test", new InvalidOperationException(), "Broke {part}", "Retry", "lid");
            Assert.Equal(2, notified);
            Assert.Equal(new[] { "Broke \"lid\"", "Careful", "Cut 3 parts" }, manager.ErrorsList.Select(e => e.Message).OrderBy(m => m));
            Assert.True(manager.AnyCurrentErrors);

            // Inside the session the list starts empty, and a warning does not notify at the Error
            // level; after disposal the list is empty again.
            using (new RErrorLoggingSession(true, RErrorLevel.Error))
            {
                Assert.Empty(manager.ErrorsList);
                Log.Logger.RWarning("Test", "Quiet", "");
                Assert.Equal(2, notified);
            }
            Assert.Equal(2, notified);
            Assert.Empty(manager.ErrorsList);

            using (new RErrorLoggingSession(true, RErrorLevel.Error))
                Log.Logger.RError("Test", "Loud", "");
            Assert.Equal(3, notified);
            Assert.Single(manager.ErrorsList);
            // After the sessions the notify level reads Info, not the Warning set at the start.
            Assert.Equal(RErrorLevel.Info, manager.MinimumNotifyLevel);

            var shown = new ShownError();
            manager.LogMessageAndShowData(shown);
            manager.SetNotifyOnRError(false);
            Assert.False(shown.Shown);

            // Logging through Logger.None still reaches the manager, but the message stays as the
            // raw template.
            Serilog.Core.Logger.None.RWarning("Test", "Cut {count} parts", "", 3);
            Assert.Contains(manager.ErrorsList, e => e.Message == "Cut {count} parts");
        }

        class ShownError : RError
        {
            public bool Shown;
            public override void ShowData() => Shown = true;
            public override void HideData() => Shown = false;
        }

        enum Finish { [Description("Matt finish")] Matt, Gloss }

        [Fact]
        public void E6_HelpersCallersUse()
        {
            var colours = new ColourDictionary();
            colours.AssignColours<Finish>();
            Assert.Equal(colours.For("Matt"), colours.For("Matt"));
            Assert.NotEqual(colours.For("Matt"), colours.For("Gloss"));
            var palette = new ColourDictionary();
            // Looking up k0 again before each new key shows that repeating a key does not use up a
            // colour: the 12 keys k0 to k11 still get 12 different colours.
            Assert.Equal(12, Enumerable.Range(0, 12).Select(i => { palette.For("k0"); return palette.For("k" + i); }).Distinct().Count());

            var converter = new EnumDescriptionTypeConverter<Finish>();
            Assert.Equal("Matt finish", converter.ConvertTo(null, null, Finish.Matt, typeof(string)));
            Assert.Equal("Gloss", converter.ConvertTo(null, null, Finish.Gloss, typeof(string)));
            Assert.Equal(Finish.Matt, converter.ConvertFrom(null, null, "Matt finish"));

            Assert.Equal("Clear Area", new ClearArea().GetClassAttribute<ImageDescriberAttribute>().Name);
            Assert.Null(new CutHeights().GetClassAttribute<ImageDescriberAttribute>());

            var items = new ObservableCollection<string> { "b2", "a1", "b1", "a2" };
            // Sorting in place by first letter is stable: a1 stays before a2, and b2 before b1, as
            // in the source order.
            items.SortInPlaceOn(s => s[0]);
            Assert.Equal(new[] { "a1", "a2", "b2", "b1" }, items);
            var repeated = new ObservableCollection<int> { 1, 0, 1, 0 };
            repeated.SortInPlaceOn(n => n);
            Assert.Equal(new[] { 0, 0, 1, 1 }, repeated);
            Assert.Equal(2, items.RemoveWhere(s => s.EndsWith("2")));
            Assert.Equal(new[] { "a1", "b1" }, items);
            var numbers = new List<int> { 5, -7, 3 };
            // MinBy gives a pair of item and key, both 3 here since |3| is smallest; MaxItem gives
            // the item alone, -7 with key 7; an empty list gives a pair of defaults.
            Assert.Equal((3, 3), numbers.MinBy(Math.Abs));
            Assert.Equal(-7, numbers.MaxItem(Math.Abs));
            Assert.Equal((default(int), default(int)), new List<int>().MinBy(n => n));
            var (yes, no) = numbers.DivideWhere(n => n > 0);
            Assert.Equal(new[] { 5, 3 }, yes);
            Assert.Equal(new[] { -7 }, no);
            Assert.Equal(new[] { 5, -7 }, numbers.DistinctBy(Math.Abs).Take(2));
            // With false the match ignores case; with true, "KNI" no longer matches "Knife".
            Assert.True("Knife".Contains("KNI", false));
            Assert.False("Knife".Contains("KNI", true));
        }
    }
}
