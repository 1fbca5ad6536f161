using System;
using System.Diagnostics;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Defines a class as script extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    [DebuggerDisplay("{" + nameof(ExtensionName) + "}: {" + nameof(Namespace) + "}")]
    public class ScriptExtensionAttribute : Attribute
    {
        /// <summary>
        /// Throws NullReferenceException if the type is null, as no check is made.
        /// </summary>
        public ScriptExtensionAttribute(Type typeOfNamespace)
        {
            this.Namespace = typeOfNamespace.Namespace;
        }

        public ScriptExtensionAttribute(string namespaceToImport)
        {
            this.Namespace = namespaceToImport;
        }

        /// <summary>
        /// Leaves Namespace null, for extensions that import no namespace.
        /// </summary>
        public ScriptExtensionAttribute()
        {
            this.Namespace = null;
        }

        /// <summary>
        /// Gets the namespace of the extension.
        /// </summary>
        /// <value>
        /// The namespace.
        /// </value>
        public string Namespace { get; }

        /// <summary>
        /// Gets or sets the name of the extension.
        /// </summary>
        /// <value>
        /// The name of the extension.
        /// </value>
        public string ExtensionName { get; set; }
    }
}
