/*
 * Reads snippet infos from a file; CanLoadSnippets tells whether this loader handles the file, and
 * loading errors surface through LoadingError.
 */
using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.Snippets;

namespace BelneVel.Editors.Common.Contracts
{
    public interface ISnippetLoader
    {
        event EventHandler<SnippetLoadingErrorEventArgs> LoadingError;

        bool CanLoadSnippets(string file);

        IEnumerable<SnippetInfo> LoadSnippets(string file);
    }
}
