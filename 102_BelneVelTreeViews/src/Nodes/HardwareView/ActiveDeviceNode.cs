using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.TreeViews.StructureProviders;
using BelneVel.TreeViews.ToolMediator;

namespace BelneVel.TreeViews.Nodes.HardwareView
{
    /// <summary>
    /// Representiert eine Active Device im Structure-Tree.
    /// </summary>
    internal class ActiveDeviceNode : LandaliaTreeBaseNode
    {
        #region Fields


        private readonly IDomainObjectList<IPropertyDescription> metaData;


        #endregion




        #region Construction, Destruction


        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ActiveDeviceNode"/>-Klasse.
        /// </summary>
        /// <param name="activeDevice">Die Active Devices, die dieser Knoten repräsentieren soll</param>
        /// <param name="parentNode">Der den Active Devices übergeordnete Knoten</param>
        public ActiveDeviceNode(IDomainObject activeDevice, NodeObject parentNode)
            : base(activeDevice, parentNode)
        {
            // Metadata is captured once at construction; the ListChanged handler is attached and
            // removed with tag assignment against this same list.
            metaData = DomainObject.PropertiesRoot.MetaData;
        }


        #endregion


        #region Public Properties


		/// <summary>
		/// Liefert oder setzt den Anzeigename des Knotens.
		/// </summary>
		/// <value>Der Anzeigename des Knotens.</value>
		public override string DisplayName
		{
			get
			{
				string displayName = DomainObject.GetCustomDisplayName(true);

				// Wenn es eine Debug-Version ist und es sich um einen 
				// komplexen Roboter handelt, wird die Anzahl der in diesem
				// Roboter verwendeten Nodes angezeigt.
				return Provider.DevelopmentEnvironment && Object is IKinematicMachine
					? string.Format("{0} - {1} Node(s)", displayName, ((IKinematicMachine)Object).KinematicNodes.Count)
					: displayName;
			}
			set
			{
                IKinematicMachine machine = Object as IKinematicMachine;
                // Allowed name length depends on machine kind and controller firmware; a
                // non-machine device uses 39.
                int maxLength = GetMaxLength(machine);
                // The name is stored only when validation passes; otherwise a message box is shown
                // and the old name stays.
                if (KrlStringValidation.ValidateAndShowMessageBox(GetType(), value, 1, maxLength,
                    machine != null ? new object[] { machine.KinematikType } : new object[0]))
                {
                    base.DisplayName = value;
                }
			}
		}


        /// <summary>
        /// Liefert das ActiveDevice des Knoten.
        /// </summary>
        public IActiveDevice DomainObject
        {
            get { return Object as IActiveDevice; }
        }


        /// <summary>
        /// Liefert den editierbaren Anzeigename des Knotens.
        /// </summary>
        /// <value>Der editierbaren Anzeigename des Knotens.</value>
        public override string EditableDisplayName
        {
            get { return DefaultNameAttribute.GetValue(DomainObject, CultureInfo.CurrentUICulture); }
        }


        /// <summary>
        /// Liefert den Baum des Struktur-Views, welcher dieses Objekt repräsentiert.
        /// </summary>
        public HardwareViewProvider Provider
        {
            get { return base.Provider as HardwareViewProvider; }
        }


        /// <summary>
        /// Liefert den Tooltip dieses Knotens zurück.
        /// </summary>
        public override string ToolTipText
        {
            get { return string.Empty; }
        }


        #endregion




        #region Public Methods


        /// <summary>
        /// Fügte ein Objekt aus der Zwischenablage als Nachfolger in den Baum ein.
        /// </summary>
        /// <param name="dataObject">Ein Objekt der Zwischenablage</param>
        /// <param name="index">Position des Knotens</param>
        public override void Add(IDataObject dataObject, int index)
        {
            if (!CanAdd(dataObject, index))
                return;

            var descriptors = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
            // StartTransactionIf returns whether this call opened the transaction, so commit or
            // rollback only close it when it was opened here.
            var isTransactionStartedHere = Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("AddDeviceInterface");
            try
            {
                foreach (var descriptor in descriptors)
                {
					IDeviceInterface deviceInterface = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IDeviceInterface;
					if (deviceInterface != null && Provider.ObjectStore.DomainObjectManager.IsProjectObject(deviceInterface))
					{
						// Interfaces carrying a PLC project are silently skipped when the
						// controller already has a PLC device, matching the refusal in CanAdd.
						if (!String.IsNullOrEmpty(deviceInterface.PLCProjectName) && 
							DomainObject.Controller.ActiveDevices.Any(activeDevice => activeDevice.IsPLCDevice()))
							continue;

						DomainObject.DeviceInterfaces.Add(deviceInterface);
					}
                }

                Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(isTransactionStartedHere);
            }
            catch (Exception e)
            {
                // Errors roll back all interfaces added in this call and are logged, not rethrown.
                Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction(isTransactionStartedHere);
                DebugLogger.WriteError(e);
            }
        }


        /// <summary>
        /// Liefert, ob die Objekte in der Zwischenablage als Nachfolger im Structure-Tree eingebunden
        /// werden können.
        /// </summary>
        /// <param name="dataObject">Drop-Objekt</param>
        /// <param name="index">Position des Knotens</param>
        /// <returns>true, wenn Knoten eingehängt werden kann, andernfalls false.</returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
			// PROCONOS nicht hinzufügen wenn das PROCONOS Catalog-Projektoption gesetzt ist.
			if (DomainObject.Controller == null ||
				DomainObject.Controller.ContainsProperty("MP"))
                return false;
            // Alle abgelegten Knoten müssen DeviceInterfaces des Projekts sein
            var descriptors = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

            // A null drop list refuses; every dropped object must be a device interface of the
            // project, so one foreign object rejects the whole drop.
            if (descriptors != null)
            {
                foreach (var descriptor in descriptors)
                {
					IDeviceInterface deviceInterface = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IDeviceInterface;
					if (deviceInterface == null || !Provider.ObjectStore.DomainObjectManager.IsProjectObject(deviceInterface))
					{
						return false;
					}

					// Wenn von der DeviceInterface noch ein PLC-Project vorhanden ist, darf kein
					// weiteres mehr hinzugefuegt werden.
					if (!String.IsNullOrEmpty(deviceInterface.PLCProjectName) &&
						DomainObject.Controller.ActiveDevices.Any(activeDevice => activeDevice.IsPLCDevice()))
					{
						return false;
					}
                }
            }
            else
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Liefert, ob das Löschen des Knotens erlaubt ist.
        /// </summary>
        /// <returns>true falls das Löschen erlaubt ist, ansonsten false.</returns>
        public override bool CanDelete()
        {
            // A PLC device can be deleted only when its controller is the one the tool mediator
            // has active; other devices always can.
            return !DomainObject.IsPLCDevice() || Equals(DomainObject.Controller, ToolMediatorComponent.ActiveDeviceController);
        }


        /// <summary>
        /// Liefert, ob das Objekt in der Zwischenablage als Nachfolger im Structure-Tree
        /// oder anders innerhalb des Modells verschoben werden kann.
        /// </summary>
        /// <param name="dataObject">Drop-Objekt</param>
        /// <param name="index">Position des Knotens</param>
        /// <returns>true, wenn Knoten verschoben werden kann, andernfalls false.</returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            IKinematicMachine targetMachine = DomainObject as IKinematicMachine;
            if (targetMachine != null)
            {
                // Abgelegtes robotersystem holen
                ObjectDescriptor[] descriptors = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

                // Exactly one dropped machine is accepted; a null or multi-object drop refuses.
                if (descriptors == null || descriptors.Length != 1)
                    return false;

                ObjectDescriptor descriptor = descriptors[0];
                IKinematicMachine droppedMachine = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IKinematicMachine;

                return Provider.DragAndDropCompareCommandInfo.GetCommandState(null, null, droppedMachine, targetMachine) == CommandStates.Enabled;
            }

            return false;
        }


        /// <summary>
        /// Verschiebt das Objekt in der Zwischenablage als Nachfolger im Structure-Tree.
        /// </summary>
        /// <param name="dataObject">Drop-Objekt</param>
        /// <param name="index">Position des Knotens </param>
        public override void Move(IDataObject dataObject, int index)
        {
            IKinematicMachine targetMachine = DomainObject as IKinematicMachine;
            if (targetMachine != null)
            {
                // Abgelegtes Robotersystem holen
                ObjectDescriptor[] descriptors = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

                // Relies on CanMove having run first; a null list here would throw.
                if (descriptors.Length > 1)
                    return;

                ObjectDescriptor descriptor = descriptors[0];
                IKinematicMachine droppedMachine = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IKinematicMachine;
                // The clipboard object is resolved by path to the instance in the model so the
                // command works on the live machine.
                IKinematicMachine droppedMachineInModel = Provider.ObjectStore.DomainObjectManager
                    .GetDomainObject(droppedMachine.AbsolutePath()) as IKinematicMachine;

                Command command = Provider.DragAndDropCompareCommandInfo.Command;

                if (command.GetCommandState(null, targetMachine, droppedMachineInModel) == CommandStates.Enabled)
                {
                    command.Execute(null, targetMachine, droppedMachineInModel);
                    var changeArchiveObjectCommand = command as IChangeArchiveObjectCommand;
                    // When the command changed the archive object, the undo stack is marked to be
                    // cleared.
                    ClearUndoStack = changeArchiveObjectCommand != null && changeArchiveObjectCommand.Changed;
                }
            }
        }


        #endregion




        #region Private Methods


        /// <summary>
        /// Behandelt das Assignieren eines DomainObjects an diesen Knoten.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            if (metaData != null)
            {
                metaData.ListChanged += OnMetaDataChanged;
            }

            base.OnAssignedToTag();
        }


        /// <summary>
        /// Behandelt das Entfernen der Assignierung des DomainObjects von diesem Knoten.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            if (metaData != null)
            {
                metaData.ListChanged -= OnMetaDataChanged;
            }

            base.OnUnassignedFromTag();
        }


        /// <summary>
        /// Aktualisiert die innere Liste der Knoten, die direkt in diesem Knoten hängen.
        /// </summary>
        protected override void UpdateInnerList()
        {
            // Groups take precedence over multi-transformation end nodes, which take precedence
            // over the plain node list; only one of the three kinds is ever shown.
            InnerList.Clear();

            IKinematicMachine theKinematicMachine = DomainObject as IKinematicMachine;

            // Devices that are not kinematic machines have no children.
            if (theKinematicMachine == null)
                return;

            IDomainObjectList<IKinematicNodeGroup> kinematicNodeGroups = theKinematicMachine.KinematicNodeGroups;

            if (kinematicNodeGroups.Count > 0)
            {
                foreach (IKinematicNodeGroup kinematicNodeGroup in kinematicNodeGroups)
                {
                    if (Provider.AccessRightsManager.IsVisible(kinematicNodeGroup))
                    {
                        InnerList.Add(new KinematicNodeGroupNode(kinematicNodeGroup, this));
                    }
                }
            }
            else if (theKinematicMachine.IsMultiTrafoKinematic())
            {
                foreach (IKinematicNode endNode in theKinematicMachine.GetEndNodes())
                {
                    if (Provider.AccessRightsManager.IsVisible(endNode))
                    {
                        InnerList.Add(new MultiTrafoGroupNode(endNode, this));
                    }
                }
            }
            else
            {
                foreach (IKinematicNode node in theKinematicMachine.KinematicNodes)
                {
                    if (Provider.AccessRightsManager.IsVisible(node))
                    {
                        InnerList.Add(new KinematicNodeNode(node, this));
                    }
                }
            }

            base.UpdateInnerList();
        }


        private void OnMetaDataChanged(object sender, ListChangedEventArgs args)
        {
            IEnumerable<IPropertyDescription> theMetaData = sender as IEnumerable<IPropertyDescription>;

            // Only an item change of the "AdditionalTreeName" metadata, compared ignoring case,
            // refreshes the label; adds and removals are ignored.
            if (theMetaData != null && args.ListChangedType == ListChangedType.ItemChanged)
            {
                IPropertyDescription metaData = theMetaData.ElementAtOrDefault(args.NewIndex);

                if (metaData != null && metaData.SimpleName().Equals("AdditionalTreeName", StringComparison.InvariantCultureIgnoreCase))
                {
                    OnPropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
                }
            }
        }

        private static int GetMaxLength(IKinematicMachine machine)
        {
            if (machine != null)
            {
                if (machine.KinematikType != KinematicTypeEnum.Robot)
                {
                    // A null controller passes a null firmware version into the length lookup.
                    return MachineConstants.GetMaxExternalKinematicNameLength(machine.Controller?.GetFirmwareVersion());
                }
                else
                {
                    return MachineConstants.GetMaxRobotNameLength(machine.Controller?.GetFirmwareVersion());
                }
            }
            else
            {
                return 39;
            }
        }


        #endregion
    }
}
