/*
 * Read-only description of a saveable file type: its runtime type, display name, default folder, a
 * factory for a default instance, and the file extension, which defaults to ".json".
 */
using System;

namespace ZebraUtilities.DISerialization
{
    public class ZebraFileType
    {
        public Func<object> DefaultCreator { get; }

        public string DefaultFolder { get; }

        public string ExtensionWithDot { get; }

        public string Name { get;  }

        public Type Type { get;   }

        public ZebraFileType(Type type, string name, string defaultFolder, Func<object> defaultCreator, string extensionWithDot = ".json")
        {
            DefaultCreator = defaultCreator;
            Type = type;
            Name = name;
            ExtensionWithDot = extensionWithDot;
            DefaultFolder = defaultFolder;
        }
    }
}
