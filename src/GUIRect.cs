using DeepThought;

/// <summary>The bounds of a GUI object over its `bounds` node: offsets of its centre from its parent's (y down) and size, in pixels.</summary>
public class GUIRect
{
	private Neuron _node;

	public GUIRect(Neuron node)
	{
		_node = node;
	}

	public float xoffset
	{
		get { return Get("xoffset"); }
	}

	public float yoffset
	{
		get { return Get("yoffset"); }
	}

	public float width
	{
		get { return Get("width"); }
		set { _node.setValue("width", value); }
	}

	public float height
	{
		get { return Get("height"); }
	}

	// An offset the data leaves out is 0, a size the parent object's (0 at the top).
	private float Get(string name)
	{
		Neuron value = _node.tryGetChild(name);
		GUIObject above = _node.getParent().getParent() as GUIObject;
		if (value != null || above == null || name.EndsWith("offset"))
		{
			return value == null ? 0 : value.Number;
		}
		return name == "width" ? above.bounds.width : above.bounds.height;
	}
}
