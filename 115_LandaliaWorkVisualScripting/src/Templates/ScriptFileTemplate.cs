using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Common;

namespace Landalia.WorkVisual.Scripting.Templates
{
    /// <summary>
    /// A code snippet template.
    /// </summary>
    public class ScriptFileTemplate : ScriptingTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptFileTemplate"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="fileSources">The file sources.</param>
        public ScriptFileTemplate(string name, IEnumerable<IFileSource> fileSources)
            : base(name, fileSources)
        {
            // First() throws when no file sources are given, so this template needs at least one
            // file, and the first file is taken as the primary one.
            this.PrimaryFile = this.Files.First();
            // Add throws if the wildcard dictionary already holds these keys.
            base.Wildcards.Add("$(primaryfile)", this.PrimaryFile.FileName);
            base.Wildcards.Add("$(primaryfile.name)", Path.GetFileName(this.PrimaryFile.FileName));
        }

        /// <summary>
        /// Gets or sets the primary file.
        /// </summary>
        /// <value>
        /// The primary file.
        /// </value>
        public IFileSource PrimaryFile { get; set; }

        /// <inheritdoc />
        public override IEnumerable<IFileSource> GetFiles(IDictionary<string, string> parameters)
        {
            if (parameters.TryGetValue("fileName", out var fileName))
            {
                // The caller's file name keeps its base name but always takes the primary file's
                // extension, for example "Foo.txt" with "Main.csx" becomes "Foo.csx".
                var extension = Path.GetExtension(this.PrimaryFile.FileName) ?? ".csx";
                fileName = Path.ChangeExtension(fileName, extension);

                if (fileName == null)
                {
                    throw new System.InvalidOperationException("File name can not be null.");
                }

                // Only the primary file is renamed; the remaining files are returned unchanged
                // after it.
                yield return new DelegateFileSource(fileName, this.PrimaryFile);

                foreach (var file in this.Files.Skip(1))
                {
                    yield return file;
                }

                yield break;
            }

            foreach (var file in this.Files)
            {
                yield return file;
            }
        }
    }
}
