namespace SELLATIX.Apps.Component.ADB2CAuthorization.Model
{
	/// <summary>
	/// The brand identifier.
	/// </summary>
	public enum BrandIdentifier
	{
		/// <summary>
		/// Other covers any brand that is not named here.
		/// </summary>
		Vibe,
		NorriVio,
		Other
	}
}
