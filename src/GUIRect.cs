/// <summary>The bounds of a GUI object.</summary>
public class GUIRect
{
	public float width
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}
}
