namespace Syritia.Documents
{
	/// <summary>
	/// Opens and saves documents of some document types.
	/// </summary>
	public interface IDocumentProvider
	{
	}
}
