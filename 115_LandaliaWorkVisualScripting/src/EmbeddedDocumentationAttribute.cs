using System;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Defines embedded documentation for automatized documentation provided by <see href="https://github.com/tunnelvisionlabs/SandcastleBuilder">Sandcastle Builder</see>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EmbeddedDocumentationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedDocumentationAttribute"/> class.
        /// </summary>
        /// <param name="embeddedResourcePattern">The embedded resource pattern of the CHM file.</param>
        public EmbeddedDocumentationAttribute([NotNull] string embeddedResourcePattern)
        {
            // A null pattern is rejected here, so Pattern is never null once the attribute exists;
            // the attribute may be applied several times to one class, each with its own pattern.
            if (embeddedResourcePattern == null)
            {
                throw new ArgumentNullException(nameof(embeddedResourcePattern));
            }

            // Priority is not set by the constructor, so it stays 0 unless the attribute usage
            // assigns it.
            this.Pattern = embeddedResourcePattern;
        }

        /// <summary>
        /// Gets the pattern.
        /// </summary>
        /// <value>
        /// The pattern.
        /// </value>
        public string Pattern { get; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public int Priority { get; set; }
    }
}
