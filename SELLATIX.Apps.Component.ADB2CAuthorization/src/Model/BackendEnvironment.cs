namespace SELLATIX.Apps.Component.ADB2CAuthorization.Model
{
	/// <summary>
	/// Supported SELLATIX backend environments
	/// </summary>
	public enum BackendEnvironment
	{
		/// <summary>
		/// The order of these values fixes their numeric values, so reordering changes any stored
		/// number.
		/// </summary>
		Production,
		Staging,
		Study,
		Testing,
		Development,
		Mock
	}
}
