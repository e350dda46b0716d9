namespace ChartboostSDK {
	/// <summary>
	/// Specifies Personally Identifiable Data (PID) consent behavior based on is_behavioral setting
	/// </summary>
	public enum CBPIDataUseConsent {
		/// <summary>
		/// Using -1 for Unknown keeps 0 and 1 for the explicit no and yes settings.
		/// </summary>
		Unknown = -1,
		NoBehavioral = 0,
		YesBehavioral = 1
	}
}
