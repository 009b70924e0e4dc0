/*
 * Class attribute pairing a help title with an optional base64 image; HasImage is false for null,
 * empty or whitespace-only image text.
 */
using System;

namespace EvteTro.Annotation
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class HelpImageAttribute : Attribute
    {
        public bool HasImage => !string.IsNullOrWhiteSpace(ImageBase64);

        public HelpImageAttribute(string? title, string? imageBase64 = null)
        {
            Title = title;
            ImageBase64 = imageBase64;
        }

        public string? Title { get; set; }
        public string? ImageBase64 { get; set; }
    }
}
