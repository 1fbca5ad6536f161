/*
 * Reads and edits the Cartesian geometry of safety monitoring spaces for each controller: origin
 * position, origin orientation, minimum and maximum corners, and workspace reference. Every public
 * method finds the space model by number through the data provider and throws ArgumentException
 * when it is missing. Setters write values as invariant-culture strings into each parameter's
 * CurrentValue. They then raise the matching event, with a fresh DTO snapshot as sender and, for
 * geometry, the validation result in the arguments. Resetting restores the model's Cartesian
 * defaults and raises all four events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;

using BelneVel.Interfaces.Safety;
namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ISpaceMonitoringCartesianAppService))]
    public class SpaceMonitoringCartesianAppService : ISpaceMonitoringCartesianAppService
    {
        /// <summary>
        /// The only data source; every lookup asks it again for the controller's spaces, and
        /// nothing is cached here.
        /// </summary>
        private readonly ISafetySpaceDataProv safetySpaceDataProv;
        [ImportingConstructor]
        public SpaceMonitoringCartesianAppService([Import(typeof(ISafetySpaceDataProv))] ISafetySpaceDataProv safetySpaceDataProv)
        {
            this.safetySpaceDataProv = safetySpaceDataProv;
        }

        /// <summary>
        /// The four events are raised with a DTO snapshot as sender, not with this service, so
        /// handlers read the new values from the sender.
        /// </summary>
        public event EventHandler<CartesianSpaceEventArgs> OriginOrientationChanged;

        public event EventHandler<CartesianSpaceEventArgs> OriginPositionChanged;

        public event EventHandler<CartesianSpaceEventArgs> SizeChanged;

        public event EventHandler<CartesianSpaceEventArgs> WorkspaceReferenceChanged;

        public ISafetySpaceCartesianOriginOrientationDto GetCartesianSpaceOriginOrientationDto(uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }
            return cartSpace.AsCartesianOriginOrientationDto();
        }

        public ISafetySpaceCartesianOriginPositionDto GetCartesianSpaceOriginPositionDto(uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }
            return cartSpace.AsCartesianOriginPositionDto();
        }

        public ISafetySpaceCartesianSizeDto GetCartesianSpaceSizeDto(uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }
            return cartSpace.AsCartesianSizeDto();
        }

        public bool IsCartesianSpaceDefault(uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }
            return cartSpace.CartesianSpaceIsDefault();
        }

        /// <summary>
        /// Resets each space of the controller in turn, raising four events per space. The list is
        /// used without the null check that GetSpaceModel applies, so a null result from the
        /// provider makes the foreach throw NullReferenceException.
        /// </summary>
        public void ResetAllCartesianSpaces(string controllerId)
        {
            IEnumerable<ISafetyMonitoringSpace> cartSpaces = GetSpaceModels(controllerId);
            foreach (ISafetyMonitoringSpace safetyMonitoringSpace in cartSpaces)
            {
                // SpaceNumber is an int here, and GetSpaceModel compares it back as int, so the
                // round trip through uint finds the same space.
                ResetCartesianSpace((uint)safetyMonitoringSpace.SpaceNumber, controllerId);
            }
        }

        public void ResetCartesianSpace(uint spaceNumber, string controllerId)
        {
            //Reset cartesian space and raise all cartesian change events
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            // The DTOs are built after the reset, so the events carry the default values.
            cartSpace.ResetCartesianSpace();

            ISafetySpaceCartesianOriginOrientationDto originOrientation = cartSpace.AsCartesianOriginOrientationDto();
            ISafetySpaceCartesianOriginPositionDto originPosition = cartSpace.AsCartesianOriginPositionDto();
            ISafetySpaceCartesianSizeDto size = cartSpace.AsCartesianSizeDto();

            // No validation result is passed here, unlike the setters. The workspace reference
            // event reuses the origin position DTO, as SetWorkspaceReference does.
            OriginOrientationChanged?.Invoke(originOrientation, new CartesianSpaceEventArgs(spaceNumber, controllerId));
            OriginPositionChanged?.Invoke(originPosition, new CartesianSpaceEventArgs(spaceNumber, controllerId));
            SizeChanged?.Invoke(size, new CartesianSpaceEventArgs(spaceNumber, controllerId));
            WorkspaceReferenceChanged?.Invoke(originPosition, new CartesianSpaceEventArgs(spaceNumber, controllerId));
        }

        public void SetMaximumPoint(double xMax, double yMax, double zMax, uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            // Invariant culture keeps the decimal point fixed whatever the locale, so 1.5 is
            // stored as "1.5" and not "1,5".
            cartSpace.XMax.CurrentValue = xMax.ToString(CultureInfo.InvariantCulture);
            cartSpace.YMax.CurrentValue = yMax.ToString(CultureInfo.InvariantCulture);
            cartSpace.ZMax.CurrentValue = zMax.ToString(CultureInfo.InvariantCulture);

            // All three maximum values are written before validating, so the check sees the new
            // box. The values are not rolled back on failure; the result only travels in the event
            // arguments.
            SizeChanged?.Invoke(cartSpace.AsCartesianSizeDto(), new CartesianSpaceEventArgs(spaceNumber, controllerId, cartSpace.ValidateCartesianSize()));
        }

        public void SetMinimumPoint(double xMin, double yMin, double zMin, uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            cartSpace.XMin.CurrentValue = xMin.ToString(CultureInfo.InvariantCulture);
            cartSpace.YMin.CurrentValue = yMin.ToString(CultureInfo.InvariantCulture);
            cartSpace.ZMin.CurrentValue = zMin.ToString(CultureInfo.InvariantCulture);

            // Same pattern as SetMaximumPoint for the lower corner; ValidateCartesianSize runs
            // over the stored corners after the writes.
            SizeChanged?.Invoke(cartSpace.AsCartesianSizeDto(), new CartesianSpaceEventArgs(spaceNumber, controllerId, cartSpace.ValidateCartesianSize()));
        }

        public void SetOriginOrientation(double originA, double originB, double originC, uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            cartSpace.OriginA.CurrentValue = originA.ToString(CultureInfo.InvariantCulture);
            cartSpace.OriginB.CurrentValue = originB.ToString(CultureInfo.InvariantCulture);
            cartSpace.OriginC.CurrentValue = originC.ToString(CultureInfo.InvariantCulture);

            // Orientation is validated with the same ValidateCartesianOrigin call as position.
            OriginOrientationChanged?.Invoke(cartSpace.AsCartesianOriginOrientationDto(), new CartesianSpaceEventArgs(spaceNumber, controllerId, cartSpace.ValidateCartesianOrigin()));
        }

        public void SetOriginPosition(double originX, double originY, double originZ, uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            cartSpace.OriginX.CurrentValue = originX.ToString(CultureInfo.InvariantCulture);
            cartSpace.OriginY.CurrentValue = originY.ToString(CultureInfo.InvariantCulture);
            cartSpace.OriginZ.CurrentValue = originZ.ToString(CultureInfo.InvariantCulture);
            
            OriginPositionChanged?.Invoke(cartSpace.AsCartesianOriginPositionDto(), new CartesianSpaceEventArgs(spaceNumber, controllerId, cartSpace.ValidateCartesianOrigin()));
        }

        public void SetWorkspaceReference(SpaceReferenceSystem newReference, uint spaceNumber, string controllerId)
        {
            ISafetyMonitoringSpace cartSpace = GetSpaceModel(spaceNumber, controllerId);
            if (cartSpace == null)
            {
                throw new ArgumentException("Required space data doesn't exist for given controller.");
            }

            // The reference is stored as the enum's numeric value in decimal text, not as its
            // name.
            cartSpace.WorkspaceReference.CurrentValue = ((uint)newReference).ToString();
            // No validation runs for the reference, and the event sender is the origin position
            // DTO.
            WorkspaceReferenceChanged?.Invoke(cartSpace.AsCartesianOriginPositionDto(), new CartesianSpaceEventArgs(spaceNumber, controllerId));
        }

        /// <summary>
        /// Linear search by number; returns null when the provider returns null or no space
        /// matches. The uint is cast to int, so in an unchecked context a number above int.MaxValue
        /// becomes negative, matches nothing, and callers throw ArgumentException.
        /// </summary>
        private ISafetyMonitoringSpace GetSpaceModel(uint spaceNumber, string controllerId)
        {
            IEnumerable<ISafetyMonitoringSpace> spaces = GetSpaceModels(controllerId);
            return spaces?.FirstOrDefault(sm => sm.SpaceNumber.Equals((int)spaceNumber));
        }

        private IEnumerable<ISafetyMonitoringSpace> GetSpaceModels(string controllerId)
        {
            return safetySpaceDataProv.GetSpaces(controllerId);
        }
    }
}
