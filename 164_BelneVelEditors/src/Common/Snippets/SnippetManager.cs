using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Loads the code snippets (snippet XML files) of a folder and finds them by shortcut for the file
    /// extensions the snippets are meant for (KRL source files unless others are given).
    /// </summary>
    public class SnippetManager : ISnippetManager
    {
        private readonly ISnippetLoader loader;
        private readonly HashSet<string> extensions;
        private readonly List<SnippetInfo> snippets = new List<SnippetInfo>();

        public SnippetManager()
            : this(new XmlSnippetLoader(), ".src", ".sub")
        {
        }

        public SnippetManager(ISnippetLoader loader, params string[] extensions)
        {
            this.loader = loader ?? throw new ArgumentNullException(nameof(loader));
            this.extensions = new HashSet<string>(extensions ?? new string[0], StringComparer.OrdinalIgnoreCase);
            this.loader.LoadingError += (sender, e) => this.LoadingError?.Invoke(this, e);
        }

        public event EventHandler<SnippetLoadingErrorEventArgs> LoadingError;

        /// <summary>Raised when an imported file already exists in the target folder.</summary>
        public event EventHandler<SnippetImportConflictEventArgs> ImportConflict;

        /// <summary>The loaded snippets.</summary>
        public IReadOnlyList<SnippetInfo> Snippets => this.snippets;

        /// <summary>
        /// Makes sure the snippet folder exists; the product ships no snippet files of its own to copy there
        /// (with <paramref name="overwrite"/> they would replace the user's copies).
        /// </summary>
        public void ExtractSnippets(string folder, bool overwrite)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>Loads every snippet file of the folder and its subfolders; a missing folder has none.</summary>
        public void LoadSnippets(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                this.LoadFile(file);
            }
        }

        public IEnumerable<SnippetCompletionData> GetCompletionDataForExtension(string extension)
        {
            if (!this.HasSnippetsForExtension(extension))
            {
                return Enumerable.Empty<SnippetCompletionData>();
            }

            return this.snippets
                .Where(s => s.Header != null)
                .SelectMany(s => s.Header.Shortcuts.Select(shortcut => new SnippetCompletionData(s, shortcut)))
                .ToList();
        }

        public SnippetInfo GetSnippetForShortcut(string shortcut)
        {
            return this.snippets.FirstOrDefault(s => s.Header != null && s.Header.Shortcuts.Any(x => string.Equals(x, shortcut, StringComparison.OrdinalIgnoreCase)));
        }

        public bool HasSnippetsFor(string shortcut, string extension)
        {
            return this.HasSnippetsForExtension(extension) && this.GetSnippetForShortcut(shortcut) != null;
        }

        public bool HasSnippetsForExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension) || this.snippets.Count == 0)
            {
                return false;
            }

            return this.extensions.Contains(extension.StartsWith(".", StringComparison.Ordinal) ? extension : "." + extension);
        }

        /// <summary>
        /// Copies the snippet file into the target folder and loads it; an existing file is only replaced when
        /// no <see cref="ImportConflict"/> handler cancels.
        /// </summary>
        public void ImportSnippet(string sourceFilePath, string targetDirectory)
        {
            if (!this.loader.CanLoadSnippets(sourceFilePath))
            {
                this.LoadingError?.Invoke(this, new SnippetLoadingErrorEventArgs { Message = $"{sourceFilePath} is no snippet file." });
                return;
            }

            Directory.CreateDirectory(targetDirectory);
            var targetPath = Path.Combine(targetDirectory, Path.GetFileName(sourceFilePath));
            if (File.Exists(targetPath))
            {
                var conflict = new SnippetImportConflictEventArgs(targetPath);
                this.ImportConflict?.Invoke(this, conflict);
                if (conflict.Cancel)
                {
                    return;
                }

                this.snippets.RemoveAll(s => string.Equals(s.Path, targetPath, StringComparison.OrdinalIgnoreCase));
            }

            File.Copy(sourceFilePath, targetPath, true);
            this.LoadFile(targetPath);
        }

        private void LoadFile(string file)
        {
            if (!this.loader.CanLoadSnippets(file))
            {
                return;
            }

            var loaded = this.loader.LoadSnippets(file);
            if (loaded != null)
            {
                this.snippets.AddRange(loaded.Where(s => s != null));
            }
        }
    }
}
