using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;

namespace ZenviVia.Json.JsonNETConfig
{
	public static partial class ConfigMerger
	{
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
				return (ConfigList)obj2;
			}
			if ((obj2 == null || obj2.Count == 0) && obj1 is ConfigList)
			{
				return (ConfigList)obj1;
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
				foreach (dynamic item2 in obj2)
				{
					merged.Add(item2);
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
					List<string> list = new List<string>();
					foreach (dynamic item3 in merged)
					{
						string text = item3.ToJsonString(Formatting.None);
						// The first occurrence wins and order is kept.
						if (!list.Contains(text))
						{
							distinct.Add(item3);
							list.Add(text);
						}
					}
				}
				else
				{
					foreach (dynamic item4 in merged)
					{
						if (distinct.Contains(item4) == false)
						{
							distinct.Add(item4);
						}
					}
				}
				return (ConfigList)distinct;
			}
			return (ConfigList)merged;
		}
	}
}
