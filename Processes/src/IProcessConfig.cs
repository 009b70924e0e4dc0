/*
 * Empty interface extending IZebraExtendable, so ZebraDI registers its implementers.
 */
using EvteTro.DISerialization;

namespace Processes
{
    public interface IProcessConfig : IZebraExtendable { }
}
