/*
 * Searches the text of every supported file in all repositories known to the repository manager.
 * It is available only in a WorkOnline workspace that has at least one repository. Search builds
 * one Regex from the text and the lazily created SearchOptions and stores it in the pattern field
 * for SearchInternal. For each file it prefers an open editor's text over the file read through
 * FileAccess, wraps the text in an AvalonEdit TextDocument and matches it line by line. Each match
 * becomes a JumpSearchResults with a 1-based jump location, the line text and the file. Replacing
 * is always refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.Search;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.EditorsAdapter.Common.Search;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.EditorsAdapter.Search
{
    public class RepositorySearchProvider : ISearchProvider
    {
        private readonly IRepositoryManager repositoryManager;
        private readonly IEditorEnvironment editorEnvironment;
        private readonly IWorkspaceManagement workspaceManagement;
        /// <summary>
        /// Written by Search and read by SearchInternal; because both are iterators, it is set only
        /// when enumeration starts.
        /// </summary>
        private Regex pattern;
        /// <summary>
        /// Created with defaults on first read of SearchOptions, unless a subclass sets it first.
        /// </summary>
        private ISearchOptions searchOptions;
        /// <summary>
        /// Reads files that are not open in an editor; the property lets another reader be swapped
        /// in.
        /// </summary>
        private IFileAccess fileAccess;

        public IFileAccess FileAccess
        {
            get { return this.fileAccess; }
            set { this.fileAccess = value; }
        }

        public RepositorySearchProvider(
            IEditorEnvironment editorEnvironment,
            IWorkspaceManagement workspaceManagement,
            IRepositoryManager repositoryManager,
            ISyritiaConfigurationService configurationService)
        {
            this.editorEnvironment = editorEnvironment;
            this.workspaceManagement = workspaceManagement;
            this.repositoryManager = repositoryManager;
            this.FileAccess = new FileSystemFileAccess(editorEnvironment);

            // Without a configuration service SupportedExtensions stays unset and must be assigned
            // through its property before Search runs.
            if (configurationService != null)
            {
                DocumentFactoryConfiguration configuration = new DocumentFactoryConfiguration(configurationService);
                this.SupportedExtensions = configuration.SupportedDocumentTypes.ToArray();
            }
        }

        public string DisplayText
        {
            get
            {
                return Resources.InWorkingDirectories;
            }
        }

        public string Id
        {
            get
            {
                return "RepositorySearchProvider";
            }
        }

        public bool IsAvailable
        {
            get
            {
                // The workspace kind is checked before the repositories are queried.
                if (!WorkSpaces.IsWorkOnlineWorkSpace(workspaceManagement.ActiveWorkspace))
                {
                    return false;
                }

                if (this.repositoryManager.GetAllRepositories().Any())
                {
                    return true;
                }

                return false;
            }
        }

        public string InitialSearchText
        {
            get
            {
                return string.Empty;
            }
        }

        public SearchProviderPriority Priority
        {
            get
            {
                return SearchProviderPriority.Low;
            }
        }

        public ISearchOptions SearchOptions
        {
            get
            {
                return this.searchOptions ?? (this.searchOptions = new SearchOptions
                {
                    CanSearch = true,
                    CanReplace = false,
                    CanMatchCase = true,
                    CanMatchWholeWord = true,
                    CanSearchBackwards = false,
                    CanUseRegEx = true,
                    SearchMode = SearchMode.Normal
                });
            }

            protected set
            {
                this.searchOptions = value;
            }
        }

        public string[] SupportedExtensions { get; set; }

        public bool CanSearch(string searchText)
        {
            // Null or empty text cannot be searched; any other text is accepted as is.
            return !string.IsNullOrEmpty(searchText);
        }

        public bool CanReplace(string searchText, string replaceText)
        {
            return false;
        }

        public IEnumerable<ISearchResult> Search(string text, int startOffset)
        {
            // The text as typed is kept for the results' SearchText and FoundText, because text
            // may be escaped below.
            string originalSearchText = text;

            if (!this.SearchOptions.UseRegEx)
            {
                // In this case we are not interested in preserving the original search terms, because we're converting it
                // to a REAL regular expression (that can be located for others as well).
                text = text.EscapeString();
            }

            // Built from the escaped text in normal mode or from the raw expression in regex mode.
            this.pattern = SearchUtils.CreatePattern(text, this.SearchOptions);

            foreach (IFileRepository repository in this.repositoryManager.GetAllRepositories())
            {
                foreach (IFile file in repository.GetFiles())
                {
                    // The extension comes from the file name, e.g. .src, and is compared without
                    // regard to case.
                    if (this.SupportedExtensions.Contains(Path.GetExtension(file.Name), StringComparer.OrdinalIgnoreCase))
                    {
                        // Taking an open editor's text first means unsaved edits are searched
                        // instead of the saved file.
                        LandaliaTextEditor editor = this.editorEnvironment.GetEditor(file.FullPath);
                        string txt;
                        if (editor != null)
                        {
                            txt = editor.GetText();
                        }
                        else 
                        {
                            txt = this.fileAccess.GetText(file.FullPath);
                        }
                        // TextDocument supplies the line split with each line's offset and number.
                        var searchResults = this.SearchInternal(file, new TextDocument(txt), originalSearchText);

                        foreach (ISearchResult item in searchResults)
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        private IEnumerable<ISearchResult> SearchInternal(IFile file, TextDocument document, string originalSearchText)
        {
            // Starts as the typed text; in regex mode each match replaces it with the matched
            // value, otherwise every result reports the typed text.
            string foundText = originalSearchText;

            foreach (var line in document.Lines)
            {
                string lineText = document.GetText(line);

                // Without MatchCase a lowercased copy is matched, while the unchanged line is
                // still reported as FullText.
                string textToSearchIn = this.SearchOptions.MatchCase ? lineText : lineText.ToLowerInvariant();

                var matches = this.pattern.Matches(textToSearchIn);

                foreach (Match item in matches)
                {
                    if (this.SearchOptions.UseRegEx)
                    {
                        foundText = item.Value;
                    }

                    // AvalonEdit offsets are 0-based and line numbers 1-based, so the +1 makes
                    // offset and column 1-based. A match at index 4 of a line starting at offset
                    // 120 gives offset 125 and column 5.
                    var jumpUri = new TextEditorJumpUri(line.Offset + item.Index + 1, item.Length, line.LineNumber, item.Index + 1)
                    {
                        ArchiveFolderPath = file.FullPath 
                    };

                    JumpSearchResults searchResult = new JumpSearchResults(jumpUri);
                    searchResult.Tag = file;
                    searchResult.FullText = lineText;
                    searchResult.SearchText = originalSearchText;
                    searchResult.FoundText = foundText;
                    // The display path here comes from KnownMirrors, not straight from FullPath.
                    searchResult.DisplayPath = KnownMirrors.GetDisplayPath(file);

                    yield return searchResult;
                }
            }
        }
    }
}
