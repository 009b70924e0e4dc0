/*
 * Maps each registered Zebra file type to its folder, extension, display name and default file
 * path under BaseFolder plus SettingsFolder. The known types are gathered once, on the class's
 * first use, from the IZebraFileTypeRegistration implementations found through ZebraDI.Instance.
 * Default file paths are kept by the type's short name. They are filled in at construction and
 * after deserialization. SetDefaultInstanceFilename overrides one of them and then calls the Save
 * callback, if one is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Serilog;
using ZebraUtilities.Logging;

namespace ZebraUtilities.DISerialization
{
    public class ZebraFileTypeRegistry :   IZebraExtendable
    {
        /// <summary>
        /// Keyed by Type.Name, so two file types with the same short name in different namespaces
        /// would share one entry.
        /// </summary>
        private readonly Dictionary<string, string> DefaultInstanceFilenames = new Dictionary<string, string>();

        public string BaseFolder { get; set; } = @"C:\BW\";

        public string SettingsFolder { get; set; } = @"Settings\ZebraCut\";

        public static ZebraFileTypeRegistry Instance;

        [JsonIgnore]
        public Action Save { get; set; }

        /// <summary>
        /// Creates the object through its registration's creator, points it at the default path and
        /// saves it. An unknown type, or a creator returning some other type, logs an error and
        /// returns null.
        /// </summary>
        public T CreateAndSaveDefault<T>() where T : class, IFileSaveable
        {
            if (KnownFileTypes.TryGetValue(typeof(T), out var zebraFile))
            {
                if (zebraFile.DefaultCreator() is T defaultObj)
                {
                    defaultObj.FileName = GetDefaultInstanceFilename<T>();

                    defaultObj.Save();

                    Log.Logger.RInfo(nameof(ZebraFileTypeRegistry), "New Default {type} created and saved to {filename}", "", typeof(T).Name, defaultObj.FileName);

                    return defaultObj;
                }
            }
            
            Log.Logger.RError(nameof(ZebraFileTypeRegistry), "Type {type} is not a known Zebra File type",Remedies.DevReport,typeof(T).Name);

            return default;
        }

        public ZebraFileTypeRegistry()
        {
            // Filling the defaults here means GetDefaultInstanceFilename works for every known
            // type straight after construction.
            UpdateDefaultDictionary(default);
        }

        public string GetDefaultInstanceFilename<T>()
        {
            if (!DefaultInstanceFilenames.TryGetValue(typeof(T).Name, out var file))
            {
                throw new Exception($"Unknown Zebra File type {typeof(T).Name}");
            }

            return file;
        }

        public string GetDirectoryFor<T>(T _ = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var file))
            {
                throw new Exception($"Unknown Zebra File type {typeof(T).Name}");
            }
            return ConstructFullPath(file);
        }

        public string GetExtOf<T>(T _ = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var file))
            {
                throw new Exception($"Unknown Zebra File type {typeof(T).Name}");
            }
            return file.ExtensionWithDot;
        }

        public string GetFileDialogFilter<T>()
        {
            // For the Process Library registration this gives "Process Library File|*.json".
            return $"{GetNameOf(default(T))} File|*{GetExtOf(default(T))}";
        }

        public string GetNameOf<T>(T _ = default)
        {
            if (!KnownFileTypes.TryGetValue(typeof(T), out var file))
            {
                throw new Exception($"Unknown Zebra File type {typeof(T).Name}");
            }
            return file.Name;
        }

        public void SetDefaultInstanceFilename<T>(string fileName)
        {
                // The type is not checked against the known file types; Save may be null, in which
                // case nothing is persisted.
                DefaultInstanceFilenames[typeof(T).Name] = fileName;
                Save?.Invoke();
        }

        [OnDeserialized]
        internal void UpdateDefaultDictionary(StreamingContext context)
        {
            foreach (var knownType in KnownFileTypes)
            {
                // Entries that already exist, whether set earlier or loaded, are kept; only
                // missing ones get the default.
                if (!DefaultInstanceFilenames.ContainsKey(knownType.Key.Name))
                {
                    var info = knownType.Value;
                    // Example with the shown folders: "C:\BW\Settings\ZebraCut\ProcessLibrary\" +
                    // "Default" + "Process Library" + ".json", with spaces removed from the whole
                    // path, gives
                    // "C:\BW\Settings\ZebraCut\ProcessLibrary\DefaultProcessLibrary.json".
                    DefaultInstanceFilenames[knownType.Key.Name] = (ConstructFullPath(info) + "Default" + info.Name + info.ExtensionWithDot).Replace(" ", "");
                }
            }
        }

        private string ConstructFullPath(ZebraFileType file)
        {
            // Plain concatenation, so BaseFolder, SettingsFolder and every DefaultFolder must end
            // with a backslash.
            return BaseFolder + SettingsFolder + file.DefaultFolder;
        }

        public string AddRootDirectory(string folder)
        {
            // Relative folders are joined onto BaseFolder; rooted ones come back unchanged.
            if (!Path.IsPathRooted(folder))
            {
                return Path.Combine(BaseFolder, folder);
            }

            return folder;
        }

        /// <summary>
        /// Built on the class's first use; any exception here surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<Type, ZebraFileType> KnownFileTypes = FindZebraFileTypes();

        private static Dictionary<Type, ZebraFileType> FindZebraFileTypes()
        {
            // ToDictionary throws if two registrations report the same Type.
            return ZebraDI.Instance.FindAll<IZebraFileTypeRegistration>().Select(registration => registration.GetRegistration())
                          .ToDictionary(zebraFileType => zebraFileType.Type);
        }
    }
}
