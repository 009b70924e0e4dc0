/*
 * Extension point that returns a single ZebraFileType registration.
 */
namespace EvteTro.DISerialization
{
    public interface IZebraFileTypeRegistration : IZebraExtendable { ZebraFileType GetRegistration(); }
}
