// A plain stand-in for the third-party engine add-ons the game uses (image effects, weapon trail, NGUI's BetterList), not the add-ons themselves.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Image effect; nothing is drawn.</summary>
public class BloomAndLensFlares : MonoBehaviour
{
}

/// <summary>Image effect; nothing is drawn.</summary>
public class AntialiasingAsPostEffect : MonoBehaviour
{
}

/// <summary>Image effect; nothing is drawn.</summary>
public class DepthOfFieldScatter : MonoBehaviour
{
}

/// <summary>Weapon trail; keeps its colours and whether it emits.</summary>
public class MeleeWeaponTrail : MonoBehaviour
{
	public Color[] _colors = new Color[] { Color.white, new Color(1, 1, 1, 0) };
	public bool Emit = true;
}

public class BetterList<T> : IEnumerable<T>
{
	readonly List<T> items;

	public BetterList(int capacity) { items = new List<T>(capacity < 0 ? 0 : capacity); }
	public int Count { get { return items.Count; } }

	public T this[int i]
	{
		get { return items[i]; }
		set { items[i] = value; }
	}

	public void Add(T item) { items.Add(item); }
	public bool Remove(T item) { return items.Remove(item); }
	public void RemoveAt(int index) { items.RemoveAt(index); }
	public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

	IEnumerator IEnumerable.GetEnumerator()
	{
		return items.GetEnumerator();
	}
}
