/*
 * Changes Json.NET contract creation in two ways. Collection and dictionary items get
 * TypeNameHandling.Auto unless they already have a setting, so a type name is written only when an
 * item's runtime type differs from the declared item type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZebraUtilities.DISerialization
{
    public class ZebraSerializationContract : DefaultContractResolver
    {
        protected override JsonContract CreateContract(System.Type objectType)
        {
            var contract = base.CreateContract(objectType);

            if (contract is JsonContainerContract containerContract)
            {
                if (containerContract.ItemTypeNameHandling == null)
                {
                    containerContract.ItemTypeNameHandling = TypeNameHandling.Auto;
                }
            }
            return contract;
        }

        protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
        {
            // Properties that are neither writable nor marked with an attribute are dropped, so
            // plain computed getters are not written.
            return base.CreateProperties(type, memberSerialization).Where(p => p.Writable || p.HasMemberAttribute).ToList();
        }
    }
}
