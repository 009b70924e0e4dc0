using System;
using Newtonsoft.Json;

namespace EvteTro.DISerialization {
	public class ZebraTextFileType {
		public ZebraTextFileType(string name, string defaultFolder, string extensionWithDot, string filter,
			bool isSetting = false) {
			DefaultFolder = defaultFolder;
			ExtensionWithDot = extensionWithDot;
			Name = name;
			// Name is the type
			Filter = filter;
			IsSetting = isSetting;
		}

		public string DefaultFolder { get; set; }
		public string ExtensionWithDot { get; set; }

		[JsonProperty]
		public string Filter { get; }

		[JsonProperty]
		public string Name { get; }

		[JsonProperty]
		public bool IsSetting { get; } // if true, we do not notify the user to overwrite when saving .
	}

	public class ZebraFileType : ZebraTextFileType {
		public ZebraFileType(Type type, string name, string defaultFolder, Func<object> defaultCreator,
			string extensionWithDot = ".json", string filter = "JSON | *.json") : base(name, defaultFolder, extensionWithDot, filter) {
			DefaultCreator = defaultCreator;
			Type = type;
		}

		public Func<object> DefaultCreator { get; }

		/// <summary>
		///     For use when deserializing the objects created from this kind of file
		///     we can make this known to any serializers we create
		/// </summary>
		public Type Type { get; }
	}
}
