using System.Runtime.CompilerServices;

namespace Syritia.ObjectStoreUI.Design
{
    /// <summary>
    /// <see cref="System.ComponentModel.Design"/> extension namespace for Syritia.ObjectStore model.
    /// </summary>
    internal class NamespaceDoc
    {
        /// <summary>
        /// Private constructor: this type only carries namespace documentation and is never
        /// created.
        /// </summary>
        private NamespaceDoc() { }
    }
}
