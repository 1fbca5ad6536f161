namespace Syritia.Documents
{
	/// <summary>
	/// One configured document provider: its type and the document types (space-separated) it opens. An item of the
	/// list the "Syritia.Documents.DocumentProviders" section holds (read as an array, as 076's <c>CanOpenEditor</c> reads it).
	/// </summary>
	public class DocumentProviderConfiguration : Syritia.Components.SyritiaComponentConfigurationListItem
	{
		public string Provider { get; set; }
		public string DocumentTypes { get; set; }
	}
}
