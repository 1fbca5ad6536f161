using System;

namespace Syritia.Documents
{
	/// <summary>
	/// An open document: its address, type, data and the provider that reads and writes it. It is an
	/// <see cref="IDocument"/> too, whose provider is the same one where that is an <see cref="IDocumentProvider"/>.
	/// </summary>
	public interface IDocument2 : IDocument
	{
		event EventHandler<DocumentDataEventArgs> UpdateData;

		Uri Uri { get; }
		string DocumentType { get; }
		new object Data { get; set; }
		bool ReadOnly { get; }
		new IDocumentProvider2 Provider { get; }
		void Save();
	}
}
