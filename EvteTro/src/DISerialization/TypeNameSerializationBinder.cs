/*
 * Restricts Json.NET type names to a fixed set of types, keyed by short type name with no
 * assembly. The constructor builds the lookup once. BindToName writes the short name only for
 * registered types. BindToType maps it back, or logs the miss and returns null.
 */
using System;
using System.Collections.Generic;
using EvteTro.Logging;
using Newtonsoft.Json.Serialization;
using Serilog;

namespace EvteTro.DISerialization
{
    public class TypeNameSerializationBinder : ISerializationBinder
    {
        private readonly Dictionary<string, Type> _permittedTypes;


        public TypeNameSerializationBinder(IEnumerable<Type> permittedTypes)
        {
            _permittedTypes = new Dictionary<string, Type>();
            foreach (var type in permittedTypes)
            {
                var typeName = type.Name;
                // When two different types share a short name, the first one listed wins and the
                // clash is logged. Listing the same type again is skipped silently.
                if (_permittedTypes.TryGetValue(typeName, out var t))
                {
                    if (t != type)
                    {
                        Log.Logger.RError(nameof(ZebraSerialization),
                            "Type name collision {typeCollisionName} {type1} {type2}",
                            "Please Report to developers.", typeName, type, t);
                    }
                    continue;
                }
                _permittedTypes.Add(typeName, type);
            }
        }

        public void BindToName(Type type, out string assemblyName, out string typeName)
        {
            // With no assembly, the written "$type" is just the short name, e.g.
            // "ZebraFileTypeRegistry", so a type matches by name alone.
            assemblyName = null;
            typeName = _permittedTypes.ContainsKey(type.Name) ? type.Name : null;
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            if (_permittedTypes.TryGetValue(typeName, out var type))
            {
                return type;
            }

            Log.Logger.RError(nameof(TypeNameSerializationBinder),
                "Unable to find Zebra extension called {typeName}",
                "Please Report to developers.", typeName);
            return null;
        }
    }
}
