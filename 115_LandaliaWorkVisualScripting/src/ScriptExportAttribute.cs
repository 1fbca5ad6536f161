using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// An export attribute class used to make a type or assemblies' types accessible within a script.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    [DebuggerDisplay("{" + nameof(ExportType) + ".Name}" + " => " + "{" + nameof(Implementation) + "?." + nameof(Type.Name) + " ?? null}")]
    public class ScriptExportAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExportAttribute"/> class.
        /// </summary>
        /// <param name="interfaceType">Type of the interface.</param>
        public ScriptExportAttribute([NotNull] Type interfaceType) : this(interfaceType, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExportAttribute"/> class.
        /// </summary>
        /// <param name="interfaceType">Type of the interface.</param>
        /// <param name="implementationType">Type of the implementation.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="interfaceType"/></exception>
        public ScriptExportAttribute([NotNull] Type interfaceType, Type implementationType)
        {
            // Only the interface type is required; a null implementation is allowed and shown as
            // null by the debugger display.
            if (interfaceType == null)
            {
                throw new ArgumentNullException(nameof(interfaceType));
            }

            this.ExportType = interfaceType;
            // Singleton is not a constructor argument and defaults to false until set.
            this.Implementation = implementationType;
        }

        /// <summary>
        /// Gets the type of the implementation.
        /// </summary>
        /// <value>
        /// The type of the implementation.
        /// </value>
        public Type Implementation { get; }

        /// <summary>
        /// Gets the type of the export.
        /// </summary>
        /// <value>
        /// The type of the export.
        /// </value>
        public Type ExportType { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [singleton].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [singleton]; otherwise, <c>false</c>.
        /// </value>
        public bool Singleton { get; set; }
    }
}
