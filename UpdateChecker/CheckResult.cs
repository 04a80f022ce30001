namespace UpdateChecker
{
	/// <summary>
	/// The outcome of an update check
	/// </summary>
	public class CheckResult
	{
		public bool update_available = false;
		public bool error = false;
		public string error_message = "";
		// the latest version and where to download it
		public string version = "";
		public string url = "";
	}
}
