/*
 * Reads and edits the monitoring spaces that a data provider supplies for each controller, and
 * raises an event after every change so that listeners can follow it. Each public method looks up
 * the space by controller id and space number through GetSpaceModel. It throws ArgumentException
 * when no space is found, then writes to the model's settings and raises the matching event. The
 * event's sender is a DTO built from the model, not this service. Changes to the range type, and
 * full resets, also call the Cartesian and range monitoring services, which are resolved through
 * Caliburn.Micro's IoC locator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel.Composition;

using Caliburn.Micro;

using BelneVel.Interfaces.Safety;

using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter;

namespace LanviTix.SafetyConfiguration.AppServices
{
    /// <summary>
    /// Exported to MEF under the interface, so importers get this class through
    /// ISpaceMonitoringAppService and the container supplies the data provider.
    /// </summary>
    [Export(typeof(ISpaceMonitoringAppService))]
    public class SpaceMonitoringAppService : ISpaceMonitoringAppService
    {
        /// <summary>
        /// The only shared state: every lookup asks this provider again, and no spaces are cached
        /// in the service.
        /// </summary>
        private readonly ISafetySpaceDataProv safetySpaceDataProv;

        [ImportingConstructor]
        public SpaceMonitoringAppService([Import(typeof(ISafetySpaceDataProv))] ISafetySpaceDataProv safetySpaceDataProv)
        {
            this.safetySpaceDataProv = safetySpaceDataProv;
        }

        /// <summary>
        /// Each event's sender is a DTO snapshot of the changed space, and SpaceEventArgs carries
        /// the space number and controller id. Only the name and maximum velocity changes also pass
        /// the result of space.Validate().
        /// </summary>
        public event EventHandler<SpaceEventArgs> IsProtectedSpaceChanged;
        public event EventHandler<SpaceEventArgs> MaximumVelocityChanged;
        public event EventHandler<SpaceEventArgs> MaximumVelocityValidIfChanged;
        public event EventHandler<SpaceEventArgs> NameChanged;
        public event EventHandler<SpaceEventArgs> RangeTypeChanged;
        public event EventHandler<SpaceEventArgs> SpaceActivationChanged;
        public event EventHandler<SpaceEventArgs> StopAtBoundariesChanged;
        public event EventHandler<SpaceEventArgs> StopOnMissingMasteringTestChanged;

        /// <summary>
        /// Finds the first space whose activation value is 255, which this class treats as a free
        /// slot, and turns it into an active space. It throws InvalidOperationException when every
        /// slot is taken.
        /// </summary>
        public void AddNewSpace(string controllerId, SpaceRangeType spaceRangeType)
        {
            var spaces = GetSpaceModels(controllerId);
            if (spaces == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            var usableSpace = spaces.FirstOrDefault(sm => sm.Activation.Value == 255);

            if (usableSpace == null)
                throw new InvalidOperationException("The maximum number of spaces has already been reached for this controller.");

            // The activation is written before SetRangeType runs, because SetRangeType skips the
            // Cartesian default point for a space whose activation is still 255. Both calls raise
            // their own events, so listeners see SpaceActivationChanged here and again below.
            SetSpaceActivation(SpaceActivation.SpaceIsActive, (uint) usableSpace.SpaceNumber, controllerId);
            SetRangeType(spaceRangeType, (uint) usableSpace.SpaceNumber, controllerId);

            SpaceActivationChanged?.Invoke(usableSpace.AsDto(),
                new SpaceEventArgs((uint)usableSpace.SpaceNumber, controllerId));
        }

        /// <summary>
        /// Returns only the spaces that are not free slots, which is the same 255 test that
        /// AddNewSpace uses in reverse.
        /// </summary>
        public IEnumerable<ISafetySpaceDto> GetActiveSpaceDtos(string controllerId)
        {
            var spaces = GetSpaceModels(controllerId);
            if (spaces == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            // The LINQ query is deferred, so the provider's list is filtered and AsDto runs only
            // when the caller enumerates the result. Each enumeration builds new DTOs.
            return spaces.Where(space => space.Activation.Value != 255).Select(space => space.AsDto());
        }

        public ISafetySpaceDto GetSpaceDto(uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return space.AsDto();
        }

        public IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId)
        {
            var spaces = GetSpaceModels(controllerId);
            if (spaces == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return spaces.Select(space => space.AsDto());
        }

        public IEnumerable<ISafetySpaceDto> GetSpaceDtos(string controllerId, ISpaceFilter filter)
        {
            var spaces = GetSpaceModels(controllerId);
            if (spaces == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            // The filter is turned into a predicate over the space models, and the spaces it
            // rejects are left out before they are converted to DTOs.
            return spaces.Where(filter.ToFunc()).Select(space => space.AsDto());
        }

        public ISafetySpaceStoppingDto GetSpaceStoppingDto(uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return space.AsStoppingDto();
        }

        public ISafetySpaceVelocityDto GetSpaceVelocityDto(uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return space.AsVelocityDto();
        }

        public bool IsAxisSpecificSpaceDefault(uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return space.AxisSpecificSpaceIsDefault();
        }

        public bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            return space.CartesianSpaceIsDefault();
        }

        /// <summary>
        /// Resets every space the provider returns, free ones included, and each reset raises eight
        /// events. If the provider returns null, the foreach throws NullReferenceException rather
        /// than the ArgumentException used elsewhere.
        /// </summary>
        public void RemoveAllSpaces(string controllerId)
        {
            foreach (var space in GetSpaceModels(controllerId))
            {
                RemoveSpace((uint)space.SpaceNumber, controllerId);
            }
        }

        public void RemoveSpace(uint spaceNumber, string controllerId)
        {
            ResetSpace(spaceNumber, controllerId);
        }

        /// <summary>
        /// Applies SetRangeType to every space. For spaces still at activation 255, the Cartesian
        /// default point is not written.
        /// </summary>
        public void SetAllRangeTypes(SpaceRangeType newRangeType, string controllerId)
        {
            foreach (var space in GetSpaceModels(controllerId))
            {
                SetRangeType(newRangeType, (uint)space.SpaceNumber, controllerId);
            }
        }

        /// <summary>
        /// Stores the velocity as text and then raises MaximumVelocityChanged with the validation
        /// result. Listeners learn whether the new value is valid, but the value is written either
        /// way.
        /// </summary>
        public void SetMaximumVelocity(double newMaxVelocity, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            // The invariant culture keeps the decimal point stable, so 2.5 is stored as "2.5" even
            // under a culture that would write "2,5".
            space.MaximumVelocity.CurrentValue = newMaxVelocity.ToString(CultureInfo.InvariantCulture);

            MaximumVelocityChanged?.Invoke(space.AsVelocityDto(),
                new SpaceEventArgs((uint) space.SpaceNumber, controllerId, space.Validate()));
        }

        /// <summary>
        /// Stores the enum's numeric value as text, after a cast to uint.
        /// </summary>
        public void SetMaximumVelocityValidIf(SpaceVMaxValidIf vMaxValidIf, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            space.MaximumVelocityValidIf.CurrentValue = ((uint)vMaxValidIf).ToString(CultureInfo.InvariantCulture);

            MaximumVelocityValidIfChanged?.Invoke(space.AsVelocityDto(),
                new SpaceEventArgs((uint)space.SpaceNumber, controllerId));
        }

        /// <summary>
        /// The Initial value is not written directly. It goes through RemoveSpace, so the space is
        /// fully reset and SpaceActivationChanged is raised from ResetSpace instead.
        /// </summary>
        public void SetSpaceActivation(SpaceActivation newActivation, uint spaceNumber, string controllerId)
        {
            if (newActivation == SpaceActivation.Initial)
            {
                RemoveSpace(spaceNumber, controllerId);
                return;
            }

            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            // Stores the enum's numeric value as text. This is the same field that the 255
            // free-slot checks read.
            space.Activation.CurrentValue = ((uint) newActivation).ToString();

            SpaceActivationChanged?.Invoke(space.AsDto(),
                new SpaceEventArgs((uint) space.SpaceNumber, controllerId));
        }

        public void SetSpaceName(string newName, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            space.NameValue.CurrentValue = newName;

            NameChanged?.Invoke(space.AsDto(),
                new SpaceEventArgs((uint) space.SpaceNumber, controllerId, space.Validate()));
        }

        public void SetProtectedSpace(bool isProtected, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            space.IsProtectedSpace.CurrentBoolValue = isProtected;

            IsProtectedSpaceChanged?.Invoke(space.AsDto(),
                new SpaceEventArgs(spaceNumber, controllerId));
        }

        /// <summary>
        /// Before the new range type is recorded, it clears the data of the other kind of space.
        /// AxisSpecific clears the Cartesian data, and any other value clears the axis-specific
        /// data.
        /// </summary>
        public void SetRangeType(SpaceRangeType newRangeType, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            if(newRangeType == SpaceRangeType.AxisSpecific)
            {
                ResetCartesianSpace(spaceNumber, controllerId);
            }
            else
            {
                ResetAxisSpecificSpace(spaceNumber, controllerId);
            }

            space.RangeType.CurrentValue = ((uint) newRangeType).ToString();

            // A Cartesian space that is in use gets its maximum point overwritten with a fixed
            // value. A free slot keeps whatever the Cartesian reset left.
            if (space.Activation.Value != 255 && newRangeType == SpaceRangeType.Cartesian)
            {
                OverrideCartesianDefaultValues(spaceNumber, controllerId);
            }

            // Raised after the resets and the point override, so listeners see the final state of
            // the space.
            RangeTypeChanged?.Invoke(space.AsDto(),
                new SpaceEventArgs(spaceNumber, controllerId));
        }

        public void SetStopAtBoundaries(bool stopsAtBoundaries, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            space.StopAtBoundaries.CurrentBoolValue = stopsAtBoundaries;

            StopAtBoundariesChanged?.Invoke(space.AsStoppingDto(),
                new SpaceEventArgs(spaceNumber, controllerId));
        }

        public void SetStopIfMasteringTestNotYetDone(bool stopIf, uint spaceNumber, string controllerId)
        {
            var space = GetSpaceModel(spaceNumber, controllerId);
            if (space == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            space.StopOnMissingMasteringTest.CurrentBoolValue = stopIf;

            StopOnMissingMasteringTestChanged?.Invoke(space.AsStoppingDto(),
                new SpaceEventArgs(spaceNumber, controllerId));

        }

        /// <summary>
        /// Resolves the Cartesian service on each call and passes 1000 for each of the three
        /// coordinates of the maximum point.
        /// </summary>
        private static void OverrideCartesianDefaultValues(uint spaceNumber, string controllerId)
        {
            var service = IoC.Get<ISpaceMonitoringCartesianAppService>();
            service.SetMaximumPoint(1000, 1000, 1000, spaceNumber, controllerId);
        }

        /// <summary>
        /// Calls into the range monitoring service, which is resolved through the IoC locator at
        /// call time. A missing registration therefore shows up only when this path runs.
        /// </summary>
        private static void ResetAxisSpecificSpace(uint spaceNumber, string controllerId)
        {
            var service = IoC.Get<IRangeMonitoringAppService>();
            service.ResetAxisSpecificSpace(spaceNumber, controllerId);
        }

        private static void ResetCartesianSpace(uint spaceNumber, string controllerId)
        {
            var service = IoC.Get<ISpaceMonitoringCartesianAppService>();
            service.ResetCartesianSpace(spaceNumber, controllerId);
        }

        /// <summary>
        /// Returns null when the provider has no list for the controller or when no space number
        /// matches. Callers turn that null into ArgumentException. The uint is cast to int for the
        /// comparison, so 4294967295 becomes -1.
        /// </summary>
        private ISafetyMonitoringSpace GetSpaceModel(uint spaceNumber, string controllerId)
        {
            var spaces = GetSpaceModels(controllerId);
            return spaces?.FirstOrDefault(sm => sm.SpaceNumber.Equals((int) spaceNumber));
        }

        /// <summary>
        /// This is the single point of access to the provider. The result may be null, and every
        /// public caller checks for that except the two loops over all spaces.
        /// </summary>
        private IEnumerable<ISafetyMonitoringSpace> GetSpaceModels(string controllerId)
        {
            return safetySpaceDataProv.GetSpaces(controllerId);

        }

        /// <summary>
        /// Clears one space completely and throws ArgumentException if the space is missing. It is
        /// the shared body of RemoveSpace, RemoveAllSpaces and SetSpaceActivation(Initial).
        /// </summary>
        private void ResetSpace(uint spaceNumber, string controllerId)
        {
            var model = GetSpaceModel(spaceNumber, controllerId);
            if (model == null)
                throw new ArgumentException("Required space data doesn't exist for given controller.");

            // Both kinds of range data are cleared, whichever range type the space currently has.
            ResetAxisSpecificSpace(spaceNumber, controllerId);
            ResetCartesianSpace(spaceNumber, controllerId);

            // ToDefault is called on seven settings. RangeType is not among them, although
            // RangeTypeChanged is raised below.
            model.Activation.ToDefault();
            model.NameValue.ToDefault();
            model.IsProtectedSpace.ToDefault();
            model.MaximumVelocity.ToDefault();
            model.MaximumVelocityValidIf.ToDefault();
            model.StopAtBoundaries.ToDefault();
            model.StopOnMissingMasteringTest.ToDefault();

            // The three DTOs are built once after every setting has been reset, so all eight
            // events carry the same final snapshot. None of them includes a validation result.
            var spaceDto = model.AsDto();
            var spaceVelocityDto = model.AsVelocityDto();
            var spaceStoppingDto = model.AsStoppingDto();

            IsProtectedSpaceChanged?.Invoke(spaceDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            MaximumVelocityChanged?.Invoke(spaceVelocityDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            MaximumVelocityValidIfChanged?.Invoke(spaceVelocityDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            NameChanged?.Invoke(spaceDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            RangeTypeChanged?.Invoke(spaceDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            StopAtBoundariesChanged?.Invoke(spaceStoppingDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            StopOnMissingMasteringTestChanged?.Invoke(spaceStoppingDto,
                new SpaceEventArgs(spaceNumber, controllerId));
            // SpaceActivationChanged is raised last, so a listener that reacts to activation sees
            // every other setting already at its reset state.
            SpaceActivationChanged?.Invoke(spaceDto,
                new SpaceEventArgs(spaceNumber, controllerId));
        }

    }
}
