/// <summary>A GUI layout object.</summary>
public interface IGUIObject
{
}
