/*
 * Declares the bevel angle process configuration as one editable float, with attributes giving its
 * display name, its description and a DataAnnotations range of 0 to 90 degrees.
 */
using EvteTro.Annotation;
using EvteTro.DISerialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Processes.Configs
{
    [ImageDescriber("Bevel Angle", "Control the tool bevel angle.", "iVBORw0KGgoAAAANSUhEUgAAABkAAAAhCAYAAAAswACjAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAACxEAAAsRAX9kX5EAAAEhSURBVEhL7ZRBEcIwEEUroRKQgACY4cSZMyekIAEJSKgEJFQCEnAQ9jNZZtn+tEmaI4dH6c9O3rT50IUQJuyO54MQWvGXFPGXFGE3vvrFVqigF152oSEjBBthLzxj2JJR6PX94wai1k/T403ZQx6ES/zeBD1vKwE4/Ju5X0VKAk7Cw2VVWAmahTPRRZxLkyJ8JfiQwIuaFOFHkhCtLsJEAmTBi1YVQff9kQBZ9KLqIuieEwmQASvSIqCFReh+E4EiQ1aE6+fXWwMNFSca2EwONLQ40ZXNLEFDjxOd2MwcNGQYEYqwZTMpaJjCiEB2EWg4hxFlF4GGSxhRVhFomIMRLRaBhrlEEf5yZotAwxKi6I4rWwc0LCWKkudDwxrSTxK6N52zTg4G9bVsAAAAAElFTkSuQmCC")]
    public class Beveling : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// The default of 45 sits midway in the 0 to 90 range. The Range attribute is metadata
        /// only, so the setter itself accepts any float.
        /// </summary>
        [Display(Name = "Bevel Angle (°)")]
        [Description("Angle of the bevel in degrees measured from the machine bed.")]
        [Range(0f, 90f, ErrorMessage = "Angle must be between 0 and 90 degrees")]
        public float BevelAngle { get; set; } = 45f;
    }
}
