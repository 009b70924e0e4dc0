/*
 * Defines a named, described tag that also exposes a settable hyperlink string.
 */
namespace Processes
{
    public interface ITag : INameDescription
    {
        string HyperLink { get; set; }
    }
}
