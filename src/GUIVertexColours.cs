using UnityEngine;

/// <summary>
/// GUIObject Vertex colours.
/// 
/// Wrapped around the GUIEd_Object's Vertex Colour fields.
/// 
/// </summary>
public class GUIVertexColours 
{
	private	GUIEd_Object	_o;

	public GUIVertexColours(GUIEd_Object o)
	{
		_o = o;
	}

	/// <summary>
	/// Gets or sets the top left colour of the surface of the object. 
	/// </summary>
	/// <value>
	/// The top left.
	/// </value>
	public Color topLeft
	{
		get
		{
			return _o.topLeft;
		}
		
		set
		{
			_o.topLeft = value;
		}
	}

	/// <summary>
	/// Gets or sets the top right colour of the surface of the object.
	/// </summary>
	/// <value>
	/// The top right.
	/// </value>
	public Color topRight
	{
		get
		{
			return _o.topRight;
		}
		
		set
		{
			_o.topRight = value;
		}
	}

	/// <summary>
	/// Gets or sets the bottom left colour of the surface of the object.
	/// </summary>
	/// <value>
	/// The bottom left.
	/// </value>
	public Color bottomLeft
	{
		get
		{
			return _o.bottomLeft;
		}
		
		set
		{
			_o.bottomLeft = value;
		}
	}

	/// <summary>
	/// Gets or sets the bottom right colour of the surface of the object.
	/// </summary>
	/// <value>
	/// The bottom right.
	/// </value>
	public Color bottomRight
	{
		get
		{
			return _o.bottomRight;
		}
		
		set
		{
			_o.bottomRight = value;
		}
	}

	public float alpha
	{
		get
		{
			// The combined alpha is the largest of the four corner alphas; the setter writes the
			// same alpha to all four.
			return Mathf.Max(new float[] { topLeft.a, topRight.a, bottomLeft.a, bottomRight.a });
		}

		set
		{
			// Color is a struct, so each corner is copied, changed and written back so the
			// object's property setter runs.
			Color col = _o.topLeft;
			col.a = value;
			_o.topLeft = col;
			
			col = _o.topRight;
			col.a = value;
			_o.topRight = col;
			
			col = _o.bottomLeft;
			col.a = value;
			_o.bottomLeft = col;
			
			col = _o.bottomRight;
			col.a = value;
			_o.bottomRight = col;
		}
	}
}
