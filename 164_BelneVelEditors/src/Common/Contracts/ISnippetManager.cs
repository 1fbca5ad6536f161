/*
 * Snippet registry queried by file extension and shortcut: it yields completion entries, looks up
 * a snippet by shortcut, imports a snippet file into a target directory and raises LoadingError
 * when loading fails.
 */
using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.Snippets;

namespace BelneVel.Editors.Common.Contracts
{
    public interface ISnippetManager
    {
        IEnumerable<SnippetCompletionData> GetCompletionDataForExtension(string extension);

        SnippetInfo GetSnippetForShortcut(string shortcut);

        bool HasSnippetsFor(string shortcut, string extension);

        bool HasSnippetsForExtension(string extension);

        void ImportSnippet(string sourceFilePath, string targetDirectory);

        event EventHandler<SnippetLoadingErrorEventArgs> LoadingError;
    }
}
