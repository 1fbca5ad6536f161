/*
 * Event data carrying a document's data, typed only as object.
 */
using System;

namespace Syritia.Documents
{
	public class DocumentDataEventArgs : EventArgs
	{
		public DocumentDataEventArgs(object data)
		{
			this.Data = data;
		}

		public object Data { get; }
	}
}
