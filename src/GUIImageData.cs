using UnityEngine;

/// <summary>The GameObjects that show a GUI object's image.</summary>
public class GUIImageData
{
	public GameObject _imageGameObject;
	public GameObject _imageGameObjectAnchor;
}
