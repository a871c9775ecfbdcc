/// <summary>A GUI object's anchor.</summary>
public class GUIAnchor
{
	public enum LockAspect
	{
		None,
		Width,
		Height
	}
}
