/*
 * Builds one text searcher per document for the search framework; construction throws for
 * documents whose data is neither a string nor a text editor model.
 */
using System.ComponentModel;
using Syritia.Components;
using Syritia.Documents;
using Syritia.Search;

namespace Syritia.Text
{
	/// <summary>
	///	Creates TextSearch for TextDocuments.
	/// </summary>
	/// <exclude/>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class TextSearchFactory : SyritiaComponent, ISearcherFactory
	{
		#region ISearcherFactory Members

		public ISearcher CreateSearcher( IDocument2 document )
		{
			return new TextSearch( document );
		}

		#endregion
}
}
