/*
 * Extendable object that carries a settable file name, which may be null.
 */
namespace EvteTro.DISerialization
{
    public interface IFileSaveable : IZebraExtendable { string? FileName { get; set; }}
}
