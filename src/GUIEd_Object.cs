using UnityEngine;

/// <summary>The MonoBehaviour side of a GUIObject, on its GameObject.</summary>
public class GUIEd_Object : MonoBehaviour
{
	public delegate void ButtonEvent();

	public GUIObject _object;

	public ButtonEvent OnPress;
	public ButtonEvent OnRelease;
	public ButtonEvent OnMouseOver;
	public ButtonEvent OnMouseOut;

	public bool isVisible;
	public float imagerot;
	public Color topLeft;
	public Color topRight;
	public Color bottomLeft;
	public Color bottomRight;

	public string path
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public bool visible
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public bool animating
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public void OnPlayAnimation(float speed = 1f)
	{
		throw new System.NotImplementedException("GUI");
	}

	public void OnStopAnimation()
	{
		throw new System.NotImplementedException("GUI");
	}

	public void PollBounds()
	{
		throw new System.NotImplementedException("GUI");
	}

	public void PollImageProperties()
	{
		throw new System.NotImplementedException("GUI");
	}
}
