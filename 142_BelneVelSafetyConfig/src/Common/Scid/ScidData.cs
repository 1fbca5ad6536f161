using System;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsScid;
using BelneVel.SafetyConfig.Repositories;

namespace BelneVel.SafetyConfig.Common.Scid
{
    /// <summary> This class supports the management of the scid information and changes of:
    ///               - ActivationCode         
    ///           This class has the responsibility to read and save these information from 
    ///           the object store.
    /// </summary>
    public class ScidData : IScidData
    {
        #region Members
        private readonly IDeviceController deviceController;
        /// <summary>
        /// Date and time of the last activation code change. They are loaded from the object store
        /// at construction and written back only by SaveDataToObjectStore.
        /// </summary>
        private ushort activationCodeChangedDate;
        private uint activationCodeChangedTime;
        #endregion

        #region Events
        public event EventHandler<EventArgs<uint>> ActivationCodeChangedTimeChanged;
        public event EventHandler<EventArgs<ushort>> ActivationCodeChangedDateChanged;
        #endregion

        #region Properties
        /// <inherict />
        public ushort ActivationCodeChangedDate
        {
            get { return activationCodeChangedDate; }
            // Every assignment raises the matching event, including the initial loads in the
            // constructor, which run before any outside handler can be attached.
            private set
            {
                activationCodeChangedDate = value;
                ActivationCodeChangedDateChanged?.Invoke(this, new EventArgs<ushort>(value));
            }
        }
        
        /// <inherict />
        public uint ActivationCodeChangedTime
        {
            get { return activationCodeChangedTime; }
            private set
            {
                activationCodeChangedTime = value;
                ActivationCodeChangedTimeChanged?.Invoke(this, new EventArgs<uint>(value));
            }
        }
        #endregion

        /// <summary> Initializes a new instance of the <see cref="ScidData"/> class. </summary>
        /// <param name="safetyConfigData"> An instance of the <see cref="ISafetyConfigData"/> class.</param>
        public ScidData(ISafetyConfigData safetyConfigData, IDeviceController controller)
        {
            if (safetyConfigData == null)
            {
                throw new ArgumentNullException("safetyConfigData");
            }

            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            // From here on, each activation code change restamps date and time in memory only.
            // Nothing is persisted until SaveDataToObjectStore is called.
            safetyConfigData.ActivationCodeChanged += ActivationCodeDateTimeChanged;
            deviceController = controller;
            ActivationCodeChangedDate = CipSafetyHelpers.ReadActivationCodeChangedDataFromObjectStore(controller);
            ActivationCodeChangedTime = CipSafetyHelpers.ReadActivationCodeChangedTimeFromObjectStore(controller);
        }

        #region IScidData Members
        /// <inherict />
        public void SaveDataToObjectStore()
        {
            WriteScidDataToObjectStore(deviceController);
        }
        #endregion

        #region private methods
        /// <summary> Saves the scid date in the object store. </summary>
        private void WriteScidDataToObjectStore(IDeviceController controller)
        {
            IObjectStore objectStore = controller.GetService<IObjectStore>();

            if (objectStore == null)
            {
                throw new ServiceNotFoundException("objectStore");
            }

            // Both values are set inside one transaction that EndUpdate completes, so time and
            // date are stored together.
            using (OsTrans trans = new OsTrans(objectStore, "SaveActivationCodeChangedDateTime"))
            {
                controller.PropertiesRoot.SetValue("Safety/ActivationCodeChangedTime", ActivationCodeChangedTime);
                controller.PropertiesRoot.SetValue("Safety/ActivationCodeChangedDate", ActivationCodeChangedDate);
                trans.EndUpdate();
            }
        }

        /// <summary> Called when ActivationCodeChanged happened. </summary>
        /// <param name="s"> The source.</param>
        /// <param name="e"> The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ActivationCodeDateTimeChanged(object s, EventArgs<uint> e)
        {
            // One captured instant feeds both fields, so date and time cannot straddle midnight.
            // The event arguments are not used.
            var dateTime = DateTime.UtcNow;
            // The date is set and announced before the time, so a date listener still sees the
            // previous time.
            ActivationCodeChangedDate = CipSafetyHelpers.GetPassedDaysForCipSafety(dateTime);
            // Milliseconds since midnight UTC, at 10,000 ticks per millisecond. For example,
            // 12:30:00 gives 45,000,000. The maximum, 86,399,999, fits in uint.
            ActivationCodeChangedTime = (uint)(dateTime.TimeOfDay.Ticks / 10000);
        }

        #endregion
    }
}
