namespace Helpers
{
	/// <summary>Origin of a screen rect: top-left or bottom-left.</summary>
	public enum ScreenSpace
	{
		TLOrigin,
		BLOrigin
	}
}
