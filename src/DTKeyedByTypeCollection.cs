/*
 * A collection keyed by each item's runtime type, with lookups, index queries and removals that
 * match items by a type parameter. Matching uses "is T", so a query for a base type or interface
 * also returns items of derived types. Because each key is the exact runtime type, adding a second
 * item of the same concrete type throws from KeyedCollection.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;

public class DTKeyedByTypeCollection<TItem> : KeyedCollection<Type,TItem>
{
	public DTKeyedByTypeCollection()
	{	
	}
	
	/// <summary>
	/// Adds the items in order, so a repeated concrete type throws on its second occurrence.
	/// </summary>
	public DTKeyedByTypeCollection(IEnumerable<TItem> items)
	{
		foreach(TItem item in items)
		{
			Add(item);	
		}
	}
	
	/// <summary>
	/// Returns the position of the first item assignable to T, or -1 when none is.
	/// </summary>
	public int GetIndexForKey<T>()
	{
		int idx = 0;
		foreach(TItem t in this)
		{
			if (t is T)
			{
				return idx;
			}
			++idx;
		}
		return -1;
	}
	
	protected override Type GetKeyForItem(TItem item)
	{
		return item.GetType();
	}
	
	/// <summary>
	/// Returns the first match in collection order, or default(T) (null for reference types) when
	/// nothing matches.
	/// </summary>
	public T Find<T>()
	{
		foreach(TItem item in this)
		{
			if (item is T)
			{
				// The cast through object is needed because the compiler cannot convert between
				// two unrelated type parameters directly.
				return (T)(object)item;
			}
		}
		return default(T);
	}
	
	public Collection<T> FindAll<T>()
	{
		Collection<T> result = new Collection<T>();
		foreach(TItem item in this)
		{
			if (item is T)
			{
				result.Add((T)(object)item);
			}
		}
		return result;
	}
		
	protected override void InsertItem (int index, TItem item)
	{
		base.InsertItem(index, item);
	}
	
	protected override void SetItem(int index, TItem item)
	{
		base.SetItem(index, item);
	}
	
	/// <summary>
	/// Removes and returns only the first match; it returns at once after removing, so the
	/// enumeration is not continued over the changed collection.
	/// </summary>
	public T Remove<T>()
	{
		foreach(TItem item in this)
		{
			if (item is T)
			{
				Remove(item);
				return (T)(object)item;
			}
		}
		return default(T);
	}
	
	public Collection<T> RemoveAll<T>()
	{
		// Matches are gathered first and then removed, so the collection is not modified while it
		// is being enumerated.
		Collection<T> result = FindAll<T>();
		foreach(T item in result)
		{
			Remove((TItem)(object)item);
		}
		return result;
	}
}
