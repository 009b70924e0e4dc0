/*
 * Three severity levels, with values rising from Info (0) to Error (2).
 */
namespace ZebraUtilities.Logging
{
    public enum RErrorLevel
    {
        Info,
        Warning,
        Error
    }
}
