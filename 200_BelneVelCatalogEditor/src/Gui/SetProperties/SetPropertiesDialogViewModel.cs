using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.CatalogEditor.Gui.SetProperties
{
    /// <summary>
    /// ViewModel for Set Element Properties Dialog
    /// </summary>
    public class SetPropertiesDialogViewModel : NotifyPropertyChanged
    {
        private ControllerGenerationType controllerGeneration;
        private ControllerFirmwareType firmwareType;
        private string firmwareVersion;
        private bool applyForAllElements;

        /// <summary>
        /// Seeds the picker from one machine; the parameterless constructor runs first, so the
        /// first enum values are replaced by the given ones.
        /// </summary>
        public SetPropertiesDialogViewModel(ControllerFirmwareType firmwareType, ControllerGenerationType controllerGeneration, string firmwareVersion)
                : this()
        {
            FirmwareType = firmwareType;
            FirmwareVersion = firmwareVersion;
            ControllerGeneration = controllerGeneration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPropertiesDialogViewModel"/> class.
        /// </summary>
        public SetPropertiesDialogViewModel()
        {
            // Enum.GetValues returns an array of the enum type, so the cast succeeds; the null
            // checks below only guard the as-cast.
            FirmwareTypes = Enum.GetValues(typeof(ControllerFirmwareType)) as ControllerFirmwareType[];
            ControllerGenerations = Enum.GetValues(typeof(ControllerGenerationType)) as ControllerGenerationType[];
            // Selects the first declared value. SetElementPropertiesCommand treats the default
            // value as "leave unset", so an enum whose first member is zero starts the dialog in
            // that state.
            FirmwareType = FirmwareTypes?.FirstOrDefault() ?? default(ControllerFirmwareType);
            ControllerGeneration = ControllerGenerations?.FirstOrDefault() ?? default(ControllerGenerationType);
        }

        /// <summary>
        /// Gets or sets a value indicating whether ApplyForAllElements is set.
        /// </summary>
        public bool ApplyForAllElements
        {
            get => this.applyForAllElements;

            set
            {
                // Each setter raises PropertyChanged only on a real change, so bindings do not
                // loop when the view writes back the same value.
                if (value == this.applyForAllElements)
                {
                    return;
                }

                this.applyForAllElements = value;
                this.FirePropertyChanged(() => this.ApplyForAllElements);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the ControllerGeneration.
        /// </summary>
        public ControllerGenerationType ControllerGeneration
        {
            get => this.controllerGeneration;

            set
            {
                if (value == this.controllerGeneration)
                {
                    return;
                }

                this.controllerGeneration = value;
                this.FirePropertyChanged(() => this.ControllerGeneration);
            }
        }

        /// <summary>
        /// Gets the ControllerGenerations.
        /// </summary>
        public IEnumerable<ControllerGenerationType> ControllerGenerations { get; }

        /// <summary>
        /// Gets or sets a value indicating the firmware type.
        /// </summary>
        public ControllerFirmwareType FirmwareType
        {
            get => this.firmwareType;

            set
            {
                if (value == this.firmwareType)
                {
                    return;
                }

                this.firmwareType = value;
                this.FirePropertyChanged(() => this.FirmwareType);
            }
        }

        /// <summary>
        /// Gets the IEnumarable FirmwareTypes.
        /// </summary>
        public IEnumerable<ControllerFirmwareType> FirmwareTypes { get; }

        /// <summary>
        /// Gets or sets a value indicating the firmware Version.
        /// </summary>
        public string FirmwareVersion
        {
            get => this.firmwareVersion;

            set
            {
                // Ordinal string comparison: null and empty count as different values, and a
                // change in case counts as a change.
                if (value == this.firmwareVersion)
                {
                    return;
                }

                this.firmwareVersion = value;
                this.FirePropertyChanged(() => this.FirmwareVersion);
            }
        }
    }
}
