/// <summary>How a GUI object is anchored in its parent.</summary>
public interface IGUIAnchor
{
}
