/*
 * Class attribute holding a name, a description, an optional base64 image and an optional remarks
 * array. HasImage checks whether the image text holds any non-whitespace character, and Remarks
 * stays null when it is not given.
 */
using System;

namespace EvteTro.Annotation
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class ImageDescriberAttribute : Attribute
    {
        public string? Description { get; set; }
        public bool HasImage => !string.IsNullOrWhiteSpace(ImageBase64);
        public string? ImageBase64 { get; set; }
        public string? Name { get; set; }
        public string[]? Remarks { get; set; }

        public ImageDescriberAttribute(string name, string description, string? image = null, string[] remarks = null)
        {
            Name = name;
            Description = description;
            ImageBase64 = image;
            Remarks = remarks;
        }
    }
}
