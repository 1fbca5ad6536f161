using System;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Why a snippet file could not be loaded.
    /// </summary>
    public class SnippetLoadingErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
