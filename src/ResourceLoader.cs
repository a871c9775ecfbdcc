/*
 * Loads prefabs from Resources by path and caches each one that loads, so later requests skip
 * Resources.Load. Instantiate clones the cached prefab, and Recycle simply destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceLoader
{
	private static Dictionary<string, GameObject> prefabRefs = new Dictionary<string, GameObject>();
	
	public static GameObject GetPrefabRef(string path)
	{
		GameObject prefab;
		prefabRefs.TryGetValue(path, out prefab);
		
		// A path that fails to load is not cached, so every request retries it and gets null back.
		if(!prefab)
		{
			prefab = (GameObject)Resources.Load(path, typeof( GameObject ));
			
			if(prefab)
			{
				prefabRefs[path] = prefab;
			}
		}
		
		return prefab;
	}
	
	public static GameObject Instantiate(string path)
	{
		return (GameObject)GameObject.Instantiate(GetPrefabRef(path));
	}
	
	public static GameObject Instantiate(string path, Vector3 position, Quaternion rotation)
	{
		return (GameObject)GameObject.Instantiate(GetPrefabRef(path), position, rotation);
	}
	
	public static void Recycle(GameObject item)
	{
		GameObject.Destroy(item);
	}
}
