/*
 * Combines two product information providers into one. Images and product information come only
 * from robotProvider. Icon queries go to defaultRobotProvider first and fall back to
 * robotProvider. Both providers are fixed at construction and must not be null, so each member is
 * a single delegation with no state of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Machines;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// LFP127176: Provides functionality for retrieving images, icons, and product information from a specified robot provider or a default robot provider.
    ///            The robot provider is used if an icon is not provided by the default robot provider.
    /// </summary>
    internal class CombinedRobotInformationProvider : IProductInformationProvider
    {
        /// <summary>
        /// Asked first for every icon query; a non-null stream from it wins over robotProvider.
        /// </summary>
        private readonly IProductInformationProvider defaultRobotProvider;
        private readonly IProductInformationProvider robotProvider;

        public CombinedRobotInformationProvider(IProductInformationProvider robotProvider, IProductInformationProvider defaultRobotProvider)
        {
            // Both arguments are checked before either field is used, so every later call can
            // dereference both providers without null checks.
            this.robotProvider = robotProvider ?? throw new ArgumentNullException("robotProvider");
            this.defaultRobotProvider = defaultRobotProvider ?? throw new ArgumentNullException("defaultRobotProvider");
        }

        /// <inheritdoc />
        public bool HasImage(string identifier)
        {
            // Images ignore the default provider entirely, so HasImage and GetImage always consult
            // the same source.
            return robotProvider.HasImage(identifier);
        }

        /// <inheritdoc />
        public byte[] GetImage(string identifier, out string format)
        {
            return robotProvider.GetImage(identifier, out format);
        }

        /// <inheritdoc />
        public bool HasIcon(string identifier)
        {
            // Short-circuits, so robotProvider is asked only when the default reports no icon,
            // matching the precedence used by GetIcon.
            return defaultRobotProvider.HasIcon(identifier) || robotProvider.HasIcon(identifier);
        }

        /// <inheritdoc />
        public bool HasIcon(string identifier, MachineClass machineClass)
        {
            return defaultRobotProvider.HasIcon(identifier, machineClass) || robotProvider.HasIcon(identifier, machineClass);
        }

        /// <inheritdoc />
        public Stream GetIcon(string identifier)
        {
            // Falls back only on a null stream; an exception thrown by the default provider
            // propagates and robotProvider is not tried.
            return defaultRobotProvider.GetIcon(identifier) ?? robotProvider.GetIcon(identifier);
        }

        /// <inheritdoc />
        public Stream GetIcon(string identifier, MachineClass machineClass)
        {
            // The machine class is passed unchanged to both providers, with the same precedence as
            // the overload without it.
            return defaultRobotProvider.GetIcon(identifier, machineClass) ?? robotProvider.GetIcon(identifier, machineClass);
        }

        /// <inheritdoc />
        public bool HasProductInformation(string identifier)
        {
            // Product information, like images, comes only from robotProvider.
            return robotProvider.HasProductInformation(identifier);
        }

        /// <inheritdoc />
        public IEnumerable<ProductInformation> GetProductInformation(string identifier)
        {
            return robotProvider.GetProductInformation(identifier);
        }
    }
}
