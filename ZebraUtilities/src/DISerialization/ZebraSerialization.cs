/*
 * Reads and writes objects as JSON through Newtonsoft.Json, using one settings object that the
 * constructor builds from a ZebraDI. Every object carries its type name, which a binder resolves
 * against the DI's extension points and saveable types. Most methods catch any exception, log it
 * through RError with a remedy, and return default or an empty string, so callers detect failure
 * by the result. Load records the file path on IFileSaveable objects. LoadDefault takes its path
 * from ZebraFileTypeRegistry.Instance, and when Load fails it has the registry create and save a
 * new default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Serilog;
using ZebraUtilities.Logging;

namespace ZebraUtilities.DISerialization
{
    /// <summary>
    /// Serialize/Deserialize with em
    /// </summary>
    public class ZebraSerialization
    {
        /// <summary>
        /// Used by every read and write, so a $type name written by one call is read back the same
        /// way by another.
        /// </summary>
        private readonly JsonSerializerSettings Settings;
        public static ZebraSerialization Instance;

        public ZebraSerialization(ZebraDI di)
        {
            // TypeNameHandling.All writes $type and reads it back to choose the runtime type, so
            // subclasses survive a round trip. Replace makes reading build fresh objects and lists
            // rather than filling those a constructor made, so default entries are not kept beside
            // loaded ones.
            Settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                ContractResolver = new ZebraSerializationContract(),
                SerializationBinder = new TypeNameSerializationBinder(di.AllExtensionPoints().Concat(di.AllSaveAbleTypes())),
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
            Settings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter(new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy(), true));
            Settings.Converters.Add(new GeometryBaseConverter());
        }

        public T FromJson<T>(string json) where T : class
        {
            try
            {
                // JSON text null deserializes to null, and the throw sends that case into the
                // logged path, so the caller gets null for both a null document and a parse error.
                return JsonConvert.DeserializeObject<T>(json, Settings) ?? throw new ArgumentNullException();
            }
            catch (Exception ex)
            {
                Log.Logger.RError(typeof(T).Name, "Failed to load object of {objectType}", Remedies.DevReportFile, ex, (List<Rhino.Geometry.GeometryBase>) null,typeof(T));
                return default;
            }
        }

        public T JsonClone<T>(T obj)
        {
            try
            {
                // A round trip through the same settings gives a deep copy that keeps runtime
                // types; a null obj comes back as default.
                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj, Settings), Settings);
            }
            catch (Exception ex)
            {
                Log.Logger.RError(typeof(T).Name, "Failed to clone {objectType} ", Remedies.DevReportFile, ex,null,typeof(T).FullName);
                return default;
            }
        }

        public T Load<T>(string fileName, bool silent = false) where T : IFileSaveable
        {
            try
            {
                var obj = JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName), Settings);
                // Checked before FileName is set, since setting it on a null result would fail;
                // the throw routes a JSON null into the logged failure.
                if (obj == null) throw new ArgumentNullException();
                obj.FileName = fileName;
                return obj;
            }
            catch (Exception ex)
            {
                if (!silent)
                {
                    Log.Logger.RError(typeof(T).Name, "Failed to load object of {objectType} from {objFileName}", Remedies.DevReportFile, ex, null, typeof(T), fileName);
                }
                return default;
            }
        }

        public T LoadDefault<T>(bool silent = true) where T : class, IFileSaveable
        {
            // Resolved outside the try, so a failing registry lookup reaches the caller instead of
            // the fallback.
            var fileName = ZebraFileTypeRegistry.Instance.GetDefaultInstanceFilename<T>();
            try
            {
                // Load catches its own errors and returns null, so null is turned into an
                // exception to reach the fallback; with silent true by default, a missing default
                // file quietly becomes a new saved default.
                return Load<T>(fileName, silent) ?? throw new ArgumentNullException();
            }
            catch (Exception ex)
            {
                if (!silent)
                {
                    Log.Logger.RError(nameof(ZebraSerialization), "Failed to load default {ZebraFile} from {fileName}, creating new instead.", Remedies.DevReportFile, ex, null, ZebraFileTypeRegistry.Instance.GetNameOf<T>(default), fileName);
                }
                return ZebraFileTypeRegistry.Instance.CreateAndSaveDefault<T>();
            }
        }

        /// <summary>
        /// Unlike Load, no FileName is set and a null result is returned without logging.
        /// </summary>
        public T LoadItem<T>(string fileName) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName), Settings);
            }
            catch (Exception ex)
            {
                Log.Logger.RError(typeof(T).Name, "Failed to load object of {objectType} from {objFileName}", Remedies.DevReportFile, ex, null, typeof(T).FullName, fileName);
                return default;
            }
        }

        public void SaveObj(object obj, string objFileName)
        {
            try
            {
                // Serialized before any disk work, so a serialization failure leaves files and
                // folders untouched.
                var json = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented, Settings);
                // A root path gives null, which is thrown and logged as a failure; a bare file
                // name gives an empty string, so no folder is made and the file lands in the
                // current directory.
                var directory = Path.GetDirectoryName(objFileName) ?? throw new InvalidOperationException("Bad Directory name");
                if (directory.Length > 0) Directory.CreateDirectory(directory);
                File.WriteAllText(objFileName, json);
            }
            catch (Exception ex)
            {
                Log.Logger.RError(obj?.GetType().Name, "Failed to save object of {objectType} from {objFileName}", Remedies.DevReport, ex, null, obj?.GetType(), objFileName);
            }
        }

        public string ToJson(object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented, Settings);
            }
            catch (Exception ex)
            {
                Log.Logger.RError(obj?.GetType().Name, "Failed to save object of {objectType}", Remedies.DevReport, ex, null, obj?.GetType());
                return string.Empty;
            }
        }
    }
}
