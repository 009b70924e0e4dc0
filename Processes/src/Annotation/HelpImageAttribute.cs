/*
 * Attaches a help title and an optional Base64 image to a class, at most once per class and not
 * inherited.
 */
using System;
namespace Processes.Annotation
{
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class HelpImageAttribute : Attribute
    {
        /// <summary>
        /// False for null, empty or whitespace-only image text.
        /// </summary>
        public bool HasImage => !string.IsNullOrWhiteSpace(ImageBase64);
        public string ImageBase64 { get; set; }
        public string Title { get; set; }
        public HelpImageAttribute(string title, string imageBase64 = null)
        {
            Title = title;
            ImageBase64 = imageBase64;
        }
    }
}
