/*
 * Holds a bug report's project id, summary, description, operating system and category.
 */
namespace MasterApp
{
	public class BugModel
	{
		public int projectId { get; set; }
		public string summary { get; set; }
		public string description { get; set; }
		public string os { get; set; }
		public string category { get; set; }
	}
}
