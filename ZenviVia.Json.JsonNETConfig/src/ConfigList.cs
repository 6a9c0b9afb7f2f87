using System.Collections.Generic;

namespace ZenviVia.Json.JsonNETConfig
{
	/// <summary>
	/// A settings list; ConfigMerger merges two of them only when each holds items of one type.
	/// </summary>
	public class ConfigList : List<object>
	{
		/// <summary>
		/// True when every item is of the first item's type; an empty list is uniform.
		/// </summary>
		public bool CheckUniformity()
		{
			foreach (object item in this)
			{
				if (item == null || item.GetType() != this[0].GetType())
					return false;
			}
			return true;
		}
	}
}
