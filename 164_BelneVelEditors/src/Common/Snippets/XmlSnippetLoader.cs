/*
 * Loads code snippets from ".snippet" XML files whose root is CodeSnippets, building one
 * SnippetInfo per CodeSnippet child with its header parsed by SnippetHeader and its body by
 * SnippetParser. Problems are reported through the LoadingError event rather than thrown: a
 * missing file, a wrong root or a failed load yields an empty array, and a malformed CodeSnippet
 * is skipped while the others are still returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.AvalonEdit.Snippets;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Common.Snippets
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    using Resources = BelneVel.Editors.Properties.Resources;
    public class XmlSnippetLoader : ISnippetLoader
    {
        public event EventHandler<SnippetLoadingErrorEventArgs> LoadingError;

        /// <inheritdoc />
        public IEnumerable<SnippetInfo> LoadSnippets(string file)
        {
            // GetFullPath runs before the try, so any exception it throws reaches the caller
            // instead of the LoadingError event.
            file = Path.GetFullPath(file);

            if (!File.Exists(file))
            {
                RaiseLoadingError("Snippet file " + file + " not found");
                return new SnippetInfo[0];
            }

            try
            {
                // Only the document load and the root check run inside this try; LoadInternal is
                // an iterator, so the snippets are built later, when the caller enumerates the
                // result.
                XElement snippetDefinitions = XElement.Load(file);
                if (snippetDefinitions.Name != "CodeSnippets")
                {
                    RaiseLoadingError("Root element of the snippet file " + file + " must be 'CodeSnippets'");
                    return new SnippetInfo[0];
                }

                // Every enumeration of the returned sequence parses the elements again and raises
                // errors again.
                return LoadInternal(snippetDefinitions, file);
            }
            catch (Exception)
            {
                RaiseLoadingError(string.Format(Resources.ErrorOnLoadingSnippet, file));
                return new SnippetInfo[0];
            }
        }

        /// <inheritdoc />
        public bool CanLoadSnippets(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return false;
            }

            // "a.SNIPPET" passes because case is ignored; whether the file exists is not checked
            // here.
            return file.EndsWith(".snippet", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Each element is built on its own, so one that throws only raises its message and is left
        /// out, and iteration continues with the next.
        /// </summary>
        internal IEnumerable<SnippetInfo> LoadInternal(XElement snippetDefinitions, string file)
        {
            foreach (XElement codeSnippetElement in snippetDefinitions.Elements("CodeSnippet"))
            {
                SnippetInfo snippetInfo;
                try
                {
                    snippetInfo = BuildSnippet(codeSnippetElement, file);
                }
                catch (Exception ex)
                {
                    snippetInfo = null;
                    RaiseLoadingError(ex.Message);
                }

                if (snippetInfo != null)
                {
                    yield return snippetInfo;
                }
            }
        }

        protected virtual void RaiseLoadingError(string message)
        {
            // With no subscribers, the message is dropped.
            if (LoadingError != null)
            {
                LoadingError(this, new SnippetLoadingErrorEventArgs { Message = message });
            }
        }

        private SnippetInfo BuildSnippet(XElement codeSnippetElement, string path)
        {
            if (codeSnippetElement == null)
            {
                throw new ArgumentNullException("codeSnippetElement");
            }

            XAttribute formatAttribut = codeSnippetElement.Attribute("Format");
            if (formatAttribut == null)
            {
                // The XmlExceptions thrown here are caught in LoadInternal, where their message
                // goes to LoadingError.
                throw new XmlException("The Attribute 'Format' is missing on element'" + codeSnippetElement + "'");
            }

            // The Format value is kept unchanged as the snippet's Version.
            string version = formatAttribut.Value;

            XElement headerElement = codeSnippetElement.Element("Header");
            if (headerElement == null)
            {
                throw new XmlException("The element 'Header' is missing on element 'CodeSnippet'");
            }

            SnippetHeader header = SnippetHeader.FromXElement(headerElement);

            XElement snippetElement = codeSnippetElement.Element("Snippet");
            if (snippetElement == null)
            {
                throw new XmlException("The element 'Snippet' is missing on element 'CodeSnippet'");
            }

            // A fresh parser is created for every snippet.
            SnippetParser snippetParser = new SnippetParser();

            Snippet snippet = snippetParser.BuildSnippet(snippetElement);

            return new SnippetInfo(path) { Version = version, Snippet = snippet, Header = header };
        }
    }
}
