/*
 * Two-level dictionary in which an outer key selects an inner dictionary keyed by a second key.
 * The indexer creates an empty inner dictionary on first access.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			if(!ContainsKey(key))
				Add(key, new Dictionary<T2, T3>());

			Dictionary<T2, T3> inner;
			TryGetValue(key, out inner);
			return inner;
		}
	}

	/// <summary>
	/// Checks both levels without adding anything, unlike the indexer; a missing outer key gives
	/// false.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> inner;
		TryGetValue(key1, out inner);

		if (inner == null)
			return false;

		return inner.ContainsKey(key2);
	}


}
