/*
 * A document pairs its data object with the provider that handles it.
 */
namespace Syritia.Documents
{
	public interface IDocument
	{
		IDocumentProvider Provider { get; }
		object Data { get; set; }
	}
}
