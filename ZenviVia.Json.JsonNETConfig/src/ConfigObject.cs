using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;

namespace ZenviVia.Json.JsonNETConfig
{
	/// <summary>
	/// A settings object of named values. Reading a name it lacks gives null, so a missing setting
	/// reads as "not set"; assigning a name adds or replaces it.
	/// </summary>
	public class ConfigObject : DynamicObject
	{
		private readonly Dictionary<string, object> members = new Dictionary<string, object>();

		public ConfigObject()
		{
		}

		public ConfigObject(string name, object value)
		{
			members[name] = value;
		}

		public int Count
		{
			get { return members.Count; }
		}

		public IEnumerable<string> Keys
		{
			get { return members.Keys; }
		}

		public object this[string key]
		{
			get
			{
				object value;
				members.TryGetValue(key, out value);
				return value;
			}
			set { members[key] = value; }
		}

		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			result = this[binder.Name];
			return true;
		}

		public override bool TrySetMember(SetMemberBinder binder, object value)
		{
			this[binder.Name] = value;
			return true;
		}

		/// <summary>
		/// Json.NET writes a dynamic object through these names.
		/// </summary>
		public override IEnumerable<string> GetDynamicMemberNames()
		{
			return members.Keys;
		}

		public string ToJsonString(Formatting formatting)
		{
			return JsonConvert.SerializeObject(this, formatting);
		}

		public string ToJsonString()
		{
			return ToJsonString(Formatting.Indented);
		}
	}
}
