/*
 * Marker interface; BuildContainer registers its implementers in the ZebraDI container.
 */
namespace EvteTro.DISerialization
{
    public interface IZebraExtendable { }
}
