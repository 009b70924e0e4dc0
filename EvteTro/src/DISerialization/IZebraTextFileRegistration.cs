/*
 * Extension point that returns a sequence of ZebraTextFileType registrations.
 */
using System.Collections.Generic;

namespace EvteTro.DISerialization
{
    public interface IZebraTextFileRegistration : IZebraExtendable { IEnumerable<ZebraTextFileType> GetRegistrations(); }
}
