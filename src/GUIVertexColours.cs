using UnityEngine;

/// <summary>
/// GUIObject Vertex colours.
/// 
/// Wrapped around the GUIEd_Object's Vertex Colour fields.
/// 
/// </summary>
public class GUIVertexColours 
{
	private	GUIEd_Object	_mono;

	public GUIVertexColours(GUIEd_Object mono)
	{
		_mono = mono;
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
			return _mono.topLeft;
		}
		
		set
		{
			_mono.topLeft = value;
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
			return _mono.topRight;
		}
		
		set
		{
			_mono.topRight = value;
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
			return _mono.bottomLeft;
		}
		
		set
		{
			_mono.bottomLeft = value;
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
			return _mono.bottomRight;
		}
		
		set
		{
			_mono.bottomRight = value;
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
			Color col = _mono.topLeft;
			col.a = value;
			_mono.topLeft = col;
			
			col = _mono.topRight;
			col.a = value;
			_mono.topRight = col;
			
			col = _mono.bottomLeft;
			col.a = value;
			_mono.bottomLeft = col;
			
			col = _mono.bottomRight;
			col.a = value;
			_mono.bottomRight = col;
		}
	}
}
