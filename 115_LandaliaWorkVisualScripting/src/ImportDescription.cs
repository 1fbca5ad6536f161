using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// A description of the imports of a script extension.
    /// </summary>
    [DebuggerDisplay("Name: {" + nameof(ExtensionName) + "}, Assemblies: {" + nameof(GetAssemblies) + "()}")]
    public class ImportDescription : IImportDescription
    {
        /// <summary>
        /// All three sets compare case-insensitively with the invariant culture, so "Foo.dll" and
        /// "foo.DLL" count as one entry.
        /// </summary>
        private readonly HashSet<string> assemblies;
        private readonly HashSet<string> namespaces;
        private readonly HashSet<string> assemblyNames;

        /// <summary>
        /// Used only by the DebuggerDisplay attribute to show the assemblies as one comma-separated
        /// line.
        /// </summary>
        private string GetAssemblies()
        {
            return string.Join(", ", this.Assemblies);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportDescription"/> class.
        /// </summary>
        /// <param name="extensionName">Name of the extension.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="extensionName"/> is <c>null</c></exception>
        public ImportDescription([NotNull] string extensionName)
        {
            if (extensionName == null)
            {
                throw new System.ArgumentNullException(nameof(extensionName));
            }

            this.ExtensionName = extensionName;
            namespaces = new HashSet<string>(System.StringComparer.InvariantCultureIgnoreCase);
            assemblies = new HashSet<string>(System.StringComparer.InvariantCultureIgnoreCase);
            assemblyNames = new HashSet<string>(System.StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets a collection of all assembly names, without path.
        /// </summary>
        public IReadOnlyCollection<string> AssemblyNames => this.assemblyNames;

        /// <inheritdoc />
        public string ExtensionName { get; }

        /// <inheritdoc />
        public IReadOnlyCollection<string> Namespaces => this.namespaces;

        /// <inheritdoc />
        public IReadOnlyCollection<string> Assemblies => this.assemblies;

        /// <summary>
        /// Adds the assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        public void AddAssembly(string assembly)
        {
            // Null or empty entries are ignored silently rather than rejected.
            if (string.IsNullOrEmpty(assembly))
            {
                return;
            }

            // AssemblyNames is filled only here, so it stays in step with Assemblies; two
            // different paths ending in the same file name give two assemblies but one name.
            if (!this.assemblies.Contains(assembly))
            {
                this.assemblies.Add(assembly);
                this.assemblyNames.Add(Path.GetFileName(assembly));
            }
        }

        public void AddNamespace([NotNull] string nameSpace)
        {
            // Null or empty namespaces are ignored silently, even though the parameter is marked
            // NotNull.
            if (string.IsNullOrEmpty(nameSpace))
            {
                return;
            }

            if (!this.namespaces.Contains(nameSpace))
            {
                namespaces.Add(nameSpace);
            }
        }
    }
}
