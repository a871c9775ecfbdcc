using UnityEngine;
using DeepThought;

/// <summary>A `uiobj` node: a GUI element with its own GameObject and GUIEd_Object, placed by its `bounds`.</summary>
public class GUIObject : Neuron
{
	private GameObject _gameObject;
	private GUIEd_Object _mono;
	private GUIRect _bounds;
	private GUIImageData _imageData;
	private bool _interactive;

	public GUIObject(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		_gameObject = GUILayoutFacade.NewObject(getName(), null);
		_mono = _gameObject.AddComponent<GUIEd_Object>();
		_mono._object = this;
		_bounds = new GUIRect(tryGetChild("bounds") ?? addChild("rect", "bounds", ""));
		_interactive = Flag("interactive");
		if (tryGetChild("image") != null)
		{
			_imageData = new GUIImageData();
			_imageData._imageGameObjectAnchor = GUILayoutFacade.NewObject("image anchor", _gameObject.transform);
			_imageData._imageGameObject = GUILayoutFacade.NewObject("image", _imageData._imageGameObjectAnchor.transform);
			_imageData._imageGameObject.AddComponent<Renderer>();
		}
		_mono.visible = Flag("visible");
		alpha = tryGetChild("alpha") == null ? 1 : getChild("alpha").Number;
		_gameObject.SetActive(Flag("active"));

		// The base constructor built the children before this object had a GameObject.
		foreach (Neuron child in Children)
		{
			if (child is GUIObject)
			{
				((GUIObject)child).Attach(_gameObject.transform);
			}
		}
		// A dock's objects built with it are attached by GUILayoutFacade, once the dock has its GameObject.
		GameObject above = parent is GUIObject ? ((GUIObject)parent)._gameObject : parent is GUIScreenDock ? ((GUIScreenDock)parent).gameObject : null;
		if (above != null)
		{
			Attach(above.transform);
		}
	}

	/// <summary>
	/// The object at a path relative to the dock given; without one, "dock/path" or the path in each dock.
	/// </summary>
	public static GUIObject Find(string path, string dockName = null)
	{
		GUILayoutFacade layout = Facades<GUILayoutFacade>.Instance;
		if (dockName != null)
		{
			GUIScreenDock dock = layout.GetDock(dockName);
			return dock != null ? dock.getNeuron(path) as GUIObject : null;
		}
		GUIObject found = layout.getNeuron(path) as GUIObject;
		foreach (Neuron dock in layout.Children)
		{
			found = found ?? dock.getNeuron(path) as GUIObject;
		}
		return found;
	}

	public GameObject gameObject
	{
		get { return _gameObject; }
	}

	public GUIEd_Object monoObject
	{
		get { return _mono; }
	}

	public GUIRect bounds
	{
		get { return _bounds; }
	}

	public GUIImageData imageData
	{
		get { return _imageData; }
	}

	public bool active
	{
		get { return _gameObject.activeSelf; }
		set { _gameObject.SetActive(value); }
	}

	public bool visible
	{
		get { return _mono.visible; }
		set { _mono.visible = value; }
	}

	public bool interactive
	{
		get { return _interactive; }
		set { _interactive = value; }
	}

	public float alpha
	{
		get { return new GUIVertexColours(_mono).alpha; }
		set { new GUIVertexColours(_mono).alpha = value; }
	}

	/// <summary>The alpha of the image's own material.</summary>
	public float alphaInShader
	{
		set
		{
			if (_imageData != null)
			{
				_imageData._imageGameObject.renderer.material.color = new Color(1, 1, 1, value);
			}
		}
	}

	/// <summary>The text id, kept in the child `textid`.</summary>
	public string guiText
	{
		get { return tryGetChild("textid") == null ? "" : getChild("textid").Text; }
		set { (tryGetChild("textid") ?? addChild("textid", "textid", "")).Text = value; }
	}

	/// <summary>The localised string "&lt;dock localisationRoot&gt;.&lt;textid&gt;" if there is one, else the text id.</summary>
	public string shownText
	{
		get
		{
			string shown = Facades<LocalisationFacade>.Instance.GetStringOrEmpty(dock.localisationRoot + "." + guiText);
			return shown.Length > 0 ? shown : guiText;
		}
	}

	/// <summary>Visible, active with its ancestors and dock, and the GUI visible.</summary>
	public bool isShown
	{
		get { return _mono.isVisible && _gameObject.activeInHierarchy && dock.active && Facades<GUILayoutFacade>.Instance.visible; }
	}

	/// <summary>Where the object is hit, in screen pixels from the bottom left: its bounds' size about its GameObject.</summary>
	public Rect screenRect
	{
		get
		{
			GUILayoutFacade layout = Facades<GUILayoutFacade>.Instance;
			Vector3 centre = _gameObject.transform.position;
			return new Rect(layout.ScreenWidth / 2 + centre.x - _bounds.width / 2, layout.ScreenHeight / 2 + centre.y - _bounds.height / 2, _bounds.width, _bounds.height);
		}
	}

	/// <summary>The `zdepth` that ranks overlapping objects (higher is on top); without one, the parent's.</summary>
	internal float depth
	{
		get
		{
			GUIObject above = getParent() as GUIObject;
			return tryGetChild("zdepth") != null ? getChild("zdepth").Number : above != null ? above.depth : 0;
		}
	}

	internal GUIScreenDock dock
	{
		get
		{
			Neuron node = getParent();
			while (!(node is GUIScreenDock))
			{
				node = node.getParent();
			}
			return (GUIScreenDock)node;
		}
	}

	/// <summary>Applies the data again to the GameObjects: bounds, image and visibility.</summary>
	public void Refresh(bool recursive)
	{
		_mono.PollBounds();
		ApplyImage();
		if (recursive)
		{
			foreach (Neuron child in Children)
			{
				if (child is GUIObject)
				{
					((GUIObject)child).Refresh(true);
				}
			}
		}
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		// GUIRenderFacade is built after the layout, so the material is taken here.
		if (messageItem.getName() == INITIALISE_STRING)
		{
			ApplyImage();
		}
		base.onMessage(messageItem, resultItem);
	}

	public override bool onChange(string changePath)
	{
		string child = changePath.Length > getPath().Length ? changePath.Substring(getPath().Length + 1) : "";
		if (child.StartsWith("bounds/"))
		{
			_mono.PollBounds();
		}
		else if (child == "image")
		{
			ApplyImage();
		}
		else
		{
			return false;
		}
		return true;
	}

	internal void Attach(Transform above)
	{
		_gameObject.transform.parent = above;
		_mono.PollBounds();
	}

	private void ApplyImage()
	{
		if (_imageData != null)
		{
			string path = getChild("image").Text;
			Texture texture = Resources.Load(path, typeof(Texture2D)) as Texture;
			_imageData._imageGameObject.renderer.sharedMaterial = Facades<GUIRenderFacade>.Instance.GetSharedGuiMaterial(path, texture);
			_imageData._imageGameObject.renderer.enabled = _mono.isVisible;
		}
	}

	// A flag the data leaves out is true.
	private bool Flag(string name)
	{
		return tryGetChild(name) == null || getChild(name).Boolean;
	}
}
