using System;
using System.Collections.Generic;

namespace LanviTix.WoVIntegration.VersionInfo
{
    /// <summary>
    /// Product name, version and detail lines of the add-on. Call EnsureInitialized before reading
    /// them if the values may not be set yet.
    /// </summary>
    public interface IVersionInfo
    {
        /// <summary>
        /// Gets the version of the WorkVisual AddOn.
        /// </summary>
        Version ProductVersion { get; }

        /// <summary>
        /// Gets the name of the WorkVisual AddOn.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets additional information about the product.
        /// </summary>
        IList<string> ProductDetails { get; }

        /// <summary>
        /// Ensures that the version information is set. 
        /// </summary>
        void EnsureInitialized();
    }
}
