/*
 * Attaches a name, a description and an optional Base64 image to a class, at most once per class
 * and not inherited.
 */
using System;

namespace Processes.Annotation
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class ImageDescriberAttribute : Attribute
    {
        public string Description { get; set; }
        /// <summary>
        /// True only when the image text has a non-whitespace character.
        /// </summary>
        public bool HasImage => !string.IsNullOrWhiteSpace(ImageBase64);
        public string ImageBase64 { get; set; }
        public string Name { get; set; }
        public ImageDescriberAttribute(string name, string description, string imageBase64 = null)
        {
            Name = name;
            Description = description;
            ImageBase64 = imageBase64;
        }
    }
}
