/*
 * Supplies the file path of the editor currently active in the editor environment as the data
 * path.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Common.Technology;

namespace BelneVel.Technology
{

    public class WorkVisualDataPathProvider : IDataPathProvider
    {
        private readonly IEditorEnvironment editorEnvironment;

        public WorkVisualDataPathProvider([NotNull] IEditorEnvironment environment)
        {
            this.editorEnvironment = environment ?? throw new ArgumentNullException("environment");
        }

        public string GetDataPath()
        {
            try
            {
                // Returns null when no editor is open, and also when reading the path throws.
                return editorEnvironment.CurrentEditor?.FilePath;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
