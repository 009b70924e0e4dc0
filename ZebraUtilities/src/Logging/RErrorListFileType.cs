/*
 * Registers RErrorGroup, a plain list of RError, as a file type: ZebraFileType receives its type
 * and name, a SavedErrors folder, a factory that returns null, and a .json extension.
 */
using ZebraUtilities.DISerialization;

namespace ZebraUtilities.Logging
{
    public class RErrorListFileTypeRegistration : IZebraFileTypeRegistration, IZebraExtendable
    {
        /// <inheritdoc />
        public ZebraFileType GetRegistration()
        {
            return new ZebraFileType(typeof(RErrorGroup), nameof(RErrorGroup), $@"SavedErrors\",
                () => null,            
                ".json");
        }
    }

    /// <inheritdoc />
    public class RErrorGroup : System.Collections.Generic.List<RError>, IZebraExtendable
    {
        /// <inheritdoc />
        public RErrorGroup() 
        {
        }

    }
}
