/*
 * Treats a list of RError entries as one savable group, and registers its file type: JSON files in
 * a SavedErrors folder, with no default content.
 */
using System.Collections.Generic;
using EvteTro.DISerialization;

namespace EvteTro.Logging {
	public class RErrorGroup : List<RError>, IZebraExtendable { }

	public class RErrorGroupFileTypeRegistration : IZebraFileTypeRegistration, IZebraExtendable {
		public ZebraFileType GetRegistration() {
			return new ZebraFileType(
				typeof(RErrorGroup),
				"RErrorGroup",
				@"SavedErrors\",
				() => null
			);
		}
	}
}
