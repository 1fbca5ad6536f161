/*
 * Finds every occurrence of a search string in the text and attribute values of an XML document
 * and reports each hit as a position within the whole document. The constructor parses the model's
 * text once, keeping line info, and FindAll walks the tree lazily. SearchText finds hits relative
 * to a single string, and SearchNode shifts them by the line and column where the node starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Syritia.Search;
using Syritia.Documents;

namespace Syritia.Text.Text
{
    class TextXmlSearch : ISearcher
    {
        private XDocument xmlDocument;
        private IDocument2 document;

        public IDocument2 Document
        {
            get
            {
                return document;
            }
        }

        public TextXmlSearch(IDocument2 document)
        {
            if (document != null && document.Data != null && (document.Data is TextEditorModel) == false)
                throw new Syritia.Components.GeneralSyritiaException("The text editor can only edit data of type Syritia.Text.TextEditorModel.");
            this.document = document;

            using (StringReader reader = new StringReader(((TextEditorModel)document.Data).Text))
            {
                // LoadOptions.SetLineInfo is what gives each node the LineNumber and LinePosition
                // that SearchNode reads through IXmlLineInfo.
                xmlDocument = XDocument.Load(reader, LoadOptions.SetLineInfo);
            }
        }

        public IEnumerable<SearchResult> FindAll(string searchText, SearchOptions searchoptions)
        {
            return SearchNode(xmlDocument, searchText, searchoptions);
        }

        /// <summary>
        /// Node types other than Text, Element and Document yield nothing, so comments, processing
        /// instructions and CDATA sections (whose NodeType is CDATA, not Text) are never searched.
        /// </summary>
        private IEnumerable<SearchResult> SearchNode(XNode node, string searchString, SearchOptions searchoptions)
        {
            IXmlLineInfo lineInfo = node;
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                    string text = ((XText)node).Value;
                    foreach (var item in SearchText(text, searchString, searchoptions))
                    {
                        TextDocumentPosition pos = new TextDocumentPosition(item.Uri);
                        // Every hit is shifted down by the node's starting line minus one. Only
                        // hits on the text's first line are also shifted right by the node's start
                        // column minus one, because later lines of the text begin at column 1 of
                        // their own line.
                        yield return new SearchResult(item.Context, item.Uri + pos.Offset(lineInfo.LineNumber - 1, pos.StartLine == 1 ? lineInfo.LinePosition - 1 : 0));
                    }
                    break;
                case XmlNodeType.Element:
                    XElement element = node as XElement;
                    // An element's attribute values are searched before its child nodes, so
                    // results come in that order. Attribute hits get only the line shift.
                    foreach (XAttribute attribute in element.Attributes())
                    {
                        foreach (var item in SearchText(attribute.Value, searchString, searchoptions))
                        {
                            TextDocumentPosition pos = new TextDocumentPosition(item.Uri);
                            yield return new SearchResult(item.Context, item.Uri + pos.Offset(lineInfo.LineNumber - 1, 0));
                        }
                    }
                    foreach (var childNode in element.Nodes())
                    {
                        foreach (var item in SearchNode(childNode, searchString, searchoptions))
                            yield return item;
                    }
                    break;
                case XmlNodeType.Document:
                    XDocument xDocument = node as XDocument;
                    foreach (var childNode in xDocument.Nodes())
                    {
                        foreach (var item in SearchNode(childNode, searchString, searchoptions))
                            yield return item;
                    }
                    break;
            }
    }

        private IEnumerable<SearchResult> SearchText(String text, String searchString, SearchOptions searchoptions)
        {
            // An empty search string yields no results.
            if (searchString.Length == 0)
                yield break;
            String[] textByLines = text.Split('\n');
            Int32 lineNr = 0;
            foreach (var textLine in textByLines)
            {
                lineNr++;
                // Each search resumes after the end of the previous hit, so matches do not
                // overlap. For the line "abcab" and "ab", hits are at index 0 (columns 1 to 3) and
                // then index 3 (columns 4 to 6).
                int currentIndex = textLine.IndexOf(searchString);
                while (currentIndex != -1)
                {
                    yield return new SearchResult(textLine, document.Uri + new TextDocumentPosition(lineNr, currentIndex + 1, lineNr, currentIndex + 1 + searchString.Length));
                    currentIndex = textLine.IndexOf(searchString, currentIndex + searchString.Length);
                }
            }
        }

        public SearchResult FindNext(Uri position, String searchString, SearchOptions searchoptions)
        {
            throw new NotImplementedException();
        }
    }
}
