using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Provides access to controller components of the catalog.
    /// </summary>
    public interface ICatalogControllerComponents
    {
        /// <summary>
        /// Gets a controller component.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="displayName">The display name.</param>
        /// <returns>The controller component.</returns>
        IControllerComponent GetControllerComponent(uint vendorId, uint productCode, string displayName);

        /// <summary>
        /// Gets a controller component.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="name">The name.</param>
        /// <returns>The controller component.</returns>
        IControllerComponent GetControllerComponent(uint vendorId, uint productCode, string displayName, string name);
    }
}
