/*
 * Creates a SafetyDescription for a controller and can fill it with starting entries, each added
 * through AddSafetyIdData so the GUID-uniqueness check applies.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using System;

namespace BelneVel.Diff.Service.Safety
{
    class SafetyDescriptionFactory : ISafetyDescriptionFactory
    {
        #region Public Methods and Operators

        public ISafetyDescription CreateSafetyDescription(IDeviceController deviceController, IEnumerable<ISafetyDeviceData> initialDevices)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            ISafetyDescription description = new SafetyDescription(deviceController);
            // A null list gives an empty description rather than an error.
            if (initialDevices != null)
            {
                this.AddInitialDevices(description, initialDevices);
            }

            return description;
        }

        #endregion Public Methods and Operators

        #region Methods

        private void AddInitialDevices(ISafetyDescription description, IEnumerable<ISafetyDeviceData> initialDevices)
        {
            // Entries are added in order; a duplicate GUID throws partway through, and the
            // half-filled description is never returned.
            initialDevices.ForEach(description.AddSafetyIdData);
        }

        #endregion Methods
    }
}
