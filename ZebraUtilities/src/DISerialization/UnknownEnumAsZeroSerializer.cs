/*
 * Reads enums as Json.NET's StringEnumConverter does, but any read failure, such as an unknown
 * name, yields the target enum's value 0 instead of an exception.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZebraUtilities.DISerialization
{
    public class UnknownEnumAsZeroSerializer : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (Exception)
            {
                return Enum.Parse(Nullable.GetUnderlyingType(objectType) ?? objectType, "0");
            }
        }
    }
}
