using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Common;

namespace Landalia.WorkVisual.Scripting.Templates
{
    /// <summary>
    /// Files is an array, so the debugger display reads its Length.
    /// </summary>
    [DebuggerDisplay("{" + nameof(Name) + "}, FilesCount={" + nameof(Files) + ".Length" +"}")]
    public class ScriptingTemplate : IScriptingTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingTemplate"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="fileSources">The file sources.</param>
        public ScriptingTemplate([NotNull] string name, [NotNull] IEnumerable<IFileSource> fileSources)
            : this(name, fileSources, new Dictionary<string, string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingTemplate"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="fileSources">The file sources.</param>
        /// <param name="wildcards">The wildcards.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="name"/></exception>
        public ScriptingTemplate([NotNull] string name, [NotNull] IEnumerable<IFileSource> fileSources, [NotNull] IDictionary<string, string> wildcards)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (fileSources == null)
            {
                throw new ArgumentNullException(nameof(fileSources));
            }

            if (wildcards == null)
            {
                throw new ArgumentNullException(nameof(wildcards));
            }

            this.Name = name;
            this.Wildcards = wildcards;

            // The sources are copied to an array once, so a lazily built enumerable is enumerated
            // only here.
            this.Files = fileSources.ToArray();
        }

        public virtual string Name { get; }

        public virtual string Description { get; protected set; }

        /// <inheritdoc />
        public virtual IEnumerable<IFileSource> GetFiles(IDictionary<string, string> parameters)
        {
            // Ignores the parameters; subclasses override this to use them.
            return this.Files;
        }

        public virtual IDictionary<string, string> Wildcards { get; }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <value>
        /// The files.
        /// </value>
        protected IFileSource[] Files { get; }
    }
}
