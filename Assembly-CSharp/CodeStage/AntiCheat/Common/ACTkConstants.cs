/*
 * Holds shared constant strings for the library, including a prefix for log messages.
 */
namespace CodeStage.AntiCheat.Common
{
	public class ACTkConstants
	{
		public const string Version = "1.6.4";
		public const string LogPrefix = "[ACTk] ";

		public const string DocsRootUrl = "http://docs.example/uas_files/actk/api/";
	}
}
