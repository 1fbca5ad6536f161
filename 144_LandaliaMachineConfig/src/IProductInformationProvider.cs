using Landalia.MachineConfig.Catalogs.Machines;
using System.Collections.Generic;
using System.IO;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Provide basic product information
    /// </summary>
    public interface IProductInformationProvider
    {
        /// <summary>
        /// Determines if the specified identifier has a product image.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <returns>
        ///     <c>true</c> if the specified identifier has a product image; otherwise, <c>false</c>.
        /// </returns>
        bool HasImage(string identifier);


        /// <summary>
        /// Gets the product image with a specified identifier.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <param name="format">The format of the loaded image.</param>
        /// <returns>The product image as byte[].</returns>
        byte[] GetImage(string identifier, out string format);


        /// <summary>
        /// Determines if the specified identifier has a product icon.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <returns>
        ///     <c>true</c> if the specified identifier has a product icon; otherwise, <c>false</c>.
        /// </returns>
        bool HasIcon(string identifier);


        /// <summary>
        /// Determines if the specified identifier has a product icon for the given machine class,
        /// as the counterpart of GetIcon(string, MachineClass).
        /// </summary>
        bool HasIcon(string identifier, MachineClass machineClass);


        /// <summary>
        /// Gets the product icon with a specified identifier.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <returns>A <see cref="Stream" /> instance that represents a product icon or <c>null</c> if the specified identifier does not exist.</returns>
        Stream GetIcon(string identifier);


        /// <summary>
        /// Gets the product icon with a specified identifier.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <param name="machineClass">The machine class the icon represents.</param>
        /// <returns>A <see cref="Stream" /> instance that represents a product icon or <c>null</c> if the specified identifier does not exist.</returns>
        Stream GetIcon(string identifier, MachineClass machineClass);


        /// <summary>
        /// Determines if the specified identifier has product information
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>
        ///   <c>true</c> if the specified identifier has product information; otherwise, <c>false</c>.
        /// </returns>
        bool HasProductInformation(string identifier);


        /// <summary>
        /// Gets the product information with the specified identifier.
        /// </summary>
        /// <param name="identifier">The product identifier.</param>
        /// <returns>
        /// A list of <see cref="ProductInformation" /> instances that also includes the information of all child products 
        /// or an empty list if the specified identifier not exists.
        /// </returns>
        IEnumerable<ProductInformation> GetProductInformation(string identifier);
    }
}
