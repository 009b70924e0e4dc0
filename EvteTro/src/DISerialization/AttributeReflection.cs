/*
 * Extension methods that read attributes from an object's runtime type; the single-attribute form
 * takes the first match from the array form, and both return null for a null object or a failed
 * lookup.
 */
using System;
using System.Linq;

namespace EvteTro.DISerialization {
	public static class AttributeReflection {
		public static TA GetClassAttribute<TA>(this object value) where TA : Attribute {
			var result = value.GetClassAttributes<TA>();
			if (result == null) return null;
			return result.FirstOrDefault();
		} // end function getClassAttribute //

		public static TA[] GetClassAttributes<TA>(this object value) where TA : Attribute {
			try {
				if (value == null) return null;
				// Failures are logged and turned into null, so callers must handle null as well as
				// an empty array.
				return (from x in Attribute.GetCustomAttributes(value.GetType()) where x is TA select (TA) x).ToArray();
			}
			catch (Exception ex) {
				Serilog.Log.Error(ex, "Reflection failed - please report to developers");
				return null;
			} // end try catch //
		} // end function getClassAttributes //
	}
}
