using System;

namespace Syritia.Documents
{
	/// <summary>
	/// An open document: its address, type, data and the provider that reads and writes it.
	/// </summary>
	public interface IDocument2
	{
		event EventHandler<DocumentDataEventArgs> UpdateData;

		Uri Uri { get; }
		string DocumentType { get; }
		object Data { get; set; }
		bool ReadOnly { get; }
		IDocumentProvider2 Provider { get; }
		void Save();
	}
}
