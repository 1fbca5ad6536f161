using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
    /// <summary>
    /// Delete counterpart to IAddOptionCommandBehavior.
    /// </summary>
    public interface IDeleteOptionCommandBehavior : IOptionCommandBehavior
    {
        /// <summary>
        /// When true, dependent options are removed together with the option.
        /// </summary>
        bool RemoveDependencies { get; }

        /// <summary>
        /// Checks if an option can be deleted or not, taking controller type and version into consideration.
        /// If it is a simulation, the installed options are also taken into consideration.
        /// </summary>
        /// <param name="option">Option description</param>
        /// <param name="optionInstallationData">Option installation Data</param>
        /// <param name="controllerType">Controller type</param>
        /// <param name="controllerVersion">Controller version</param>
        /// <param name="deviceControllerOptions">Installed controller options</param>
        /// <returns><c>true</c> if it can be deleted, <c>false</c> otherwise.</returns>
        bool CanDeleteOption(
            IOptionDescription option,
            ICollection<Contracts.OptionInstallationData> optionInstallationData,
            ControllerType controllerType,
            System.Version controllerVersion,
            ICollection<IOptionDescription> deviceControllerOptions);
    }
}
