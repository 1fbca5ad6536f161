/*
 * Searches a document's text line by line, splitting it once on '\n' at construction, and reports
 * hits as the document URI plus a 1-based line and column range. FindAll yields every
 * non-overlapping match in order. FindNext returns the first match from a given position,
 * optionally wrapping past the last line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Components;
using Syritia.Documents;
using Syritia.Search;

namespace Syritia.Text
{
	/// <summary>
	///	Implements Search for TextDocuments.
	/// </summary>
	/// <exclude/>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class TextSearch : ISearcher
	{
		IDocument2 document;

		string[] textLines;

		public IDocument2 Document
		{
			get { return document; }
		}

		public TextSearch( IDocument2 document )
		{
			this.document = document;

			if( document != null &&
                document.Data != null &&
				( document.Data is TextEditorModel || document.Data is string ) )
			{
				// Only '\n' splits, so a '\r' stays at the end of each line.
				this.textLines = document.Data.ToString().Split( '\n' );
			}
			else
			{
				throw new GeneralSyritiaException( "The text searcher can only edit data of type string or Syritia.Text.TextEditorModel." );
			}
		}

		#region ISearcher Members

		public IEnumerable<SearchResult> FindAll( string searchText, SearchOptions searchOptions )
		{
			int lineNr = 0;
			foreach( var textLine in this.textLines )
			{
				++lineNr;

				var currentIndex = textLine.IndexOf( searchText, 0 );

				// The length check keeps an empty search text, which IndexOf finds at index 0,
				// from looping endlessly.
				while( currentIndex != -1 && searchText.Length > 0 )
				{
					// Columns are 1-based and the end is exclusive; for example, "foo" at index 4
					// gives columns 5 to 8.
					yield return new SearchResult(
						textLine,
						this.document.Uri + new TextDocumentPosition( lineNr, currentIndex + 1, lineNr, currentIndex + 1 + searchText.Length ) );

					currentIndex = textLine.IndexOf( searchText, currentIndex + searchText.Length );
				}
			}
		}

		public SearchResult FindNext( Uri documentPosition, string searchText, SearchOptions searchOptions )
		{
			if ( searchText == null )
			{
				throw new ArgumentNullException( "searchText" );
			}

            int startLine = 1;
            int startColumn = 1;
            if ( documentPosition != null )
            {
                TextDocumentPosition position = new TextDocumentPosition( documentPosition );
                if ( position != null )
                {
                    startLine = position.StartLine;
                    startColumn = position.StartColumn;
                }
            }

            int currentColumn = startColumn;
			// The loop runs one more time than there are lines, so the start line is searched
			// again from column 1 after wrapping.
			for( int i = 0; i <= this.textLines.Length; ++i )
			{
				var currentLine = (i + startLine - 1) % this.textLines.Length;
				var textLine = textLines[ currentLine ];

				var currentIndex = textLine.IndexOf( searchText, currentColumn - 1, System.StringComparison.CurrentCulture );
				
				if( currentIndex != -1 )
				{
					return new SearchResult( textLine, this.document.Uri + new TextDocumentPosition( currentLine + 1, currentIndex + 1, currentLine + 1, currentIndex + 1 + searchText.Length ) );
				}
					
				currentColumn = 1;

				if( i + startLine - 1 == this.textLines.Length - 1 && !searchOptions.WrapSearch )
				{
					break;
				}
			}

            // An empty result means no match was found.
            return new SearchResult();
		}

		#endregion
	}
}
