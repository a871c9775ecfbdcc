namespace Helpers
{
	/// <summary>Where an anchored GUI object sits along one axis.</summary>
	public enum AnchorMode
	{
		Min,
		Center,
		Max
	}
}
