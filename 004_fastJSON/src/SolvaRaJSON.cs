/*
 * Routes every game JSON read and write through Json.NET with one shared settings object, so both
 * directions see the same members; its contract resolver trims them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// The game's JSON: public fields and settable properties, enums as numbers, no type names.
/// </summary>
public static class SolvaRaJSON
{
	class Resolver : DefaultContractResolver
	{
		protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
		{
			// A member stays if Json.NET can write it or a public instance field carries its name,
			// so get-only properties are dropped.
			return base.CreateProperties(type, memberSerialization)
				.Where(p => p.Writable || type.GetField(p.UnderlyingName, BindingFlags.Public | BindingFlags.Instance) != null).ToList();
		}
	}

	static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Resolver() };

	public static T ToObject<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json, settings);
	}

	public static string ToJSON(object obj)
	{
		return JsonConvert.SerializeObject(obj, settings);
	}
}
