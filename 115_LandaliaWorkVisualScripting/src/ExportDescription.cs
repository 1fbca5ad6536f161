using System;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// An export description implementation used internally for making types accessible in scripts.
    /// </summary>
    public class ExportDescription : IExportDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDescription" /> class.
        /// </summary>
        /// <param name="exportType">Type of the export.</param>
        /// <param name="implementationType">Type of the implementation.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="exportType"/> or <paramref name="implementationType"/>
        /// </exception>
        public ExportDescription([NotNull] Type exportType, [NotNull] Type implementationType)
        {
            // Both types are required; a description without either cannot map an export to an
            // implementation.
            if (exportType == null)
            {
                throw new ArgumentNullException(nameof(exportType));
            }

            if (implementationType == null)
            {
                throw new ArgumentNullException(nameof(implementationType));
            }

            this.ExportType = exportType;
            // Singleton is not a constructor argument and defaults to false until set.
            this.Implementation = implementationType;
        }

        /// <inheritdoc />
        public Type Implementation { get; }

        /// <inheritdoc />
        public Type ExportType { get; }

        /// <inheritdoc />
        public bool Singleton { get; set; }
    }
}
