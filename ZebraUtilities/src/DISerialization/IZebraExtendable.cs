/*
 * Marker interface: ZebraDI registers and looks up every type that implements it.
 */
namespace ZebraUtilities.DISerialization
{
    public interface IZebraExtendable { }
}
