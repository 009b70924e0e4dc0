/*
 * Wraps Json.NET with one shared settings object built from the types known to ZebraDI. Type names
 * are written for every object, enums are written as camelCase strings, and every extension point
 * that is a JsonConverter is added as a converter. Failures are logged and turned into null,
 * default, false or an empty string rather than thrown. Load and LoadDefault work with
 * ZebraFileTypeRegistry.Instance: the loaded object's FileName is set to the path it came from,
 * and a failed default load falls back to creating and saving a new default.
 */
using System;
using System.IO;
using System.Linq;
using EvteTro.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Serilog;

namespace EvteTro.DISerialization
{
    public class ZebraSerialization
    {
        public static ZebraSerialization Instance;

        private readonly JsonSerializerSettings Settings;

        public ZebraSerialization(ZebraDI di)
        {
            // AllExtensionPoints resolves every registered IZebraExtendable through the container,
            // so building this object instantiates all of them, here twice. TypeNameHandling.All
            // writes "$type" into the JSON, so reading back depends on the binder knowing that
            // type.
            Settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                ContractResolver = new ZebraSerializationContract(),
                SerializationBinder =
                new TypeNameSerializationBinder(di.AllExtensionPoints().Concat(di.AllSaveAbleTypes())),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            };

            // The true flag still lets integer enum values be read.
            Settings.Converters.Add(
                new StringEnumConverter(new CamelCaseNamingStrategy(), true));
            var converterType = typeof(JsonConverter);
            foreach (var type in di.AllExtensionPoints().Where(t => converterType.IsAssignableFrom(t)))
            {
                // Activator.CreateInstance needs a public parameterless constructor, so a
                // converter type without one throws here and the constructor fails.
                Settings.Converters.Add(Activator.CreateInstance(type) as JsonConverter);
            }
        }

        public T FromJson<T>(string json) where T : class
        {
            try
            {
                // A null result is turned into an exception so that it is logged like any other
                // failure, and null is returned.
                return JsonConvert.DeserializeObject<T>(json, Settings) ?? throw new ArgumentNullException();
            }
            catch (Exception e)
            {
                Log.Logger.RError(typeof(T).Name, e, "Failed to load object of {objectType}",
                    "Please send this file to the developers for investigation.", typeof(T));
                return null;
            }
        }

        public T JsonClone<T>(T obj) where T : IZebraExtendable
        {
            try
            {
                // Round-trips through the same settings, so the embedded type names keep the
                // runtime type, and only what these settings serialize survives in the copy.
                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj, Settings), Settings);
            }
            catch (Exception e)
            {
                Log.Logger.RError(typeof(T).Name, e, "Failed to clone {objectType} ",
                    "Please send this file to the developers for investigation.", typeof(T).FullName);
                return default;
            }
        }

        /// <summary>
        ///     Compares by converting to json and comparing strings. Very costly for long lists. Ideally the data triggering the
        ///     comparison is cheap to compare instead.
        ///     (Main intended use is the triggering of view models.)
        /// </summary>
        public bool JsonEquality<T>(T a, T b)
        {
            // Also covers two nulls, which compare as equal.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            var jsonA = ToJson(a);
            var jsonB = ToJson(b);

            // Compares indented JSON text. ToJson returns an empty string on failure, so two
            // objects that both fail to serialize compare as equal.
            return jsonA == jsonB;
        }

        public T Load<T>(string fileName, bool silent = false) where T : IFileSaveable
        {
            try
            {
                var json = File.ReadAllText(fileName);
                var t = JsonConvert.DeserializeObject<T>(json, Settings);
                if (t == null)
                {
                    throw new ArgumentNullException();
                }
                // FileName is overwritten with the path actually read, so a file that has been
                // moved reports its new location.
                t.FileName = fileName;
                return t;
            }
            catch (Exception e)
            {
                if (!silent)
                {
                    Log.Logger.RError(typeof(T).Name, e,
                        "Failed to load object of {objectType} from {objFileName}",
                        "Please send this file to the developers for investigation.", typeof(T),
                        fileName);
                }

                // silent only suppresses the log entry. A failure still returns default, which is
                // null for reference types.
                return default;
            }
        }

        /// <summary>
        /// Any failure leads to CreateAndSaveDefault. This includes an unknown type, a missing or
        /// unreadable file, and a null result. The log line names fileName, which stays empty when
        /// the filename lookup itself threw.
        /// </summary>
        public T LoadDefault<T>(bool silent = true) where T : class, IFileSaveable
        {
            var fileName = string.Empty;
            try
            {
                fileName = ZebraFileTypeRegistry.Instance.GetDefaultInstanceFilename<T>();
                return Load<T>(fileName, silent) ?? throw new ArgumentNullException();
            }
            catch (Exception e)
            {
                if (!silent)
                {
                    Log.Logger.RError(nameof(ZebraSerialization), e,
                        "Failed to load default {ZebraFile} from {fileName}, creating new instead.",
                        "Please send this file to the developers for investigation.",
                        ZebraFileTypeRegistry.Instance.GetNameOf<T>(), fileName);
                }

                return ZebraFileTypeRegistry.Instance.CreateAndSaveDefault<T>();
            }
        }

        /// <summary>
        /// Unlike Load, this does not require IFileSaveable, does not set FileName, and can return
        /// null from the JSON without logging it.
        /// </summary>
        public T LoadItem<T>(string fileName) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName), Settings);
            }
            catch (Exception e)
            {
                Log.Logger.RError(typeof(T).Name, e,
                    "Failed to load object of {objectType} from {objFileName}",
                    "Please send this file to the developers for investigation.", typeof(T).FullName,
                    fileName);
                return null;
            }
        }

        public bool SaveObj(object obj, string objFileName)
        {
            try
            {
                var json = JsonConvert.SerializeObject(obj, Formatting.Indented, Settings);
                // A bare file name gives an empty directory, so nothing is created and the file is
                // written relative to the current directory. A null directory, as for a root path,
                // throws and the method returns false.
                var directory = Path.GetDirectoryName(objFileName) ??
                                throw new InvalidOperationException("Bad Directory name");
                if (directory.Length > 0) Directory.CreateDirectory(directory);
                File.WriteAllText(objFileName, json);
                return true;
            }
            catch (Exception e)
            {
                Log.Logger.RError(obj?.GetType().Name, e,
                    "Failed to save object of {objectType} from {objFileName}",
                    "Please Report to developers.", obj?.GetType(), objFileName);
                return false;
            }
        }

        public string ToJson(object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, Formatting.Indented, Settings);
            }
            catch (Exception e)
            {
                Log.Logger.RError(obj?.GetType().Name, e,
                    "Failed to save object of {objectType}",
                    "Please Report to developers.", obj?.GetType());
                return string.Empty;
            }
        }
    }
}
