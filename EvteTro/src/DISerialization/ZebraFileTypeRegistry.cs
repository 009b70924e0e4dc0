/*
 * Keeps the folder layout, the default file for each registered saveable type and the text file
 * type settings, and is itself saved and loaded as a JSON file. Paths are built by plain
 * concatenation, so each folder value must end in a backslash, as the defaults and the FileName
 * setter ensure. Default filenames are stored relative to SettingsRoot where possible.
 * ValidateDictionaries must run before the type-keyed lookups (GetDirectoryFor, GetExtOf,
 * GetNameOf, CreateAndSaveDefault, LoadAll), since it fills KnownFileTypes from the
 * IZebraFileTypeRegistration implementations found through ZebraDI.Instance. Changes reach disk
 * only through the static SaveRegistry hook, and assigning Instance runs LoadRegistry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvteTro.Logging;
using Newtonsoft.Json;
using Serilog;

namespace EvteTro.DISerialization
{
    public class ZebraFileTypeRegistry : IFileSaveable, IZebraExtendable
    {
        /// <summary>
        ///     Ensures the filename leads to a valid location based on current base and settings folders
        /// </summary>
        public string FileName
        {
            // The path is rebuilt from the folders each time, so changing BaseFolder or
            // SettingsFolder moves where the registry itself is saved.
            get => SettingsRoot() + RegistryFileName;
            set
            {
                // Splitting is on backslashes only. For example,
                // "C:\MILELOR\Settings\ZebraCut\SettingsRegistry.json" splits into 5 parts, giving
                // folderCount 4. BaseFolder becomes the first two parts, "C:\MILELOR\", and
                // SettingsFolder becomes the remaining 2 folders, "Settings\ZebraCut\".
                RegistryFileName = Path.GetFileName(value);
                var folders = value.Split(new[] {'\\'}, StringSplitOptions.RemoveEmptyEntries);
                var folderCount = folders.Length - 1;

                // With two folders or fewer, for example "C:\Data\reg.json", all of them become
                // BaseFolder ("C:\Data\") and SettingsFolder keeps its current value.
                if (folderCount > 2)
                {
                    BaseFolder = string.Join("\\", folders.Take(2)) + "\\";
                    SettingsFolder = string.Join("\\", folders.Skip(2).Take(folderCount - 2)) + "\\";
                }
                else BaseFolder = string.Join("\\", folders.Take(folderCount)) + "\\";
            }
        }
        
        public string SettingsRoot()
        {
            return BaseFolder + SettingsFolder;
        }

        public string PluginRoot()
        {
            return SettingsRoot() + PluginFolder;
        }

        public string OutputRoot()
        {
            return BaseFolder + OutputFolder;
        }

        public string LogRoot()
        {
            return BaseFolder + LogFolder;
        }
        /// <summary>
        /// Replace makes Json.NET assign a new dictionary instead of adding loaded entries to the
        /// one created by the initializer.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ZebraTextFileType> TextFileTypes = new Dictionary<string, ZebraTextFileType>();
        /// <summary>
        /// Stays null until ValidateDictionaries runs, so the type-keyed lookups below throw if
        /// they are called first.
        /// </summary>
        private Dictionary<Type, ZebraFileType> KnownFileTypes;

        public string BaseFolder { get; set; } = @"C:\MILELOR\";

        public string SettingsFolder { get; set; } = @"Settings\ZebraCut\";

        public string OutputFolder { get; set; } = @"Output\";

        public string LogFolder { get; set; } = @"Logs\";

        public string PluginFolder { get; set; } = @"Plugins\";
        /// <summary>
        /// Can only change through the FileName setter, which keeps just the file name part of the
        /// path it is given.
        /// </summary>
        public string RegistryFileName { get; private set; } = "SettingsRegistry.json";

        /// <summary>
        ///     Contains default Filenames or FileNames. If only a filename is present it is expected to reside in the settings
        ///     folder.
        /// </summary>
        public Dictionary<string, string> DefaultInstanceFilenames { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Needs ZebraDI.Instance to be set. ToDictionary throws if two registrations report the
        /// same Type.
        /// </summary>
        private static Dictionary<Type, ZebraFileType> FindZebraFileTypes()
        {
            return
                ZebraDI.Instance.FindAll<IZebraFileTypeRegistration>()
                    .Select(registration => registration.GetRegistration())
                    .ToDictionary(zebraFileType => zebraFileType.Type);
        }

        /// <summary>
        /// Static hooks that other code assigns; this class only invokes them, and does nothing
        /// when they are null.
        /// </summary>
        public static Action SaveRegistry { get; set; }
        public static Action LoadRegistry { get; set; }

        private static ZebraFileTypeRegistry _instance;

        public static ZebraFileTypeRegistry Instance
        {
            get => _instance;
            set
            {
                // The field is assigned before LoadRegistry runs, so the hook sees the new
                // instance.
                _instance = value;
                LoadRegistry?.Invoke();
            }
        }

        /// <summary>
        /// The lookup is by the exact typeof(T), so T must be the registered type and not one of
        /// its interfaces. The new object starts at the registered default filename and is moved to
        /// an unused versioned name. It is recorded as the default only if Save succeeds, but it is
        /// returned either way. Null comes back when T is unknown or the creator yields something
        /// that is not a T.
        /// </summary>
        public T CreateAndSaveDefault<T>() where T : class, IFileSaveable
        {
            if (KnownFileTypes.TryGetValue(typeof(T), out var fileType))
            {
                if (fileType.DefaultCreator() is T t)
                {
                    t.FileName = GetDefaultInstanceFilename<T>();
                    EnsureNewFilename(t);

                    if (t.Save())
                    {
                        SetDefaultInstanceFilename<T>(t.FileName);
                        Log.Logger.RInfo(nameof(ZebraFileTypeRegistry),
                            "New Default {type} created and saved to {filename}",
                            string.Empty, typeof(T).Name,
                            t.FileName);
                    }

                    return t;
                }
            }

            Log.Logger.RError(nameof(ZebraFileTypeRegistry), "Type {type} is not a known Zebra File type", "Please Report to developers.", typeof(T).Name);
            return null;
        }

        /// <summary>
        /// For example, if "DefaultTool.ext" exists, the next name tried is "DefaultTool_V2.ext".
        /// Once a name holds "_V", the text after the last underscore is replaced, so
        /// "DefaultTool_V2.ext" becomes "DefaultTool_V3.ext".
        /// </summary>
        private void EnsureNewFilename<T>(T t) where T : class, IFileSaveable
        {
            var uniqueCount = 2;
            while (File.Exists(t.FileName) && uniqueCount < 5000)
            {
                t.FileName = Path.GetFileName(t.FileName).Contains("_V")
                    ? t.FileName.Substring(0, t.FileName.LastIndexOf('_')) + "_V" + uniqueCount +
                      GetExtOf<T>()
                    : t.FileName.Substring(0, t.FileName.LastIndexOf('.')) + "_V" + uniqueCount + GetExtOf<T>();

                uniqueCount++;
            }

            // The loop stops after "_V4999", so this is reached only when that name exists as
            // well.
            if (File.Exists(t.FileName))
            {
                Log.Logger.RError(nameof(ZebraFileTypeRegistry), "Unable to find unused filename", "Please send this file to the developers for investigation.");
            }
        }

        /// <summary>
        /// Keys are the short type name, so types with the same Name in different namespaces share
        /// one entry. Relative entries resolve against SettingsRoot, and rooted entries are
        /// returned unchanged.
        /// </summary>
        public string GetDefaultInstanceFilename<T>()
        {
            if (!DefaultInstanceFilenames.TryGetValue(typeof(T).Name, out var relativeFile))
            {
                throw new Exception("Unknown Zebra File type " + typeof(T).Name);
            }

            if (!Path.IsPathRooted(relativeFile))
            {
                return SettingsRoot() + relativeFile;
            }

            return relativeFile;
        }

        /// <summary>
        /// The optional argument only lets T be inferred from a value, as ConstructFileNameFor
        /// does.
        /// </summary>
        public string GetDirectoryFor<T>(T a = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var fileType))
            {
                throw new Exception("Unknown Zebra File type " + typeof(T).Name);
            }

            return ConstructFullPath(fileType);
        }

        public string GetExtOf<T>(T a = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var fileType))
            {
                throw new Exception("Unknown Zebra File type " + typeof(T).Name);
            }

            return fileType.ExtensionWithDot;
        }

        /// <summary>
        /// For a type named "Tool" with extension ".ext", this gives "Tool File|*.ext".
        /// </summary>
        public string GetFileDialogFilter<T>()
        {
            return GetNameOf<T>() + " File|*" + GetExtOf<T>();
        }

        public string GetNameOf<T>(T a = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var fileType))
            {
                throw new Exception("Unknown Zebra File type " + typeof(T).Name);
            }

            return fileType.Name;
        }

        public bool SetDefaultInstanceFilename<T>(string fileName)
        {
            // The test is a substring test, so the settings root may appear anywhere in the path.
            // Failing it only warns, and the name is stored anyway.
            if (!fileName.Contains(SettingsRoot()))
            {
                Log.Logger.RWarning(nameof(ZebraFileTypeRegistry),
                    "Default files should be saved in this folder in order to be backed up. {defaultFolder}",
                    "Please save your file in the suggested Save Folder.", GetDirectoryFor<T>());
            }

            // Stripping the root leaves a relative entry that GetDefaultInstanceFilename resolves
            // again later. The method always returns true.
            fileName = fileName.Replace(SettingsRoot(), "");
            DefaultInstanceFilenames[typeof(T).Name] = fileName;

            SaveRegistry?.Invoke();
            return true;
        }

        /// <summary>
        /// Runs in three passes. First it rebuilds KnownFileTypes and adds a default filename for
        /// each type that has none. Next it adds newly registered text file types. Last it rewrites
        /// rooted defaults that sit under SettingsRoot as relative ones.
        /// </summary>
        public void ValidateDictionaries()
        {
            KnownFileTypes = FindZebraFileTypes();
            foreach (var fileType in KnownFileTypes)
            {
                if (!DefaultInstanceFilenames.ContainsKey(fileType.Key.Name))
                {
                    var type = fileType.Value;
                    // For a type named "Tool Library" with ".ext", this gives SettingsRoot +
                    // DefaultFolder + "DefaultToolLibrary.ext". Spaces are removed from the file
                    // name part only. Because the path starts with SettingsRoot, the third pass
                    // makes it relative.
                    DefaultInstanceFilenames[fileType.Key.Name] =
                        ConstructFullPath(type) + ("Default" + type.Name + type.ExtensionWithDot).Replace(" ", "");
                }
            }

            foreach (var fileType in ZebraDI.Instance.FindAll<IZebraTextFileRegistration>()
                .SelectMany(registration =>
                    registration.GetRegistrations()))
            {
                // Entries already loaded from the registry file win over fresh registrations, so
                // saved folder and extension changes survive.
                if (!TextFileTypes.ContainsKey(fileType.Name))
                {
                    TextFileTypes.Add(fileType.Name, fileType);
                }
            }
            
            var root = SettingsRoot();
            // Iterates over a copy because the loop writes to DefaultInstanceFilenames, which
            // would break enumeration of the dictionary itself.
            var adjustments = DefaultInstanceFilenames.ToArray();
            foreach (var kvp in adjustments)
            {
                if (Path.IsPathRooted(kvp.Value))
                {
                    if (kvp.Value.StartsWith(root))
                    {
                        // Replace strips every occurrence of the root, not just the leading one.
                        // StartsWith is culture-sensitive and case-sensitive.
                        DefaultInstanceFilenames[kvp.Key] = kvp.Value.Replace(root, "");
                    }
                    else
                    {
                        // Rooted defaults outside the settings root are kept as they are. The loop
                        // only warns, and it skips names that match no known type.
                        var type = KnownFileTypes.Keys.FirstOrDefault(t => t.Name == kvp.Key);
                        if (type == null)
                        {
                            Log.Warning("unknown Zebra file type {typeName} - ignoring default file instruction",kvp.Key);
                            continue;
                        }
                        Log.Logger.RWarning(nameof(ZebraFileTypeRegistry),
                            "Settings will not be backed up - {typename} is currently saved to {defaultPath} but must be saved within {settingsRoot} in order to be backed up.",
                        "Please re-save your file to the correct location and then Set As Default.", type.Name,
                        kvp.Value, root);
                    }
                }
            }
        }

        private string ConstructFullPath(ZebraTextFileType file)
        {
            return BaseFolder + SettingsFolder + file.DefaultFolder;
        }

        /// <summary>
        /// Calls LoadAll with the runtime type t through reflection. If the result cannot be viewed
        /// as IEnumerable&lt;T&gt;, it falls back to LoadAll&lt;T&gt;(). MakeGenericMethod throws
        /// if t does not satisfy IFileSaveable, and errors inside LoadAll come back wrapped in
        /// TargetInvocationException.
        /// </summary>
        public IEnumerable<T> LoadAllOfType<T>(Type t) where T : IFileSaveable
        {
            return (typeof(ZebraFileTypeRegistry).GetMethod(nameof(LoadAll))?.MakeGenericMethod(t).Invoke(this, null) as IEnumerable<T>) ??
                   LoadAll<T>();
        }

        /// <summary>
        /// A missing directory gives an empty list. Files that fail to load are logged by Load
        /// (silent is false) and then dropped by the null filter.
        /// </summary>
        public IEnumerable<T> LoadAll<T>() where T : IFileSaveable
        {
            if (!Directory.Exists(GetDirectoryFor<T>()))
            {
                return new List<T>();
            }

            return Directory.EnumerateFiles(GetDirectoryFor<T>(), "*" + GetExtOf<T>())
                .Select(fileName => ZebraSerialization.Instance.Load<T>(fileName, false)).Where(a => a != null).ToList();
        }

        public string GetDirectoryForText(string name)
        {
            // An unregistered name is logged, and the path then falls back to BaseFolder.
            var text = CheckTextRegistration(name);
            var path = text?.DefaultFolder ?? BaseFolder;
            // Rooted folders are used as they are. Relative ones resolve under SettingsRoot for
            // settings types and under BaseFolder otherwise.
            var textDirectory = Path.IsPathRooted(path) ? path : Path.Combine(text.IsSetting ? SettingsRoot() : BaseFolder, path);
            try
            {
                // A failure to create the directory is logged, and the path is still returned.
                if (!Directory.Exists(textDirectory))
                {
                    Directory.CreateDirectory(textDirectory);
                }
            }
            catch (Exception e)
            {
                Log.Logger.RError(nameof(ZebraFileTypeRegistry), e, "Failed to create Zebra Directory {textDirectory}",
                    "Please Report to developers.", textDirectory);
            }

            return textDirectory;
        }

        private ZebraTextFileType CheckTextRegistration(string name)
        {
            if (TextFileTypes.TryGetValue(name, out var fileType))
            {
                return fileType;
            }

            Log.Logger.RError(nameof(ZebraFileTypeRegistry),
                "There is no known Zebra File type called {textFileName}", "Please Report to developers.", name);
            return null;
        }

        public string FilterForText(string name)
        {
            return CheckTextRegistration(name)?.Filter ?? "Unknown |*.txt";
        }

        public string ExtensionWithDotForText(string name)
        {
            return CheckTextRegistration(name)?.ExtensionWithDot ?? ".txt";
        }

        /// <summary>
        /// Changes the registry's own entry, found by name, rather than the fileType argument, then
        /// saves the registry through the hook.
        /// </summary>
        public void UpdateSettingsForText(ZebraTextFileType fileType, string fileName)
        {
            var textFile = CheckTextRegistration(fileType.Name);
            textFile.DefaultFolder = Path.GetDirectoryName(fileName);
            textFile.ExtensionWithDot = Path.GetExtension(fileName);
            SaveRegistry?.Invoke();
        }


        public string ConstructFileNameFor<T>(T t, string name)
        {
            return Path.Combine(GetDirectoryFor<T>(t), SanitizeFileName(name) + GetExtOf<T>(t));
        }

        /// <summary>
        /// Each run of invalid characters becomes a single underscore and trailing dots are
        /// trimmed. On Windows, "a/b:c." becomes "a_b_c".
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            return string.Join("_", name.Split(invalidFileNameChars, StringSplitOptions.RemoveEmptyEntries))
                .TrimEnd('.');
        }
    }
}
