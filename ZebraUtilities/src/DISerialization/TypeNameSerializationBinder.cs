/*
 * Limits Json.NET type names to a fixed set of permitted types, keyed by short class name with no
 * assembly name. The constructor builds the lookup once. BindToName writes the short name only for
 * permitted types, and BindToType maps a name back, logging and returning null when the name is
 * unknown.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Serialization;
using Serilog;
using ZebraUtilities.Logging;

namespace ZebraUtilities.DISerialization
{

    public class TypeNameSerializationBinder : ISerializationBinder
    {
        private readonly Dictionary<string, Type> _permittedTypes = new Dictionary<string, Type>();
      
        public TypeNameSerializationBinder(IEnumerable<System.Type> permittedTypes)
        {
            foreach (var type in permittedTypes)
            {
                var name = type.Name;
                // When two different types share a short name, the first one is kept and the
                // collision is logged. Listing the same type twice is ignored.
                if (_permittedTypes.TryGetValue(name, out var other))
                {
                    if (other != type)
                    {
                        Log.Logger.RError(nameof(ZebraSerialization), "Type name collision {typeCollisionName} {type1} {type2}", Remedies.DevReport, name, type, other);
                    }
                }
                else
                {
                    _permittedTypes.Add(name, type);
                }
            }
        }

        public void BindToName(System.Type type, out string assemblyName, out string typeName)
        {
            // The assembly name is never written, so a name in the file must resolve through this
            // lookup alone.
            assemblyName = null;
            typeName = _permittedTypes.ContainsKey(type.Name) ? type.Name : null;
        }

        public System.Type BindToType(string assemblyName, string typeName)
        {
            if (_permittedTypes.TryGetValue(typeName, out var type))
            {
                return type;
            }
            Log.Logger.RError(nameof(TypeNameSerializationBinder), "Unable to find Rhino extension called {typeName}", Remedies.DevReport, typeName);
            return null;
        }
    }
}
