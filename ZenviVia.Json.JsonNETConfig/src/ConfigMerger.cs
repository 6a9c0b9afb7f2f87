using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;

namespace ZenviVia.Json.JsonNETConfig
{
	public static partial class ConfigMerger
	{
		/// <summary>
		/// Merges two settings values where obj1 wins: objects merge name by name and deeper, lists
		/// go through MergeConfigLists, and any other value of obj1 wins whatever obj2 holds. An
		/// empty or missing side gives the other side's own instance, so with no user settings the
		/// merged object is the default object itself and later assignments to it show.
		/// </summary>
		public static dynamic Merge(dynamic obj1, dynamic obj2, bool combineLists, bool distinctLists)
		{
			if (obj1 is ConfigObject && obj2 is ConfigObject)
			{
				if (obj1.Count == 0)
				{
					return obj2;
				}
				if (obj2.Count == 0)
				{
					return obj1;
				}
				ConfigObject merged = new ConfigObject();
				foreach (string key in obj2.Keys)
				{
					merged[key] = obj2[key];
				}
				foreach (string key in obj1.Keys)
				{
					merged[key] = Merge(obj1[key], obj2[key], combineLists, distinctLists);
				}
				return merged;
			}
			if (obj1 is ConfigList || obj2 is ConfigList)
			{
				return MergeConfigLists(obj1, obj2, combineLists, distinctLists);
			}
			return obj1 ?? obj2;
		}

		/// <summary>
		/// Merges two lists of one uniform element type. obj1 is always copied first; obj2 is
		/// appended only when combineLists is set. Empty or null inputs return the other list as
		/// is.
		/// </summary>
		private static ConfigList MergeConfigLists(dynamic obj1, dynamic obj2, bool combineLists, bool distinctLists)
		{
			dynamic merged;
			if ((obj1 == null || obj1.Count == 0) && (obj2 == null || obj2.Count == 0))
			{
				return new ConfigList();
			}
			// The returned list is the caller's own instance, not a copy.
			if ((obj1 == null || obj1.Count == 0) && obj2 is ConfigList)
			{
				return obj2;
			}
			if ((obj2 == null || obj2.Count == 0) && obj1 is ConfigList)
			{
				return obj1;
			}
			if (obj1.GetType() != obj2.GetType())
			{
				throw new TypeMissmatchException();
			}
			if (obj1.CheckUniformity() == false || obj2.CheckUniformity() == false)
			{
				throw new TypeMissmatchException();
			}
			if (obj1[0].GetType() != obj2[0].GetType())
			{
				throw new TypeMissmatchException();
			}
			merged = new ConfigList();
			foreach (dynamic item in obj1)
			{
				merged.Add(item);
			}
			if (combineLists)
			{
				foreach (dynamic item in obj2)
				{
					merged.Add(item);
				}
			}
			if (distinctLists)
			{
				dynamic distinct = new ConfigList();
				// Only the first element is checked, relying on the uniformity checks above.
				// Dynamic entries are compared by compact JSON text, so equal content counts as a
				// duplicate.
				if (merged[0] is DynamicObject)
				{
					List<string> texts = new List<string>();
					foreach (dynamic item in merged)
					{
						string text = item.ToJsonString(Formatting.None);
						// The first occurrence wins and order is kept.
						if (!texts.Contains(text))
						{
							distinct.Add(item);
							texts.Add(text);
						}
					}
				}
				else
				{
					foreach (dynamic item in merged)
					{
						if (distinct.Contains(item) == false)
						{
							distinct.Add(item);
						}
					}
				}
				return distinct;
			}
			return merged;
		}
	}
}
