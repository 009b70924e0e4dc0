/*
 * Declares a process configuration with no properties, so it carries nothing but its attribute
 * metadata and the two interfaces it shares with the other configs. An instance therefore holds no
 * values.
 */
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace Processes.Configs
{
    [ImageDescriber("Knife Stripper Ring", "Fire the knife stripper ring .", "iVBORw0KGgoAAAANSUhEUgAAABkAAAAhCAYAAAAswACjAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAACxEAAAsRAX9kX5EAAAEhSURBVEhL7ZRBEcIwEEUroRKQgACY4cSZMyekIAEJSKgEJFQCEnAQ9jNZZtn+tEmaI4dH6c9O3rT50IUQJuyO54MQWvGXFPGXFGE3vvrFVqigF152oSEjBBthLzxj2JJR6PX94wai1k/T403ZQx6ES/zeBD1vKwE4/Ju5X0VKAk7Cw2VVWAmahTPRRZxLkyJ8JfiQwIuaFOFHkhCtLsJEAmTBi1YVQff9kQBZ9KLqIuieEwmQASvSIqCFReh+E4EiQ1aE6+fXWwMNFSca2EwONLQ40ZXNLEFDjxOd2MwcNGQYEYqwZTMpaJjCiEB2EWg4hxFlF4GGSxhRVhFomIMRLRaBhrlEEf5yZotAwxKi6I4rWwc0LCWKkudDwxrSTxK6N52zTg4G9bVsAAAAAElFTkSuQmCC")]
    public class KnifeStripperRing : IProcessConfig, IZebraExtendable
    {
        
    }
}
