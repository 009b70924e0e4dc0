/*
 * Marks objects that keep the file path they are saved to.
 */
namespace ZebraUtilities.DISerialization
{
    public interface IFileSaveable
    {
        string FileName { get; set; }
    }
}
