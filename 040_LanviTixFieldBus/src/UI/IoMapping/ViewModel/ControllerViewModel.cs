/*
 * Wraps a simulation component as a controller entry. The constructor stores the component and
 * hooks its Name property so DisplayValue follows renames. It then derives a key from the
 * component and records whether the application finds a robot for that key. Two instances are
 * equal when their keys match, ignoring case. Dispose removes the Name hook and then disposes the
 * component.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using Caliburn.Micro;
using LanviTix.CellDiagram.Extension;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Extension;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal sealed class ControllerViewModel : PropertyChangedBase, IControllerViewModel
    {
        private string displayValue;

        public ControllerViewModel(IApplication application, ISimComponent simComponent)
        {
            this.SimComponent = simComponent;
            // Must come after SimComponent is assigned, because the subscription reads that
            // property.
            this.SubscribeChangeProperty();
            this.Key = simComponent.CreateKey();
            this.DisplayValue = simComponent.Name;
            // Evaluated once, so IsRobot does not change after construction.
            this.IsRobot = application.GetSimRobotComponent(this.Key) is not null;
        }

        public bool IsRobot { get; }

        public ISimComponent SimComponent { get; }

        public string Key { get; }

        public string DisplayValue
        {
            get => this.displayValue;
            private set
            {
                this.displayValue = value;
                this.NotifyOfPropertyChange(nameof(this.DisplayValue));
            }
        }

        public bool Equals(IControllerViewModel other)
        {
            if ( other is null )
            {
                return false;
            }

            if ( ReferenceEquals(this, other) )
            {
                return true;
            }

            // Example: keys "Ctrl1" and "CTRL1" compare equal.
            return string.Equals(this.Key, other.Key, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Asks the component framework for the UI framework service, reads the active device
        /// controller from its context, and checks that controller. Returns false when the
        /// framework, the service or a device controller is missing.
        /// </summary>
        public bool HasDeviceOrOption(string displayName)
        {
            var framework = IoC.Get<ISyritiaComponentFramework>();

            if ( framework?.GetService(typeof(IUIFramework2)) is IUIFramework2 uiFramework2 )
            {
                // The context is looked up by this fixed name; a value that is not an
                // IDeviceController leads to false.
                var activeDeviceController = uiFramework2.GetContext("BelneVel.ActiveDeviceController").Value;

                if ( activeDeviceController is IDeviceController currentDeviceController )
                {
                    var existsDevice = currentDeviceController.ActiveDevices
                                                              .Any(x => string.Equals(x.DisplayName, displayName,
                                                                  StringComparison.InvariantCultureIgnoreCase));

                    // This test does not use displayName: it is true when any option's parent has
                    // the same name as the active controller, ignoring case.
                    var existsOption = currentDeviceController.Options
                                                              .Any(x => string.Equals(x.Parent.Name,
                                                                  currentDeviceController.Name,
                                                                  StringComparison.InvariantCultureIgnoreCase));


                    return existsDevice || existsOption;
                }
            }

            return false;
        }

        public void Dispose()
        {
            this.UnsubscribeChangeProperty();
            // The hook is removed first, while the component is still usable.
            this.SimComponent?.Dispose();
        }

        /// <summary>
        /// Comes from the component metadata, so it can differ from DisplayValue, which follows the
        /// Name property.
        /// </summary>
        public string SelectionIdentification => this.SimComponent.ComponentMetadata.Name;

        public override bool Equals(object obj)
        {
            if ( ReferenceEquals(this, obj) )
            {
                return true;
            }

            // Objects that are not an IControllerViewModel are never equal to this instance.
            return obj is IControllerViewModel other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            // A null Key hashes to 0.
            return (this.Key != null ? this.Key.GetHashCode() : 0);
        }

        public override string ToString()
        {
            return this.DisplayValue;
        }

        /// <summary>
        /// DisplayValue takes the component's current name.
        /// </summary>
        private void ControllerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any change raised by the Name property, whichever argument it carries.
            this.DisplayValue = this.SimComponent.Name;
        }

        private void SubscribeChangeProperty()
        {
            if ( (this.SimComponent as IPropertyContainer)?.GetProperty("Name") != null )
            {
                // Without a Name property nothing is hooked, and DisplayValue keeps the name read
                // in the constructor.
                this.SimComponent.GetProperty("Name")
                    .PropertyChanged += ControllerViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Like subscribing, this is skipped when the component is not a property container or has
        /// no Name property.
        /// </summary>
        private void UnsubscribeChangeProperty()
        {
            if ( (this.SimComponent as IPropertyContainer)?.GetProperty("Name") is INotifyPropertyChanged nameProperty )
            {
                nameProperty.PropertyChanged -= ControllerViewModel_PropertyChanged;
            }
        }
    }
}
