using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    /// <summary>
    /// Tracks which bundle is open in which editor frame.
    /// </summary>
    public interface IOpenedBundleProvider : IReservedNameProvider
    {
        /// <summary>
        /// The excluded bundle is not counted, so a bundle does not clash with its own name.
        /// </summary>
        bool IsNameReserved(IBundleSettings excludedBundle,[NotNull] string itemName);

        /// <summary>
        /// Releases the bundle from the given container and returns it.
        /// </summary>
        IBundleSettings Release([NotNull]IEditorFrame2 container);

        void Reserve([NotNull] IEditorFrame2 container, [NotNull] IBundleSettings bundle);
    }
}
