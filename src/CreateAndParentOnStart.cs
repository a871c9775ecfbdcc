/*
 * On Start, spawns a copy of each non-null prefab at this object's position shifted by its
 * matching offset. If launch info was stored first, each spawned Projectile takes its parent,
 * source and direction.
 */
using UnityEngine;

public class CreateAndParentOnStart : MonoBehaviour {
	public GameObject[] prefabs;
	public Vector2[] offsets;

	private Character.ProjectileLaunchInfo _launchInfo;

	private void SetLaunchInfo(Character.ProjectileLaunchInfo launchInfo){
		_launchInfo = launchInfo;
	}

	// Use this for initialization
	private void Start () {
		for(int i = 0; i < prefabs.Length; i++){
			GameObject prefab = prefabs[i];
			if(prefab != null){
				// offsets[i] pairs with prefabs[i], so offsets needs at least prefabs.Length
				// entries; offset (1, 2) spawns one unit right and two up.
				GameObject go = Instantiate(prefab,transform.position + Vector3.up*offsets[i].y + Vector3.right*offsets[i].x,Quaternion.identity) as GameObject;

				// Null unless SetLaunchInfo ran before Start.
				if(_launchInfo != null){
					Projectile p = go.GetComponent<Projectile>();
					if(p != null){
						p.transform.parent = _launchInfo.parent;
						p.source = _launchInfo.source;
						p.direction = _launchInfo.direction;
					}
				}
			}
		}
	}
}
