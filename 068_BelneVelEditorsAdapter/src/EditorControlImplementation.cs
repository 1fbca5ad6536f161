/*
 * Wraps an EditorContainer as an editor control that also exposes the file it shows through
 * IFilePathProvider, both as a single path and as a list of at most one path.
 */
using System.Collections.Generic;

namespace BelneVel.EditorsAdapter
{
    using JetBrains.Annotations;

    using BelneVel.Editors.Common;
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.EditorsAdapter.Common.Documents;
    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Ein Wrapper um die <see cref="EditorContainer"/>.
    /// </summary>
    public class EditorControlImplementation : EditorControlBase, IFilePathProvider
    {
        public EditorControlImplementation([NotNull]EditorContainer editorContainer)
            : base(editorContainer)
        {
        }

        public EditorControlImplementation([NotNull] EditorContainer editorContainer, bool solutionDependant)
            : base(editorContainer, solutionDependant)
        {
        }

        /// <summary>
        /// Count
        /// </summary>
        public int Count
        {
            // Always reports one item, whether or not an editor is loaded.
            get { return 1; }
        }

        /// <summary>
        /// Path
        /// </summary>
        public string Path
        {
            get { return Editor == null ? null : Editor.FilePath; }
        }

        /// <summary>
        /// Paths
        /// </summary>
        public IList<string> Paths
        {
            get
            {
                // Paths is built from Path: with no editor or no file path it is an empty array,
                // otherwise a one-element array.
                var path = ((IFilePathProvider) this).Path;
                return path == null ? new string[0] : new[] {path};
            }
        }
    }


}
