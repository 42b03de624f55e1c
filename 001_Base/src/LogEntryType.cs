namespace Base
{
	/// <summary>
	/// Predefined log entry types
	/// </summary>
	public enum LogEntryType
	{
		/// <summary>
		/// Blank is the first member, so it is the default value (0).
		/// </summary>
		Blank,
		Error,
		Information,
		Status,
		Warning,
		Unformatted
	}
}
