/*
 * Collects the robot kinematic machines among the active devices and exposes the selected one as a
 * VMKinematicMachine child view model. OnConnected subscribes to object store changes and then
 * runs Update. Update chooses the device controller by Environment: a UI framework context for
 * WorkVisual, or the local controller from IAtomsServices for SmartHMI. It then refills Kinematics
 * and resets the selection. When a kinematic machine is added to or removed from the store, the
 * same refresh runs. OnDisconnecting unsubscribes and drops the list, and services are looked up
 * on first use and cached.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfig.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace BelneVel.MadaConfig
{
    /// <summary>
    /// VM for machine parameter
    /// </summary>
    public class VMMadaEditorBase : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Overwritten on every WorkVisual or SmartHMI Update from that environment's source.
        /// </summary>
        private IDeviceController activeDeviceController;
        private IAtomsServices atomsServices;
        private ObservableCollection<IKinematicMachine> kinematics;
        private IObjectStore objectStore;
        private int selectedIndex;
        private IUIFramework2 uiFramework;
        /// <summary>
        /// While the value is Unknown, Update matches neither case, so it empties Kinematics and
        /// sets the selection to -1.
        /// </summary>
        private CurrentEnvironment environment = CurrentEnvironment.Unknown;

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VMMadaEditorBase"/> class.
        /// </summary>
        public VMMadaEditorBase()
          : base("MadaConfig")
        {
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets the language used for display serialized values.
        /// </summary>
        public static CultureInfo CurrentLanguage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the number format.
        /// </summary>
        /// <value>
        /// The nummer format.
        /// </value>
        public static NumberFormatInfo NumberFormat { get; protected set; }

        public CurrentEnvironment Environment
        {
            get
            {
                return this.environment;
            }

            set
            {
                this.environment = value;
            }
        }

        /// <summary>
        /// Gets the kinematics.
        /// </summary>
        /// <value>
        /// The kinematics.
        /// </value>
        public ObservableCollection<IKinematicMachine> Kinematics
        {
            get
            {
                // Created on first read. After OnDisconnecting nulls the field, the next read
                // yields a fresh empty collection.
                return kinematics ?? (kinematics = new ObservableCollection<IKinematicMachine>());
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>
        /// The index of the selected.
        /// </value>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                // The equality check stops repeated sets from raising events. VMKinematicMachine
                // is announced too because its value depends on the index.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    FirePropertyChanged("SelectedIndex");
                    FirePropertyChanged("VMKinematicMachine");
                }
            }
        }

        /// <summary>
        /// Gets the VM kinematic machine.
        /// </summary>
        /// <value>
        /// The VM kinematic machine.
        /// </value>
        public VMKinematicMachine VMKinematicMachine
        {
            get
            {
                // Reads the field rather than the Kinematics property, so no collection is created
                // here. An index of -1 or one past the end returns null, for example Count 2 with
                // index 2.
                if (this.selectedIndex >= 0 && this.kinematics != null && this.kinematics.Count > this.selectedIndex)
                {
                    // Each read builds a new child view model. It passes the objectStore field,
                    // which is filled once ObjectStore has been read, as OnConnected does.
                    return new VMKinematicMachine(this, this.kinematics[this.selectedIndex], objectStore, this.Site);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        /// <value>
        /// The atoms services.
        /// </value>
        internal IAtomsServices AtomsServices
        {
            get
            {
                // Uses the throwing generic lookup, so a missing IAtomsServices raises
                // ServiceNotFoundException instead of caching null.
                return atomsServices ?? (atomsServices = GetService<IAtomsServices>());
            }
        }

        /// <summary>
        /// Gets the object store.
        /// </summary>
        /// <value>
        /// The object store.
        /// </value>
        internal IObjectStore ObjectStore
        {
            // Uses the non-generic lookup with an as-cast, so a missing store leaves the field
            // null and the lookup repeats on the next read.
            get { return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        #endregion

        #region methods

        public void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            var update = false;
            // A refresh happens only when some created or removed domain object has
            // IKinematicMachine as its interface type. Changes to existing objects do not trigger
            // one.
            if (e.CreatedDomainObjects.Count > 0)
            {
                if (e.CreatedDomainObjects.FirstOrDefault(p => p.InterfaceType == typeof(IKinematicMachine)) != null)
                {
                    update = true;
                }
            }

            if (e.RemovedDomainObjects.Count > 0)
            {
                if (e.RemovedDomainObjects.FirstOrDefault(p => p.InterfaceType == typeof(IKinematicMachine)) != null)
                {
                    update = true;
                }
            }

            if (update)
            {
                // Set directly without notification. Update overwrites it and then raises the
                // property events.
                this.selectedIndex = -1;
                Update();
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {
            List<IKinematicMachine> kins = new List<IKinematicMachine>();
            switch (this.Environment)
            {
                case CurrentEnvironment.WorkVisual:
                    // Resolved once and kept. GetService<T> throws if the UI framework is
                    // unavailable.
                    if (this.uiFramework == null)
                    {
                        this.uiFramework = this.GetService<IUIFramework2>();
                    }

                    // The controller is read from the named UI context on every update. A missing
                    // value, or one that is not an IDeviceController, leaves the list empty.
                    this.activeDeviceController = this.uiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
                    if (this.activeDeviceController != null)
                    {
                        foreach (var device in this.activeDeviceController.ActiveDevices)
                        {
                            if (device is IKinematicMachine)
                            {
                                // Only machines whose KinematikType is Robot are listed; all other
                                // kinematic types are skipped.
                                if (((IKinematicMachine)device).KinematikType == KinematicTypeEnum.Robot)
                                {
                                    kins.Add(device as IKinematicMachine);
                                }
                            }
                        }
                    }

                    break;

                case CurrentEnvironment.SmartHMI:
                    // Here the controller comes from IAtomsServices, which is resolved on first
                    // use.
                    this.activeDeviceController = this.AtomsServices.LocalDeviceController;

                    foreach (var device in this.activeDeviceController.ActiveDevices)
                    {
                        if (device is IKinematicMachine)
                        {
                            if (((IKinematicMachine)device).KinematikType == KinematicTypeEnum.Robot)
                            {
                                kins.Add(device as IKinematicMachine);
                            }
                        }
                    }

                    break;
            }

            // The existing collection is cleared and refilled in place, so bound views keep the
            // same instance and see each change.
            this.Kinematics.Clear();
            foreach (var km in kins)
            {
                this.Kinematics.Add(km);
            }

            // Independent of the earlier choice, the selection becomes the first robot, or -1 when
            // there are none.
            if (this.Kinematics.Count > 0)
            {
                this.selectedIndex = 0;
            }
            else
            {
                this.selectedIndex = -1;
            }

            FirePropertyChanged("Kinematics");
            FirePropertyChanged("VMKinematicMachine");
        }

        protected override void OnConnected()
        {
            // Subscribing before the first Update means later adds and removes refresh the list.
            // Reading ObjectStore here also caches the store that child view models get.
            this.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
            this.Update();

            base.OnConnected();
        }

        protected override void OnDisconnecting()
        {
            this.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;
            // With the field null, VMKinematicMachine returns null until Update runs again.
            kinematics = null;
            base.OnDisconnecting();
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private T GetService<T>() where T : class
        {
            var serviceType = typeof(T);
            // Only interface types are accepted, and a class type throws before any lookup. The
            // hard cast below throws InvalidCastException if the service found is not a T.
            if (!serviceType.IsInterface)
            {
                throw new InvalidOperationException();
            }

            var toolManager = (T)GetService(serviceType);

            if (toolManager == null)
            {
                throw new ServiceNotFoundException();
            }

            return toolManager;
        }

        #endregion
    }
}
