/*
 * Holds three visibility switches for fieldbus, fast measuring and drive configuration
 * connections, and stores each one as a property on the device controller. The constructor reads
 * the stored values or falls back to defaults. Each setter stores the new value, raises
 * PropertyChanged for bindings and then raises the Changed event. The two IsVisible overloads map
 * connection types and controller component types onto these switches.
 */
using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    public class DriveConfigurationFilter : NotifyPropertyChanged, ICabinetItemVisibilities
    {
        /// <summary>
        /// These strings are the property keys under which the switches are stored; renaming one
        /// makes earlier stored values unreadable, and the default then applies instead.
        /// </summary>
        private const string driveConfigurationProperty = "ShowDriveConfirurationConnections";
        private const string fastMeasuringProperty = "ShowFastMeasuringConnections";
        private const string fieldbusProperty = "ShowFieldbusConnections";

        private readonly IDeviceController controller;
        private bool driveConnections;
        private bool fastMeasuringConnections;
        private bool fieldbusConnections;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveConfigurationFilter"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public DriveConfigurationFilter(IDeviceController controller)
        {
            this.controller = controller;
            // These defaults must match the ones passed to SetValue in the setters: fieldbus
            // connections start hidden, while drive and fast measuring connections start shown.
            fieldbusConnections = GetValue(controller, fieldbusProperty, false);
            driveConnections = GetValue(controller, driveConfigurationProperty, true);
            fastMeasuringConnections = GetValue(controller, fastMeasuringProperty, true);
        }

        #region Public members
        public event EventHandler Changed;

        public bool FieldbusConnections
        {
            get
            {
                return fieldbusConnections;
            }
            set
            {
                // Returning early on an unchanged value avoids a write to the controller and
                // redundant change notifications.
                if (value == fieldbusConnections)
                {
                    return;
                }
                fieldbusConnections = value;
                SetValue(fieldbusProperty, value, false);
                FirePropertyChanged(() => FieldbusConnections);
                RaiseChanged();
            }
        }

        public bool DriveConnections
        {
            get
            {
                return driveConnections;
            }
            set
            {
                if (value == driveConnections)
                {
                    return;
                }
                driveConnections = value;
                SetValue(driveConfigurationProperty, value, true);
                FirePropertyChanged(() => DriveConnections);
                RaiseChanged();
            }
        }

        public bool FastMeasuringConnections
        {
            get
            {
                return fastMeasuringConnections;
            }
            set
            {
                if (value == fastMeasuringConnections)
                {
                    return;
                }
                fastMeasuringConnections = value;
                SetValue(fastMeasuringProperty, value, true);
                FirePropertyChanged(() => FastMeasuringConnections);
                RaiseChanged();
            }
        }

        /// <summary>
        /// Types without a switch reach the default branch and are treated as visible.
        /// </summary>
        public bool IsVisible(ConnectionTypes type)
        {
            switch (type)
            {
                case ConnectionTypes.FieldBus:
                    return FieldbusConnections;
                case ConnectionTypes.FastMeasuring:
                    return FastMeasuringConnections;
                case ConnectionTypes.DriveConfig:
                    return DriveConnections;
                default:
                    break;
            }
            return true;
        }

        public bool IsVisible(IControllerComponent controllerComponent)
        {
            switch (controllerComponent.ComponentType)
            {
                // CIB components stay visible while either fieldbus or fast measuring connections
                // are shown, and are hidden only when both switches are off.
                case "CIB":
                case "CIBsr":
                    if (!FieldbusConnections && !FastMeasuringConnections)
                    {
                        return false;
                    }
                    break;
                // Position tracker and external resolver components follow the drive connections
                // switch alone; any other component type is visible.
                case "PositionTracker":
                case "ExternalResolver":
                    if (!DriveConnections)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }
            return true;
        }
        #endregion Public members

        protected virtual void RaiseChanged()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null reference.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region Private members

        private T GetValue<T> (IDeviceController deviceController, string property, T defaultValue)
        {
            // Falls back to the supplied default when the controller has no stored property of
            // that name.
            if (deviceController.PropertiesRoot.ContainsProperty(property))
            {
                return deviceController.PropertiesRoot.GetValue<T>(property);
            }
            return defaultValue;
        }

        private void SetValue<T>(string property, T value, T defaultValue)
        {
            // Setting a value back to its default removes the stored property, so later reads fall
            // back to the default. Any other value, or a default with nothing stored yet, is
            // written inside a transaction opened on the controller.
            if (Equals(value, defaultValue) && controller.PropertiesRoot.ContainsProperty(property))
            {
                using (var trans = new OsTrans(controller.PropertiesRoot.GetProperty(property)))
                {
                    controller.PropertiesRoot.GetProperty(property).Remove();
                    trans.EndUpdate();
                }
            }
            else
            {
                using (var trans = new OsTrans(controller))
                {
                    controller.PropertiesRoot.SetValue(property, value);
                    trans.EndUpdate();
                }
            }
        }
        #endregion Private members
    }
}
