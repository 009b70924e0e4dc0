/*
 * Extension point that supplies a single ZebraFileType description for registration.
 */
namespace ZebraUtilities.DISerialization
{
    public interface IZebraFileTypeRegistration : IZebraExtendable
    {
        ZebraFileType GetRegistration();
    }
}
