/*
 * Lets Json.NET store Rhino geometry as one JSON string value: writing embeds the object's own
 * Rhino JSON text, and reading parses that text back through CommonObject.FromJSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Runtime;

namespace ZebraUtilities.DISerialization
{
    public class GeometryBaseConverter : JsonConverter<GeometryBase>
    {
        private static readonly SerializationOptions SerializationOptions = new SerializationOptions {};

        public override void WriteJson(JsonWriter writer, GeometryBase value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToJSON(SerializationOptions));
        }

        public override GeometryBase ReadJson(JsonReader reader, System.Type objectType, GeometryBase existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // If the parsed object is not a GeometryBase, the as cast returns null instead of
            // throwing.
            return CommonObject.FromJSON(reader.Value as string) as GeometryBase;
        }

        public override bool CanRead => true;
        public override bool CanWrite => true;
    }
}
