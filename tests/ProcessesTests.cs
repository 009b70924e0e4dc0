/*
 * Checks the Processes model: default libraries made on first use, with a _V2 file name when the
 * default file is corrupt; single process and tool export; merging; validation with optional
 * repair; tag removal; tool-driven config rules; layer maps; cloning; config arithmetic; and tool
 * axis letters. Most facts build the same small library from Library(), whose Cut process is
 * tagged Cotton and uses the knife from Knife(). A process's Tags map a tag type's Id to a
 * collection of tag Ids, so merging and removal work on Ids, not names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using EvteTro.DISerialization;
using EvteTro.Logging;
using Processes;
using Processes.Configs;
using Processes.LayerMap;
using Processes.Tools;
using TorvaRen;
using Xunit;

namespace Tests
{
    public class ProcessesTests
    {
        /// <summary>
        /// CutHeights is required and RepeatPasses and ClearArea optional; Beveling is in neither
        /// list, and later facts use it as the config the knife does not permit.
        /// </summary>
        static Tool Knife() => new Tool
        {
            ToolNumber = CommonToolIds.SP3_Knife,
            RequiredProcessConfigs = new ObservableCollection<IProcessConfig> { new CutHeights() },
            OptionalProcessConfigs = new ObservableCollection<IProcessConfig> { new RepeatPasses(), new ClearArea() },
        };

        /// <summary>
        /// Returns the tag type and tag alongside the library so facts can refer to their Ids.
        /// </summary>
        static (ProcessLibrary library, TagType material, Tag cotton) Library()
        {
            var library = new ProcessLibrary();
            var material = new TagType("Material", "");
            var cotton = new Tag("Cotton");
            material.Values.Add(cotton);
            library.TagTypes.Add(material);
            library.Tools.Add(Knife());
            var cut = new Process { Name = "Cut", Tool = CommonToolIds.SP3_Knife };
            cut.Configs.Add(new CutHeights());
            cut.Tags[material.Id] = new ObservableCollection<string> { cotton.Id };
            library.Processes.Add(cut);
            return (library, material, cotton);
        }

        [Fact]
        public void P1_DefaultLibraryIsMadeOnFirstUseAndCanBeSavedLoadedAndSetAsDefault()
        {
            var registry = Host.Wire("P1_Vx");
            // The first LoadDefault creates the default library and writes its file; after
            // renaming and saving, the next LoadDefault must read the name back.
            var library = ZebraSerialization.Instance.LoadDefault<ProcessLibrary>(false);
            Assert.True(File.Exists(library.FileName));
            library.Name = "Shop floor";
            Assert.True(library.Save());
            Assert.Equal("Shop floor", ZebraSerialization.Instance.LoadDefault<ProcessLibrary>(false).Name);

            var saveAs = registry.ConstructFileNameFor(library, "Second");
            library.Name = "Second";
            Assert.True(library.Save(saveAs));
            Assert.Equal("Second", ZebraSerialization.Instance.Load<ProcessLibrary>(saveAs).Name);
            // Making the saved-as file the default is persisted: the registry read back from disk
            // stores it relative to the settings root, as ProcessLibrary\Second.json.
            registry.SetDefaultInstanceFilename<ProcessLibrary>(saveAs);
            Assert.Equal(saveAs, ZebraSerialization.Instance.LoadDefault<ProcessLibrary>(false).FileName);

            var savedRegistry = ZebraSerialization.Instance.Load<ZebraFileTypeRegistry>(registry.FileName);
            Assert.Equal(@"ProcessLibrary\Second.json", savedRegistry.DefaultInstanceFilenames[nameof(ProcessLibrary)]);

            // With the default file corrupted, LoadDefault is expected to return a library whose
            // FileName is Second_V2.json in the same folder.
            File.WriteAllText(Host.UnixPath(saveAs), "{ corrupt");
            Assert.Equal(registry.GetDirectoryFor<ProcessLibrary>() + "Second_V2.json", ZebraSerialization.Instance.LoadDefault<ProcessLibrary>(false).FileName);
        }

        [Fact]
        public void P2_OneProcessOrToolIsExportedAndImported()
        {
            var registry = Host.Wire("P2");
            var (library, _, _) = Library();
            var process = library.Processes[0];
            var processFile = registry.ConstructFileNameFor(process, process.Name);
            Assert.True(ZebraSerialization.Instance.SaveObj(process, processFile));
            // Importing through the IProcess and ITool interfaces restores the concrete types from
            // the JSON type markers, with Id, tool number and optional config order unchanged.
            var imported = ZebraSerialization.Instance.LoadItem<IProcess>(processFile);
            Assert.Equal(process.Id, imported.Id);
            Assert.IsType<CutHeights>(imported.Configs.Single());

            var tool = library.Tools[0];
            var toolFile = registry.ConstructFileNameFor(tool, tool.Name);
            Assert.True(ZebraSerialization.Instance.SaveObj(tool, toolFile));
            var importedTool = ZebraSerialization.Instance.LoadItem<ITool>(toolFile);
            Assert.Equal(CommonToolIds.SP3_Knife, importedTool.ToolNumber);
            Assert.Equal(new[] { typeof(RepeatPasses), typeof(ClearArea) }, importedTool.OptionalProcessConfigs.Select(c => c.GetType()));
        }

        [Fact]
        public void P3_MergeAddsNewToolsTagsAndProcessesTranslatingTagIds()
        {
            Host.Wire("P3");
            var (library, material, cotton) = Library();
            var other = new ProcessLibrary();
            other.Tools.Add(new Tool { ToolNumber = CommonToolIds.SP3_Knife, Name = "Duplicate knife" });
            other.Tools.Add(new Tool { ToolNumber = CommonToolIds.SP5_Router });
            // These names differ from the library's Material and Cotton only in case; the merge is
            // expected to treat them as the same tag type and tag.
            var otherMaterial = new TagType("MATERIAL", "");
            var otherCotton = new Tag("cotton");
            var wool = new Tag("Wool");
            otherMaterial.Values.Add(otherCotton);
            otherMaterial.Values.Add(wool);
            other.TagTypes.Add(otherMaterial);
            other.TagTypes.Add(new TagType("Colour", ""));
            // Likewise "cut" matches the existing Cut process, so it is not added.
            other.Processes.Add(new Process { Name = "cut" });
            var route = new Process { Name = "Route", Tool = CommonToolIds.SP5_Router };
            route.Tags[otherMaterial.Id] = new ObservableCollection<string> { otherCotton.Id, wool.Id };
            other.Processes.Add(route);

            // Expected result: the router joins the knife and the duplicate knife is dropped;
            // Colour joins Material; Wool joins Material's values; Route is added with its entry
            // rewritten from otherMaterial.Id to material.Id, otherCotton.Id becoming cotton.Id
            // and wool.Id staying. The added route is the same instance, so its Tags are read
            // directly.
            library.Merge(other);

            Assert.Equal(new List<CommonToolIds> { CommonToolIds.SP3_Knife, CommonToolIds.SP5_Router }, library.Tools.Select(t => t.ToolNumber).ToList());
            Assert.DoesNotContain(library.Tools, t => t.Name == "Duplicate knife");
            Assert.Equal(new[] { "Material", "Colour" }, library.TagTypes.Select(t => t.Name));
            Assert.Equal(new[] { "Cotton", "Wool" }, material.Values.Select(t => t.Name));
            Assert.Equal(new[] { "Cut", "Route" }, library.Processes.Select(p => p.Name));
            Assert.Equal(new[] { cotton.Id, wool.Id }, route.Tags[material.Id]);
            Assert.True(library.ValidateLibrary(false).ok);
        }

        [Fact]
        public void P4_ValidateReportsProblemsAndCleanMendsWhatItCan()
        {
            Host.Wire("P4");
            var (library, material, _) = Library();
            var cut = library.Processes[0];
            // Clone() keeps the Id (see P8), so the copy gives the library a duplicate Id to find.
            var duplicate = cut.Clone();
            library.Processes.Add(duplicate);
            cut.Tags["no such type"] = new ObservableCollection<string> { "x" };
            cut.Tags[material.Id].Add("no such tag");
            cut.Configs.Add(new Beveling());
            library.Processes.Add(new Process { Name = "Routing", Tool = CommonToolIds.SP5_Router });
            var missing = new Process { Name = "Bare", Tool = CommonToolIds.SP3_Knife };
            library.Processes.Add(missing);

            // Five problems are expected: Routing uses a router the library lacks, Cut has an
            // unknown tag type key and an unknown tag, Bare lacks the required CutHeights, and Cut
            // holds Beveling. Even without repair the duplicate Id is replaced, reported as the
            // only repair.
            var (ok, problems, fixes) = library.ValidateLibrary(false);
            Assert.False(ok);
            Assert.Equal(5, problems.Count);
            Assert.Contains(problems, p => p.Contains("undefined tool SP5_Router"));
            Assert.Contains(problems, p => p.Contains("undefined Tag Type with id no such type"));
            Assert.Contains(problems, p => p.Contains("undefined Tag with id no such tag"));
            Assert.Contains(problems, p => p.StartsWith("Process \"Bare\"") && p.Contains("missing required"));
            Assert.Single(problems, p => p.StartsWith("Process \"Cut\"") && p.Contains("not permitted by its tool"));
            Assert.Equal(new[] { $"Found duplicate Id {cut.Id} replaced with {duplicate.Id}" }, fixes);
            Assert.NotEqual(cut.Id, duplicate.Id);

            (ok, problems, fixes) = library.ValidateLibrary(true);
            // With repair on, the unknown key, the unknown tag and Beveling are removed from Cut
            // as three repairs, leaving 5 - 3 = 2 problems.
            Assert.Equal(3, fixes.Count);
            Assert.Equal(2, problems.Count);
            Assert.Equal(new[] { material.Id }, cut.Tags.Keys);
            Assert.Single(cut.Tags[material.Id]);
            Assert.DoesNotContain(cut.Configs, c => c is Beveling);
        }

        [Fact]
        public void P5_RemovingATagOrTagTypeRemovesItsUsesAndUpdateReplacesTheProcess()
        {
            Host.Wire("P5");
            var (library, material, cotton) = Library();
            var wool = new Tag("Wool");
            material.Values.Add(wool);
            var cut = library.Processes[0];
            cut.Tags[material.Id].Add(wool.Id);

            // Removing a tag drops its Id from the tag type's values and from the process's list;
            // removing the tag type then drops the whole key.
            library.RemoveTag(material, cotton);
            Assert.Equal(new[] { wool.Id }, cut.Tags[material.Id]);
            Assert.Equal(new[] { wool }, material.Values);

            library.RemoveTagType(material);
            Assert.Empty(library.TagTypes);
            Assert.Empty(cut.Tags);

            // UpdateProcess replaces the process with the same Id, which Clone() keeps, so the
            // library ends with just the edited copy.
            var edited = cut.Clone();
            edited.Name = "Edited";
            library.UpdateProcess(edited);
            Assert.Equal(new[] { "Edited" }, library.Processes.Select(p => p.Name));
        }

        [Fact]
        public void P6_ToolRulesAddRequiredDropForbiddenAndOrderConfigs()
        {
            Host.Wire("P6");
            var (library, _, _) = Library();
            var process = new Process { Tool = CommonToolIds.SP3_Knife };
            process.Configs.Add(new RepeatPasses());
            process.Configs.Add(new Beveling());
            process.Configs.Add(new ClearArea());

            // Enforcing the knife's rules adds the missing CutHeights and removes Beveling, giving
            // CutHeights, ClearArea, RepeatPasses in that order, with two warnings logged.
            Assert.True(ToolManagement.EnforceToolConfigurationRequirements(process, library.Tools));
            Assert.Equal(new[] { typeof(CutHeights), typeof(ClearArea), typeof(RepeatPasses) }, process.Configs.Select(c => c.GetType()));
            Assert.Equal(2, RErrorManager.Instance.ErrorsList.Count(e => e.Level == RErrorLevel.Warning));
            Assert.True(ToolManagement.IsRequiredConfig(process.Configs[0], process, library));
            Assert.False(ToolManagement.IsRequiredConfig(process.Configs[1], process, library));

            // With SP2_Laser, for which the library has no tool, enforcement returns false, logs
            // an error naming it and leaves the three configs; IsRequiredConfig is expected to
            // answer true even for ClearArea.
            process.Tool = CommonToolIds.SP2_Laser;
            Assert.False(ToolManagement.EnforceToolConfigurationRequirements(process, library.Tools));
            Assert.True(ToolManagement.IsRequiredConfig(process.Configs[1], process, library));
            Assert.Contains(RErrorManager.Instance.ErrorsList, e => e.Message == "Failed to find Tool SP2_Laser in Process Library");
            Assert.Equal(3, process.Configs.Count);
        }

        [Fact]
        public void P7_LayerMapIsEditedAndComparedWithTheLibrary()
        {
            Host.Wire("P7");
            var (library, _, _) = Library();
            var map = new LayerMap();
            // Three new pairs are expected to get GCodeIds 1, 2 and 3.
            map.AddNew();
            map.AddNew();
            map.AddNew();
            var (first, last) = (map.Map[0], map.Map[2]);
            // Moving the top pair up and the bottom pair down changes nothing, so the order stays
            // 1, 2, 3.
            map.MoveUp(first);
            map.MoveDown(last);
            Assert.Equal(new[] { 1, 2, 3 }, map.Map.Select(p => p.GCodeId));
            Assert.False(map.RequiresReOrdering());
            // Moving the first pair down swaps it with the second, leaving ids 2, 1, 3 out of
            // order; sorting with the comparer would give 1, 2, 3.
            map.MoveDown(first);
            Assert.Equal(new[] { 2, 1, 3 }, map.Map.Select(p => p.GCodeId));
            Assert.True(map.RequiresReOrdering());
            Assert.Equal(new[] { 1, 2, 3 }, map.Map.OrderBy(p => p, new LayerPairComparerOnGCodeId()).Select(p => p.GCodeId));
            // ReNumber renumbers by position instead of moving pairs: first stays at index 1, and
            // the ids are in order again.
            map.ReNumber();
            Assert.False(map.RequiresReOrdering());
            Assert.Same(first, map.Map[1]);

            Assert.False(map.IsConfigured());
            // Every pair gets a clone of Cut; the third is then marked not cut and left without a
            // process, which still counts as configured.
            foreach (var pair in map.Map) pair.Process = library.Processes[0].Clone();
            map.Map[2].Cut = false;
            map.Map[2].Process = null;
            Assert.True(map.IsConfigured());
            Assert.True(library.CheckLayerMap(map));
            // Renaming the library's process leaves the map's clones stale, so CheckLayerMap fails
            // until UpdateLayerMap brings the current process in.
            library.Processes[0].Name = "Renamed";
            Assert.False(library.CheckLayerMap(map));
            library.UpdateLayerMap(map);
            Assert.True(library.CheckLayerMap(map));
            Assert.Equal("Renamed", map.Map[0].Process.Name);
        }

        [Fact]
        public void P8_CloneKeepsOrRenewsTheIdAndEmptyTagListsAreNotSaved()
        {
            Host.Wire("P8");
            var (library, material, _) = Library();
            var cut = library.Processes[0];
            // Clone() keeps the Id and Clone(true) makes a new one; tag lists are copied either
            // way.
            Assert.Equal(cut.Id, cut.Clone().Id);
            var copy = cut.Clone(true);
            Assert.NotEqual(cut.Id, copy.Id);
            Assert.Equal(cut.Tags[material.Id], copy.Tags[material.Id]);

            // An emptied tag list is left out of the JSON, so the tag type's Id does not appear at
            // all.
            cut.Tags[material.Id].Clear();
            Assert.DoesNotContain(material.Id, ZebraSerialization.Instance.ToJson(cut));
        }

        [Fact]
        public void P9_ConfigFiguresAndUnknownEnumNames()
        {
            Host.Wire("P9");
            // Expected cut height 8.5 = 1 + 10 - 3 + 0.5; safe height 31.5 equals 1 + 10 + 20 +
            // 0.5 with lift 20; MultiplePasses gives 16 = 1 + 10 + 5 from its clearance.
            var heights = new CutHeights { SpoilBoardHeight = 1, MaterialHeight = 10, CutDepth = 3, DepthAdjust = 0.5f, LiftHeight = 20 };
            Assert.Equal(8.5f, heights.GetCutHeight());
            Assert.Equal(31.5f, heights.GetSafeHeight());
            Assert.Equal(16, new MultiplePasses { SpoilBoardHeight = 1, MaterialHeight = 10, Clearance = 5 }.GetSafeHeight());
            // A line overlap of 25 gives 0.75, which equals 1 - 25 / 100.
            Assert.Equal(0.75, new ClearArea { LineOverlap = 25 }.GetOverlapPercent());

            // Names that match no enum member do not fail the load: SP99_Unheard becomes
            // SP0_Unknown and Sideways becomes None, while the known Inside is kept.
            var json = "{\"$type\":\"Process\",\"Tool\":\"SP99_Unheard\",\"Configs\":[{\"$type\":\"LeadInOut\",\"Strategy\":\"Sideways\"},{\"$type\":\"LeadInOut\",\"Strategy\":\"Inside\"}]}";
            var process = ZebraSerialization.Instance.FromJson<IProcess>(json);
            Assert.Equal(CommonToolIds.SP0_Unknown, process.Tool);
            Assert.Equal(new List<LeadInOut.PartStrategy> { LeadInOut.PartStrategy.None, LeadInOut.PartStrategy.Inside }, process.Configs.Cast<LeadInOut>().Select(c => c.Strategy).ToList());
        }

        [Fact]
        public void T1_AxisLettersForATool()
        {
            Assert.Equal('W', ToolKnowledge.VerticalAxisForTool(CommonToolIds.SP5_Router));
            Assert.Equal('V', ToolKnowledge.RotationalAxisForTool(CommonToolIds.SP2_Laser));
            Assert.Equal('Z', ToolKnowledge.VerticalAxisForTool(CommonToolIds.SP3_Knife));
            // A null tool gives C as the rotational axis.
            Assert.Equal('C', ToolKnowledge.RotationalAxisForTool(null));
            Assert.True(ToolKnowledge.ToolIsTangential(CommonToolIds.SP3_Knife));
            Assert.False(ToolKnowledge.ToolIsTangential(CommonToolIds.SP5_Router));
            // HasWAxis is static, so finally sets it back to true; without a W axis the router's
            // vertical axis falls back to Z.
            ToolKnowledge.HasWAxis = false;
            try { Assert.Equal('Z', ToolKnowledge.VerticalAxisForTool(CommonToolIds.SP5_Router)); }
            finally { ToolKnowledge.HasWAxis = true; }
        }
    }
}
