using UnityEngine;
using DeepThought;

/// <summary>
/// DeepThoughtNeuron container for a vector2.
/// 
/// Used for making vector properties configurable from code and the editor.
/// </summary>
public class GUIVector2 : Neuron
{
	private Vector2	_vector;
	private bool	_refreshEnabled = true;

	public GUIVector2(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		// The stored vector is read from the x and y child values at creation, so those children
		// must already exist.
		RefreshVectorValue();
	}
	
	public Vector2 vector
	{
		get { return _vector; }
		set { SetVectorValue(value); }
	}

	public float x 
	{
		get { return _vector.x; }
		set { setValue("x", value); }
	}

	public float y 
	{
		get { return _vector.y; }
		set { setValue("y", value); }
	}
	
	private void SetVectorValue(Vector2 value)
	{
		// Disable refreshing while we internally set the values, so
		// we don't wasted time re-retrieving the values.
		_refreshEnabled = false;

		x = value.x;
		y = value.y;

		_refreshEnabled = true;
		
		// The cache is set after both writes, so it ends up equal to the passed value whatever
		// onChange did.
		_vector = value;
	}
	
	private void RefreshVectorValue()
	{
		_vector = new Vector2 ((float)getNumber("x"), (float)getNumber("y"));
	}

	#region Neuron Overrides

	public override bool onChange ( string changePath )  
	{  
		if(_refreshEnabled)
		{
			RefreshVectorValue();
		}
		
		// Returning false here tells the base Neuron the change was not consumed.
		return false;
	}
	
	#endregion
}
