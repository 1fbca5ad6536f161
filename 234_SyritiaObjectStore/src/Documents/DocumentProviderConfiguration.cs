namespace Syritia.Documents
{
	/// <summary>
	/// One configured document provider: its type and the document types (space-separated) it opens.
	/// </summary>
	public class DocumentProviderConfiguration
	{
		public string Provider { get; set; }
		public string DocumentTypes { get; set; }
	}
}
