using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    ///     Resets a <see cref="ISafetyConfigBaseVM" /> to default parameter values
    /// </summary>
    public interface ISafetyConfigResetter
    {
        /// <summary>
        ///     Reset the used drive numbers of the axes in a controller to its default values and retrieve the used
        ///     drive numbers from the safety controller.
        /// </summary>
        /// <param name="atomsElementAccess">The Atoms element access</param>
        /// <param name="deviceController">The device controller that contains the safety component.</param>
        void ResetAllUsedDriveNumbers(IAtomsElementAccess atomsElementAccess, IDeviceController deviceController);

        /// <summary>
        /// Resets the given <paramref name="parameterDataObject"/> to its application defaults exempting all <see cref="IValueData"/> in the list of excludeFromResetValues.
        /// </summary>
        /// <param name="safetyConfigMediator">The safety config mediator.</param>
        /// <param name="parameterDataObject">The parameterDataObject whose data will be reset. The parameterDataObject may contain n parameters.</param>
        /// <param name="excludeFromResetValues">List of value datas which will not be modified during the reset.</param>
        void ResetParameterObjectToDefaults(ISafetyConfigMediator safetyConfigMediator, IParameterDataObject parameterDataObject, IList<IValueData> excludeFromResetValues);

        /// <summary>
        ///     Resets all values of safety tool 0 setup by the user.
        /// </summary>
        /// <param name="deviceController">The device controller containing the safety components.</param>
        void ResetSafetyTool(IDeviceController deviceController);

        /// <summary>
        /// Method resets the UsedDriveNumbers of all given drives and returns the new list of UsedDriveNumbers.
        /// </summary>
        /// <param name="drives">Drive list: for Robot 1..n, for LANDALIA.SafeTorqueControl 1..30</param>
        /// <returns>List of UsedDriveNumbers.</returns>
        HashSet<uint> ResetUsedDriveNumbers(IList<ISafetyDrive> drives);
    }
}
