using JetBrains.Annotations;
using BelneVel.CodeGeneration.PlugIn;

namespace BelneVel.CodeGeneration
{
    /// <summary>
    /// PlugInStore factory interface for insulating the PlugIns.
    /// </summary>
    public interface IPlugInStoreFactory
    {
        /// <summary>
        /// Create an ExtensionManager for PlugIns.
        /// </summary>
        /// <returns>The new ExtensionManager.</returns>
        [NotNull]
        ExtensionManager CreateExtensionManager();      
    }
}
