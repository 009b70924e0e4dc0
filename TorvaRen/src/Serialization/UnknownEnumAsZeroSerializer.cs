/*
 * Reads enums like Json.NET's StringEnumConverter, but any read failure yields the target enum's
 * value 0, also for nullable enum types, instead of an exception.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TorvaRen.Serialization {
	public class UnknownEnumAsZeroSerializer : StringEnumConverter {
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
			JsonSerializer serializer) {
			try {
				return base.ReadJson(reader, objectType, existingValue, serializer);
			}
			catch (Exception) {
				return Enum.Parse(Nullable.GetUnderlyingType(objectType) ?? objectType, "0");
			}
		}
	}
}
