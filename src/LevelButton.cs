/*
 * Component that only holds a level number; it has no behaviour.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public int levelNumber;
}
