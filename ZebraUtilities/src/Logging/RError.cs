/*
 * Holds one logged entry with owner, level, message, remedy, optional exception and geometry
 * copies. AddGeometryAndSyncIds adds the geometry to the active document and records the ids that
 * ClearGeometry later deletes by; ToString turns geometry serialization off for one JSON
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using ZebraUtilities.DISerialization;
using ZebraUtilities.RhinoExtensions;

namespace ZebraUtilities.Logging
{
    public class RError : IZebraExtendable
    {
        [JsonProperty] [Browsable(false)] public Exception Exception { get; private set; }

        /// <summary>
        /// Null until AddGeometryAndSyncIds runs, then one document id per geometry item, in list
        /// order.
        /// </summary>
        [Browsable(false)] public List<Guid> GeometryId { get; private set; }

        [JsonProperty]
        public RErrorLevel Level { get; private set; }

        [JsonProperty]
        public string Owner { get; private set; }

        [JsonProperty]
        public string Message { get; private set; }

        [JsonProperty]
        public string Remedy { get; private set; }

        /// <summary>
        /// A null list and an empty list both count as no geometry.
        /// </summary>
        [JsonProperty]
        public bool HasGeometry => Geometry != null && Geometry.Count != 0;

        [JsonProperty]
        public bool HasException => Exception != null;

        [JsonProperty]
        [Browsable(false)]
        public List<GeometryBase> Geometry { get; private set; }

        /// <summary>
        /// Builds an entry without arguments, e.g. for deserialization: Info level, placeholder
        /// text, no geometry, no exception.
        /// </summary>
        public RError() : this("RError", RErrorLevel.Info, "null", null, "null", null)
        {

        }

        /// <summary>
        /// Local time of construction, hours to milliseconds with no date, e.g. 14:05:09.042.
        /// </summary>
        [JsonProperty]
        public string Timestamp { get; private set; } = DateTime.Now.ToString("HH:mm:ss.fff");

        public RError(string owner, RErrorLevel level, string message, List<GeometryBase> geometry, string remedy, Exception e = null)
        {
            Owner = owner;
            Level = level;
            Message = message;          
            Geometry = geometry;
            Remedy = remedy;
            Exception = e;
        }


        /// <summary>
        /// Read by ShouldSerializeGeometry, the Json.NET hook for the Geometry property; true
        /// except during ToString.
        /// </summary>
        private bool _serializeGeometry = true;

        /// <summary>
        /// Uses whichever document is active now; each call starts a new id list, so ids from an
        /// earlier call are no longer tracked.
        /// </summary>
        public void AddGeometryAndSyncIds(ManagedLayers destinationLayer)
        {
            var doc = RhinoDoc.ActiveDoc;
            GeometryId = new List<Guid>();
            if (Geometry != null)
            {
                foreach (var item in Geometry)
                {
                    GeometryId.Add(doc.AddToLayer(item, destinationLayer));
                }
            }
        }

        public void ClearGeometry()
        {
            if (HasGeometry)
            {
                RhinoDoc.ActiveDoc.Objects.Delete(GeometryId, false);
            }
        }

        public bool ShouldSerializeGeometry()
        {
            return _serializeGeometry;
        }
        
        public override string ToString()
        {
            _serializeGeometry = false;
            var s = ZebraSerialization.Instance.ToJson(this);
            _serializeGeometry = true;
            return s;
        }
    }
}
