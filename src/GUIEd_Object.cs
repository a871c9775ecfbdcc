using UnityEngine;
using DeepThought;

/// <summary>The MonoBehaviour side of a GUIObject, on its GameObject: pointer delegates, corner colours, image rotation and animation.</summary>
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
	public Color topLeft = Color.white;
	public Color topRight = Color.white;
	public Color bottomLeft = Color.white;
	public Color bottomRight = Color.white;

	private float _animationEnd;

	/// <summary>"&lt;dock&gt;/&lt;path within the dock&gt;".</summary>
	public string path
	{
		get
		{
			string below = "";
			Neuron node = _object;
			for (; !(node is GUIScreenDock); node = node.getParent())
			{
				below = "/" + node.getName() + below;
			}
			return node.getName() + below;
		}
	}

	/// <summary>Whether the object's own image is drawn (its children keep their own flag).</summary>
	public bool visible
	{
		get { return isVisible; }
		set
		{
			isVisible = value;
			if (_object.imageData != null)
			{
				_object.imageData._imageGameObject.renderer.enabled = value;
			}
		}
	}

	public bool animating
	{
		get { return Time.time < _animationEnd; }
	}

	/// <summary>Runs the animation of the `anim` child, which lasts that many seconds at speed 1.</summary>
	public void OnPlayAnimation(float speed = 1f)
	{
		Neuron anim = _object.tryGetChild("anim");
		_animationEnd = Time.time + (anim == null ? 0 : anim.Number) / speed;
	}

	public void OnStopAnimation()
	{
		_animationEnd = 0;
	}

	/// <summary>Places the GameObject at the bounds' offsets from its parent's and sizes the image to them.</summary>
	public void PollBounds()
	{
		GUIRect bounds = _object.bounds;
		transform.localPosition = new Vector3(bounds.xoffset, -bounds.yoffset, 0);
		if (_object.imageData != null)
		{
			_object.imageData._imageGameObject.transform.localScale = new Vector3(bounds.width, bounds.height, 1);
		}
	}

	public void PollImageProperties()
	{
		_object.imageData._imageGameObject.transform.localEulerAngles = new Vector3(0, 0, imagerot);
	}
}
