namespace BelneVel.EditorsAdapter.Common.Search
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using ICSharpCode.AvalonEdit.Document;

    using JetBrains.Annotations;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces.Search;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.TextEditor;
    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.Contracts;

    /// <summary>
    /// Searches a given project or option package
    /// </summary>
    public abstract class MultiDocumentSearchProvider : ISearchProvider
    {
        private readonly IEditorEnvironment editorEnvironment;

        private ISearchOptions searchOptions;
  
        /// <summary>
        /// Returns true, if the search provider is in a state to search, otherwise false.
        /// </summary>
        public abstract bool IsAvailable { get; }

        /// <summary>
        /// Searches the text in all given objects.
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="startOffset">The start Offset.</param>
        /// <returns>List of search results. List may be empty.</returns>
        public abstract IEnumerable<ISearchResult> Search(string text, int startOffset);

        protected MultiDocumentSearchProvider(
            IUIFramework2 uiFramework2,
            [NotNull] IEditorEnvironment editorEnvironment,
            IObjectStore objectStore,
            ISyritiaConfigurationService configurationService)
        {
            if (editorEnvironment == null)
            {
                throw new ArgumentNullException("editorEnvironment");
            }

            this.editorEnvironment = editorEnvironment;
            // Each provider creates its own file access, which shares the given UI framework and
            // object store.
            this.ObjectStoreAccess = new ObjectStoreFileAccess(uiFramework2, objectStore, editorEnvironment.KrlModelManager);
            if (configurationService != null)
            {
                var configuration = new Documents.DocumentFactoryConfiguration(configurationService);
                // SupportedExtensions stays null when no configuration service is given.
                this.SupportedExtensions = configuration.SupportedDocumentTypes.ToArray();
            }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return SearchWindowResources.inWholeProject;
            }
        }

        /// <summary>
        /// Returns the ID of the provider
        /// </summary>
        public string Id
        {
            get
            {
                return "MultiDocumentSearchProvider";
            }
        }

        public IFileAccess ObjectStoreAccess { get; set; }

        /// <summary>
        /// Gets the search text for the user interface.
        /// </summary>
        public string InitialSearchText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the search priority
        /// </summary>
        public SearchProviderPriority Priority
        {
            get
            {
                return SearchProviderPriority.VeryHigh;
            }
        }

        /// <summary>
        /// Gets or sets the supported extensions
        /// </summary>
        public string[] SupportedExtensions { get; set; }

        public bool CanReplace(string searchText, string replaceText)
        {
            return false;
        }

        /// <summary>
        /// Gets the search options.
        /// </summary>
        /// <value>
        /// The search options.
        /// </value>
        public ISearchOptions SearchOptions
        {
            get
            {
                // The default options are created lazily on first access; a derived class can
                // replace them through the protected setter.
                return this.searchOptions ?? (this.searchOptions = new SearchOptions
                {
                    CanSearch = true,
                    CanMatchCase = true,
                    CanMatchWholeWord = true,
                    CanSearchBackwards = false,
                    CanUseRegEx = true,
                    SearchMode = SearchMode.Selected
                });
            }

            protected set
            {
                this.searchOptions = value;
            }
        }

        public bool CanSearch(string searchText)
        {
            // Only search texts of at least 2 characters are accepted. For example, "a" is
            // rejected and "ab" is accepted.
            return !string.IsNullOrEmpty(searchText) && searchText.Length >= 2;
        }

        /// <summary>
        /// Searches in a given file and returns its search results
        /// </summary>
        /// <param name="externalFile">Object store file to search</param>
        /// <param name="originalSearchText">The original search text.</param>
        /// <returns>Matching search results.</returns>
        protected IEnumerable<ISearchResult> SearchInExternalFile(IExternalFile externalFile, string originalSearchText)
        {
            var editor = this.editorEnvironment.GetEditor(ExternalFilesUtilities.CreateArchiveFileUri(externalFile.ArchiveFolderPath).OriginalString);
            string content;
            if (editor != null)
            {
                // An open editor takes precedence, so unsaved changes are searched.
                content = editor.GetText();
            }
            else
            {
                content = this.ObjectStoreAccess.GetText(externalFile.ArchiveFolderPath);
            }

            return this.SearchInternal(externalFile, new TextDocument(content), originalSearchText);
        }

        private IEnumerable<ISearchResult> SearchInternal(IExternalFile file, TextDocument document, string originalSearchText)
        {
            // if search in regex is not allowed, escape the string to do a plain text search
            var searchString = originalSearchText;
            if (!this.SearchOptions.UseRegEx)
            {
                // Without regex mode the text is escaped so that characters such as '.' match
                // literally.
                searchString = SearchUtils.EscapeString(originalSearchText);
            }

            var searchPattern = SearchUtils.CreatePattern(searchString, this.SearchOptions);

            string foundText = originalSearchText;

            foreach (var line in document.Lines)
            {
                var lineText = document.GetText(line);
                // Lowering the line on top of IgnoreCase keeps the match indexes valid, because
                // ToLowerInvariant keeps the string length. The matched text, however, is taken
                // from the lowered line.
                var matchText = this.SearchOptions.MatchCase ? lineText : lineText.ToLowerInvariant();
                var matches = searchPattern.Matches(matchText);
                foreach (Match match in matches)
                {
                    if (this.SearchOptions.UseRegEx)
                    {
                        // In plain mode FoundText stays the search text; in regex mode it is the
                        // text that actually matched.
                        foundText = match.Value;
                    }

                    // adding 1 to match page.
                    var offset = line.Offset + match.Index + 1;
                    // The column is 1-based. For example, a match at index 4 of a line that starts
                    // at offset 100 gives offset 105 and column 5.
                    var jumpUri = new TextEditorJumpUri(offset, match.Length, line.LineNumber, match.Index + 1)
                    {
                        ArchiveFolderPath = file.ArchiveFolderPath
                    };

                    // Results are produced lazily, so the document is only scanned as the caller
                    // enumerates.
                    yield return
                        new JumpSearchResults(jumpUri)
                        {
                            Tag = file,
                            FullText = lineText,
                            SearchText = originalSearchText,
                            FoundText = foundText,
                            DisplayPath = SearchUtils.GetUserfriendlyName(file.ArchiveFolderPath),
                            Offset = offset
                        };
                }
            }
        }
    }
}
