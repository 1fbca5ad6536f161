/*
 * Opens, saves and updates document data by URI or by stream for a named document type. Opening by
 * URI also reports, through an out flag, whether write access was allowed.
 */
using System;
using System.IO;

namespace Syritia.Documents
{
	public interface IDocumentProvider2
	{
		object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed);
		object OpenDocument(Stream stream, string documentType);
		void SaveDocument(Uri uri, string documentType, object data);
		void SaveDocument(Stream stream, string documentType, object data);
		void UpdateDocument(Uri uri, string documentType, object data);
		void UpdateDocument(Stream stream, string documentType, object data);
		bool RequestWriteAccess(IDocument2 document);
	}
}
