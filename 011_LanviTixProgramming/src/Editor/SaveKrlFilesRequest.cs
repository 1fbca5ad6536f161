/*
 * Event aggregator message asking the main program editor handler to save the KRL editors.
 */
namespace LanviTix.Programming.Editor
{
	public class SaveKrlFilesRequest
	{
		public SaveKrlFilesRequest(string reason) => Reason = reason;

		public string Reason { get; }
	}
}
