/*
 * Presents one kinematic node and its joint to an editing view. Machine-data parameters are looked
 * up by name in the joint's MachineData and exposed as typed properties, converted with the
 * invariant culture; other properties read and write the joint or node directly. The constructor
 * resolves and subscribes to the parameters in InitMadaParameters, then fills the filter, drive
 * and waggon-driver collections in UpdateLists, which runs again whenever a list parameter reports
 * a change. Parameter and joint change events are passed on as PropertyChanged, named after the
 * parameter or the joint's property. The add commands insert new parameter groups inside store
 * transactions, and Dispose detaches the handlers attached during construction.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfig.FileModel.KRCAxes;
using BelneVel.MadaConfig.FileModel.NGAxis;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// The members domainObject, objectStore, ParentEditorViewModel, FirePropertyChanged and
    /// Dispose(bool) are not declared in this class and are reached through the VMChild hierarchy.
    /// </summary>
    public class VMKinematicNodeJoint : VMChild
    {
        #region Properties

        /// <summary>
        /// Key of the dynamic property on the node that backs VcmParameterId. The getter checks for
        /// it with ContainsProperty before reading, and the setter passes it to CreateProperty.
        /// </summary>
        private const string VcmParameterIdString = "VcmParameterId";

        /// <summary>
        /// Backing fields for the command properties. Each getter builds its RelayCommand on first
        /// access and returns that same instance afterwards, so every binding shares one command
        /// object.
        /// </summary>
        private RelayCommand addPostFilterCommand;
        private RelayCommand addPreFilterCommand;
        private RelayCommand addWaggonDriverInterfaceCommand;
        /// <summary>
        /// Machine-data parameters resolved once by name in InitMadaParameters and kept for the
        /// life of the view model. The typed properties read and write ParameterValue through these
        /// references. Most of them are also subscribed to MadaParamObjectChanged until Dispose.
        /// </summary>
        private IMadaParameter apoDisPtp;
        private IMadaParameter axisDir;
        private IMadaParameter axisDriveType;
        private IMadaParameter axisJerk;
        private IMadaParameter controlType;
        private IMadaParameter delayActValue;
        private IMadaParameter delayCmdValue;
        private IMadaParameter inPosMa;
        private IMadaParameter incExtAx;
        private IMadaParameter inversionPosition;
        private IMadaParameter inversionTorque;
        private IMadaParameter inversionVelocity;
        private IMadaParameter jerkMa;
        private IMadaParameter lEmtMax;
        private IMadaParameter mames;
        private IMadaParameter messageDisable;
        /// <summary>
        /// The three list parameters (pre filters, post filters, waggon driver interfaces) stay
        /// null when the machine data has no such entry. InitMadaParameters, UpdateLists, Dispose
        /// and the waggon command check them for null, and they are wired to ListsObjectChanged
        /// rather than MadaParamObjectChanged.
        /// </summary>
        private IMadaParameter postFiltersPararm;
        private IMadaParameter preFiltersParam;
        private IMadaParameter ratMotAx;
        private IMadaParameter redAccAxc;
        private IMadaParameter redAccEmx;
        private IMadaParameter redAccOv;
        private IMadaParameter redVelAxc;
        private IMadaParameter softNEnd;
        private IMadaParameter softPEnd;
        private IMadaParameter velAxJus;
        private IMadaParameter velAxisMa;
        private IMadaParameter waggonDriverInterfacesParam;

        /// <summary>
        /// Initializes a new instance of the <see cref="VMKinematicNodeJoint"/> class.
        /// </summary>
        /// <param name="kinematicNode">The kinematic node.</param>
        /// <param name="objectStore">The object store.</param>
        public VMKinematicNodeJoint(IKinematicNode kinematicNode, IObjectStore objectStore)
            : this(null, kinematicNode, objectStore)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VMKinematicNodeJoint"/> class.
        /// </summary>
        /// <param name="parentEditorViewModel">The parent editor view model.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        public VMKinematicNodeJoint(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject, IObjectStore objectStore)
            : base(parentEditorViewModel, domainObject, objectStore)
        {
            // Wraps the first geometric state of the node as the "Offset" frame, so the node needs
            // at least one entry in GeometricStates when this view model is built.
            this.GeometricStateOrigin = new VMFrame("Offset", this.DomainKinematicNode.GeometricStates[0], objectStore);
            // The four collections are created before InitMadaParameters and UpdateLists run,
            // because UpdateLists calls Clear on each of them and would throw on a null
            // collection.
            this.PreFilters = new ObservableCollection<VMControlParameter>();
            this.PostFilters = new ObservableCollection<VMControlParameter>();
            this.Drives = new ObservableCollection<VMDrive>();
            this.WaggonDriverInterfaces = new ObservableCollection<VMWaggonDriverInterface>();

            // Order matters: InitMadaParameters assigns the list-parameter fields that UpdateLists
            // reads. If UpdateLists ran first, those fields would still be null and the filter and
            // interface collections would stay empty.
            this.InitMadaParameters();
            this.UpdateLists();

            // Passes on each property change of the joint under the same name. Dispose removes
            // this handler again, so the joint's event no longer holds a reference to this view
            // model afterwards.
            this.DomainKinematicJoint.PropertyChanged += this.DomainKinematicJointPropertyChanged;
        }

        

        #endregion

        #region Commands

        public ICommand AddPostFilterCommand
        {
            get
            {
                if(this.addPostFilterCommand == null)
                {
                    // The command parameter p is ignored, and so is the null that the execute
                    // method returns.
                    this.addPostFilterCommand = new RelayCommand(p => { this.AddPostFilterCommandExcecute(); });
                }
                return this.addPostFilterCommand;
            }
        }
        public ICommand AddPreFilterCommand
        {
            get
            {
                if(this.addPreFilterCommand == null)
                {
                    // Same lazy pattern as AddPostFilterCommand, targeting the pre-filter list
                    // parameter.
                    this.addPreFilterCommand = new RelayCommand(p => { this.AddPreFilterCommandExcecute(); });
                }
                return this.addPreFilterCommand;
            }
        }
        public ICommand AddWaggonDriverInterfaceCommand
        {
            get
            {
                if(this.addWaggonDriverInterfaceCommand == null)
                {
                    // Same lazy pattern; the execute method itself checks whether the waggon
                    // driver interface list exists.
                    this.addWaggonDriverInterfaceCommand = new RelayCommand(p => { this.AddWaggonDriverInterfaceCommandExcecute(); });
                }
                return this.addWaggonDriverInterfaceCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path detaches handlers. It mirrors the subscriptions made in the
            // constructor and InitMadaParameters, so no parameter calls back into a disposed view
            // model.
            if(disposing)
            {
                this.DomainKinematicJoint.PropertyChanged -= this.DomainKinematicJointPropertyChanged;
                this.mames.ObjectChanged -= this.MadaParamObjectChanged;
                this.ratMotAx.ObjectChanged -= this.MadaParamObjectChanged;
                this.velAxisMa.ObjectChanged -= this.MadaParamObjectChanged;
                this.redVelAxc.ObjectChanged -= this.MadaParamObjectChanged;
                this.redAccAxc.ObjectChanged -= this.MadaParamObjectChanged;
                this.redAccOv.ObjectChanged -= this.MadaParamObjectChanged;
                this.redAccEmx.ObjectChanged -= this.MadaParamObjectChanged;
                this.velAxJus.ObjectChanged -= this.MadaParamObjectChanged;
                this.lEmtMax.ObjectChanged -= this.MadaParamObjectChanged;
                this.apoDisPtp.ObjectChanged -= this.MadaParamObjectChanged;
                this.jerkMa.ObjectChanged -= this.MadaParamObjectChanged;
                this.inPosMa.ObjectChanged -= this.MadaParamObjectChanged;
                this.axisDir.ObjectChanged -= this.MadaParamObjectChanged;
                this.incExtAx.ObjectChanged -= this.MadaParamObjectChanged;
                this.axisJerk.ObjectChanged -= this.MadaParamObjectChanged;
                this.controlType.ObjectChanged -= this.MadaParamObjectChanged;
                // The list parameters were subscribed only when found, so the same null checks are
                // repeated before detaching.
                if(this.preFiltersParam != null)
                {
                    this.preFiltersParam.ObjectChanged -= this.ListsObjectChanged;
                }
                if(this.postFiltersPararm != null)
                {
                    this.postFiltersPararm.ObjectChanged -= this.ListsObjectChanged;
                }
                if(this.waggonDriverInterfacesParam != null)
                {
                    this.waggonDriverInterfacesParam.ObjectChanged -= this.ListsObjectChanged;
                }
                this.axisDriveType.ObjectChanged -= this.MadaParamObjectChanged;
                this.messageDisable.ObjectChanged -= this.MadaParamObjectChanged;
                this.inversionPosition.ObjectChanged -= this.MadaParamObjectChanged;
                this.inversionVelocity.ObjectChanged -= this.MadaParamObjectChanged;
                this.inversionTorque.ObjectChanged -= this.MadaParamObjectChanged;
                this.delayActValue.ObjectChanged -= this.MadaParamObjectChanged;
                this.delayCmdValue.ObjectChanged -= this.MadaParamObjectChanged;
            }

            // The base class disposal runs last, after every handler attached by this class has
            // been removed.
            base.Dispose(disposing);
        }
        private object AddPostFilterCommandExcecute()
        {
            // The flag returned by StartTransactionIf is passed unchanged to CommitTransaction or
            // RollbackTransaction, so the end of the transaction is paired with what this call
            // started.
            bool startTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Add post filter.");
            try
            {
                // Builds a group parameter named PostFilter holding two string sub-parameters, ID
                // and ConfigFile, all tagged with the PostFilters group. Unlike the pre-filter
                // command, no ParameterValue is assigned to any of them here.
                IMadaParameter madaParameterGroup = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameterGroup.DisplayName = "PostFilter";
                madaParameterGroup.ParameterName = "PostFilter";
                madaParameterGroup.ParameterUnit = string.Empty;
                madaParameterGroup.ParameterValueType = MadaParameterType.String;
                madaParameterGroup.ParameterGroup = "PostFilters";

                IMadaParameter madaParameter1 = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameter1.DisplayName = "ID";
                madaParameter1.ParameterName = "ID";
                madaParameter1.ParameterUnit = string.Empty;
                madaParameter1.ParameterValueType = MadaParameterType.String;
                madaParameter1.ParameterGroup = "PostFilters";

                IMadaParameter madaParameter2 = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameter2.DisplayName = "ConfigFile";
                madaParameter2.ParameterName = "ConfigFile";
                madaParameter2.ParameterUnit = string.Empty;
                madaParameter2.ParameterValueType = MadaParameterType.String;
                madaParameter2.ParameterGroup = "PostFilters";

                // The children are attached to the group before the group is attached to the list,
                // so the list receives a complete entry in a single Add.
                madaParameterGroup.SubParameters.Add(madaParameter1);
                madaParameterGroup.SubParameters.Add(madaParameter2);

                // postFiltersPararm is used here without a null check. If the machine data had no
                // PostFilters entry, the exception raised by this line lands in the catch block
                // below, which logs it and rolls the transaction back.
                this.postFiltersPararm.SubParameters.Add(madaParameterGroup);

                // The view's PostFilters collection is not touched here. It is refreshed only
                // through UpdateLists, which ListsObjectChanged calls when the list parameter
                // raises ObjectChanged.
                this.objectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
            }
            catch(Exception ex)
            {
                // Any exception from creating or attaching the parameters is logged and the
                // transaction rolled back. The method returns null on both paths, and the command
                // lambda discards that value.
                DebugLogger.WriteError(ex);
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
            }
            return null;
        }
        private object AddPreFilterCommandExcecute()
        {
            bool startTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Add pre filter.");
            try
            {
                // Same shape as the post-filter group, but ID starts as the integer 0 and
                // ConfigFile as an empty string, even though both are typed String. The group goes
                // into the PreFilters list.
                IMadaParameter madaParameterGroup = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameterGroup.DisplayName = "PreFilter";
                madaParameterGroup.ParameterName = "PreFilter";
                madaParameterGroup.ParameterUnit = string.Empty;
                madaParameterGroup.ParameterValueType = MadaParameterType.String;
                madaParameterGroup.ParameterGroup = "PreFilters";

                IMadaParameter madaParameter1 = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameter1.DisplayName = "ID";
                madaParameter1.ParameterName = "ID";
                madaParameter1.ParameterValue = 0;
                madaParameter1.ParameterUnit = string.Empty;
                madaParameter1.ParameterValueType = MadaParameterType.String;
                madaParameter1.ParameterGroup = "PreFilters";

                IMadaParameter madaParameter2 = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                madaParameter2.DisplayName = "ConfigFile";
                madaParameter2.ParameterName = "ConfigFile";
                madaParameter2.ParameterValue = string.Empty;
                madaParameter2.ParameterUnit = string.Empty;
                madaParameter2.ParameterValueType = MadaParameterType.String;
                madaParameter2.ParameterGroup = "PreFilters";

                madaParameterGroup.SubParameters.Add(madaParameter1);
                madaParameterGroup.SubParameters.Add(madaParameter2);

                // As in the post-filter command, the list parameter is not null-checked here, so a
                // missing PreFilters entry ends in the catch block with a rollback.
                this.preFiltersParam.SubParameters.Add(madaParameterGroup);

                this.objectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
            }
            catch(Exception ex)
            {
                DebugLogger.WriteError(ex);
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
            }
            return null;
        }
        private object AddWaggonDriverInterfaceCommandExcecute()
        {
            // Unlike the filter commands, this one checks its list parameter first. When the list
            // is missing, it reports an error through MessageLogger and never opens a transaction.
            if(this.waggonDriverInterfacesParam != null)
            {
                bool startTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Add waggon driver interface.");
                try
                {
                    // CreateMadaParameter appends the new group to the interface list itself and
                    // returns it, so the four children below go straight into the group's
                    // SubParameters.
                    IMadaParameter madaParameterGroup = this.CreateMadaParameter(this.waggonDriverInterfacesParam.SubParameters, "NewInterface");
                    // Each child gets only a name, a display name and a value, with no unit, value
                    // type or group, unlike the filter entries. The values are the boxed literals
                    // false, true, 0 and 2, so Channel and Index are stored as int.
                    this.CreateMadaParameter(madaParameterGroup.SubParameters, "Active", false);
                    this.CreateMadaParameter(madaParameterGroup.SubParameters, "Calculated", true);
                    this.CreateMadaParameter(madaParameterGroup.SubParameters, "Channel", 0); // uint
                    this.CreateMadaParameter(madaParameterGroup.SubParameters, "Index", 2); // uint, min 2

                    this.objectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
                }
                catch(Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    this.objectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
                }
            }
            else
            {
                // Passes a category, a text key and a resource location to MessageLogger; nothing
                // is written to the object store on this path.
                MessageLogger.WriteError("General", "TxtErrorWaggonDriverInterfacesIsNull", "BelneVel.CatalogEditorElementEditor.CommonResources");
            }
            return null;
        }
        /// <summary>
        /// Creates a parameter in the object store, uses parameterName for both DisplayName and
        /// ParameterName, sets the optional value and appends the parameter to parameterList. When
        /// parameterList is null it creates nothing and returns null. It opens no transaction
        /// itself; both callers in this class wrap it in one.
        /// </summary>
        private IMadaParameter CreateMadaParameter(IDomainObjectList<IMadaParameter> parameterList, string parameterName, object parameterValue = null)
        {
            IMadaParameter madaParameter = null;

            if(parameterList != null)
            {
                IMadaParameter newMadaParameter = (IMadaParameter)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                newMadaParameter.DisplayName = parameterName;
                newMadaParameter.ParameterName = parameterName;
                newMadaParameter.ParameterValue = parameterValue;

                parameterList.Add(newMadaParameter);

                madaParameter = newMadaParameter;
            }

            return madaParameter;
        }
        /// <summary>
        /// Forwards the joint's property name unchanged. For example, when the joint reports
        /// MaxAcceleration, bindings to this class's MaxAcceleration refresh, because the two names
        /// match.
        /// </summary>
        private void DomainKinematicJointPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(e.PropertyName);
        }
        /// <summary>
        /// Inits the mada parameters.
        /// </summary>
        private void InitMadaParameters()
        {
            // Parameters that should enhance prototype even it's not yet defined

            this.softPEnd = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "SoftPEnd");

            // SoftPEnd and SoftNEnd are never subscribed to MadaParamObjectChanged, so changes to
            // them raise no PropertyChanged from this class.
            this.softNEnd = this.GetMadaParameter(this.DomainKinematicJoint.MachineData, "SoftNEnd");

            // Only the missing one of the two limits is created, with defaults 1000.0 and -1000.0,
            // and both creations share one OsTrans on the joint. For example, if only SoftNEnd is
            // absent, SoftPEnd keeps its stored value and a new SoftNEnd of -1000.0 is appended to
            // MachineData.
            if( this.softPEnd == null || this.softNEnd == null )
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    if(this.softPEnd == null)
                    {
                        this.softPEnd = this.CreateMadaParameter(this.DomainKinematicJoint.MachineData, "SoftPEnd", 1000.0);
                    }
                    if(this.softNEnd == null)
                    {
                        this.softNEnd = this.CreateMadaParameter(this.DomainKinematicJoint.MachineData, "SoftNEnd", -1000.0);
                    }
                    // EndUpdate is called as the last step inside the using block, before the
                    // OsTrans is disposed. Every OsTrans block in this class follows this pairing.
                    trans.EndUpdate();
                }
            }

            // From here on, each parameter is subscribed right after lookup without a null check,
            // so the machine data must contain each of these names. The matching detach list is in
            // Dispose.
            this.mames = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "Mames");
            this.mames.ObjectChanged += this.MadaParamObjectChanged;

            this.ratMotAx = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "RatMotAx");
            this.ratMotAx.ObjectChanged += this.MadaParamObjectChanged;

            this.velAxisMa = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "VelAxisMa");
            this.velAxisMa.ObjectChanged += this.MadaParamObjectChanged;

            this.redVelAxc = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "RedVelAxc");
            this.redVelAxc.ObjectChanged += this.MadaParamObjectChanged;

            this.redAccAxc = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "RedAccAxc");
            this.redAccAxc.ObjectChanged += this.MadaParamObjectChanged;

            this.redAccOv = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "RedAccOv");
            this.redAccOv.ObjectChanged += this.MadaParamObjectChanged;

            this.redAccEmx = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "RedAccEmx");
            this.redAccEmx.ObjectChanged += this.MadaParamObjectChanged;

            this.velAxJus = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "VelAxJus");
            this.velAxJus.ObjectChanged += this.MadaParamObjectChanged;

            this.lEmtMax = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "LEmtMax");
            this.lEmtMax.ObjectChanged += this.MadaParamObjectChanged;

            this.apoDisPtp = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "ApoDisPtp");
            this.apoDisPtp.ObjectChanged += this.MadaParamObjectChanged;

            this.jerkMa = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "JerkMa");
            this.jerkMa.ObjectChanged += this.MadaParamObjectChanged;

            this.inPosMa = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "InPosMa");
            this.inPosMa.ObjectChanged += this.MadaParamObjectChanged;

            this.axisDir = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "AxisDir");
            this.axisDir.ObjectChanged += this.MadaParamObjectChanged;

            this.incExtAx = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "IncExtAx");
            this.incExtAx.ObjectChanged += this.MadaParamObjectChanged;

            this.axisJerk = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "AxisJerk");
            this.axisJerk.ObjectChanged += this.MadaParamObjectChanged;

            this.controlType = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "ControlType");
            this.controlType.ObjectChanged += this.MadaParamObjectChanged;

            // The list parameters are optional. Each is subscribed to ListsObjectChanged only when
            // found and stays null otherwise.
            this.preFiltersParam = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "PreFilters");
            if(this.preFiltersParam != null)
            {
                this.preFiltersParam.ObjectChanged += this.ListsObjectChanged;
            }

            // Controller is wrapped once here and is not rebuilt by UpdateLists, so it keeps the
            // parameter found at construction.
            this.Controller = new VMControlParameter(this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "Controller"), this.objectStore);

            this.postFiltersPararm = this.GetMadaParameter(this.DomainKinematicJoint.MachineData, "PostFilters");
            if(this.postFiltersPararm != null)
            {
                this.postFiltersPararm.ObjectChanged += this.ListsObjectChanged;
            }

            this.waggonDriverInterfacesParam = this.GetMadaParameter(this.DomainKinematicJoint.MachineData, "WaggonDriverInterfaces");
            if(this.waggonDriverInterfacesParam != null)
            {
                this.waggonDriverInterfacesParam.ObjectChanged += this.ListsObjectChanged;
            }
            
            // The DriveType parameter backs the AxisDriveType property. Its change event is raised
            // under the parameter name DriveType, because MadaParamObjectChanged uses
            // ParameterName.
            this.axisDriveType = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "DriveType");
            this.axisDriveType.ObjectChanged += this.MadaParamObjectChanged;

            this.messageDisable = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "MessageDisable");
            this.messageDisable.ObjectChanged += this.MadaParamObjectChanged;

            this.inversionPosition = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "InversionPosition");
            this.inversionPosition.ObjectChanged += this.MadaParamObjectChanged;

            this.inversionVelocity = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "InversionVelocity");
            this.inversionVelocity.ObjectChanged += this.MadaParamObjectChanged;

            this.inversionTorque = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "InversionTorque");
            this.inversionTorque.ObjectChanged += this.MadaParamObjectChanged;

            this.delayActValue = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "DelayActValue");
            this.delayActValue.ObjectChanged += this.MadaParamObjectChanged;

            this.delayCmdValue = this.GetMadaParameter((this.DomainKinematicJoint).MachineData, "DelayCmdValue");
            this.delayCmdValue.ObjectChanged += this.MadaParamObjectChanged;
        }
        /// <summary>
        /// Lists the object changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectChangedEventArgs"/> instance containing the event data.</param>
        private void ListsObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Any domain-object sender triggers a full rebuild of all four collections, including
            // Drives, no matter which list actually changed.
            if(sender is IDomainObject)
            {
                this.UpdateLists();
            }
        }
        /// <summary>
        /// Updates the lists.
        /// </summary>
        private void UpdateLists()
        {
            // Each collection is cleared and refilled with new item view models, so existing items
            // are replaced rather than updated and are not disposed here. Bound views see a reset
            // followed by one add per item.
            this.Drives.Clear();
            foreach(IDrive domainDrive in this.DomainKinematicJoint.Drives)
            {
                // Drives are always refilled from the joint. Drive view models receive the parent
                // editor; the filter and interface wrappers receive only the parameter and the
                // store.
                this.Drives.Add(new VMDrive(this.ParentEditorViewModel, domainDrive, this.objectStore));
            }

            this.PreFilters.Clear();
            // The parameter-based lists stay empty after Clear when their list parameter is null.
            if(this.preFiltersParam != null)
            {
                foreach(IMadaParameter madaParameter in this.preFiltersParam.SubParameters)
                {
                    this.PreFilters.Add(new VMControlParameter(madaParameter, this.objectStore));
                }
            }
            this.PostFilters.Clear();
            if(this.postFiltersPararm != null)
            {
                foreach(IMadaParameter madaParameter in this.postFiltersPararm.SubParameters)
                {
                    this.PostFilters.Add(new VMControlParameter(madaParameter, this.objectStore));
                }
            }

            this.WaggonDriverInterfaces.Clear();
            if(this.waggonDriverInterfacesParam != null)
            {
                foreach(IMadaParameter madaParameter in this.waggonDriverInterfacesParam.SubParameters)
                {
                    this.WaggonDriverInterfaces.Add(new VMWaggonDriverInterface(madaParameter, this.objectStore));
                }
            }
        }
        /// <summary>
        /// Mada parameter was changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectChangedEventArgs"/> instance containing the event data.</param>
        private void MadaParamObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // The event is raised under the sender's ParameterName, so bindings refresh only for a
            // property of this class with that exact name, such as Mames, VelAxisMa or
            // ControlType. Senders that are not IMadaParameter are ignored.
            IMadaParameter param = sender as IMadaParameter;
            if(param != null)
            {
                this.FirePropertyChanged(param.ParameterName);
            }
        }

        #endregion

        #region Specific Properties

        /// <summary>
        /// The items are recreated on every UpdateLists call, so any reference held to an item goes
        /// stale after a list change.
        /// </summary>
        public ObservableCollection<VMControlParameter> PostFilters { get; set; }

        public ObservableCollection<VMControlParameter> PreFilters { get; set; }

        public double Mames
        {
            get
            {
                // Reads the stored value as a double with the invariant culture, so a stored
                // string "0.75" gives 0.75 whatever the UI culture is.
                return Convert.ToDouble(this.mames.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // The write is skipped when the converted current value already equals the new
                // one. Otherwise the value is stored inside an OsTrans on the node.
                if(Convert.ToDouble(this.mames.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using(OsTrans trans = new OsTrans(this.DomainKinematicNode))
                    {
                        this.mames.ParameterValue = value;
                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor for compensating motor rotation relative to axis rotation.
        /// </summary>
        /// <value>
        /// The rat mot ax.
        /// </value>
        public int RatMotAxN
        {
            get
            {
                // RatMotAx is stored as a "numerator/denominator" string, and the getter returns
                // the part before the slash. For "3/2" it returns 3.
                return Convert.ToInt32(this.ratMotAx.ParameterValue.ToString().Split('/')[0], CultureInfo.InvariantCulture);
            }
            set
            {
                string[] arrayRatMotAx = this.ratMotAx.ParameterValue.ToString().Split('/');
                if(Convert.ToInt32(arrayRatMotAx[0], CultureInfo.InvariantCulture) != value)
                {
                    // Rebuilds the string and keeps the denominator text. With "3/2" and a value
                    // of 5, the result is "5/2". The stored text must contain a slash, or index 1
                    // is out of range.
                    this.ratMotAx.ParameterValue = value.ToString() + "/" + arrayRatMotAx[1];
                }
            }
        }

        /// <summary>
        /// Gets or sets the factor for compensating motor rotation relative to axis rotation.
        /// </summary>
        /// <value>
        /// The rat mot ax.
        /// </value>
        public uint RatMotAxD
        {
            get
            {
                // Takes the part after the slash as an unsigned value; for "3/2" it returns 2. A
                // negative denominator text such as "-2" makes Convert.ToUInt32 throw an
                // OverflowException.
                return Convert.ToUInt32(this.ratMotAx.ParameterValue.ToString().Split('/')[1], CultureInfo.InvariantCulture);
            }
            set
            {
                string[] arrayRatMotAx = this.ratMotAx.ParameterValue.ToString().Split('/');
                if(Convert.ToUInt32(arrayRatMotAx[1], CultureInfo.InvariantCulture) != value)
                {
                    // Keeps the numerator text as stored and replaces only the denominator: "3/2"
                    // with a value of 4 becomes "3/4".
                    this.ratMotAx.ParameterValue = arrayRatMotAx[0] + "/" + value.ToString();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximal movement in mm/s (mm/min for linear axis).
        /// </summary>
        /// <value>
        /// The vel axis ma.
        /// </value>
        public double VelAxisMa
        {
            get
            {
                return Convert.ToDouble(this.velAxisMa.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // Uses the same compare-before-write pattern as Mames, but opens no OsTrans in
                // this class. The new value is stored as a boxed double.
                if(Convert.ToDouble(this.velAxisMa.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.velAxisMa.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the override reduced velocitiy in relation to tho axis velocity of the robot.
        /// </summary>
        /// <value>
        /// The red vel axc.
        /// </value>
        public double RedVelAxc
        {
            get
            {
                return Convert.ToDouble(this.redVelAxc.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.redVelAxc.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.redVelAxc.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the override reduced acceleration in relation of the axis acceleration of the robot.
        /// </summary>
        /// <value>
        /// The red acc axc.
        /// </value>
        public int RedAccAxc
        {
            get
            {
                // When the stored value is a double, Convert.ToInt32 rounds to the nearest integer
                // with ties to even, so 2.5 reads as 2 and 3.5 as 4. The string "2.5", by
                // contrast, fails to convert.
                return Convert.ToInt32(this.redAccAxc.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // The comparison uses the rounded integer, so a stored 2.4 compared with a new
                // value of 2 counts as equal and is left as it is.
                if(Convert.ToInt32(this.redAccAxc.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.redAccAxc.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the override acceleration for $ ACC_ EXT (extended acceleration
        /// limitation (1 through 100%))
        /// </summary>
        /// <value>
        /// The red acc ov.
        /// </value>
        public double RedAccOv
        {
            get
            {
                return Convert.ToDouble(this.redAccOv.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.redAccOv.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.redAccOv.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the reduced acceleration of an external kinematic really really
        /// coupled with a robot (only TrueCoupled mode!).
        /// </summary>
        /// <value>
        /// The red acc emx.
        /// </value>
        public int RedAccEmx
        {
            get
            {
                // Converts the same way as RedAccAxc. The new value is stored as a boxed int.
                return Convert.ToInt32(this.redAccEmx.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToInt32(this.redAccEmx.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.redAccEmx.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the overide of $ VAXIS_ JUS: reduced axis speed during jogging
        /// </summary>
        /// <value>
        /// The velocity ax jus.
        /// </value>
        public double VelAxJus
        {
            get
            {
                return Convert.ToDouble(this.velAxJus.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.velAxJus.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.velAxJus.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximal axis load torque. Only effective if the overload
        /// </summary>
        /// <value>
        /// The l EMT max.
        /// </value>
        /// <remarks>
        /// According to specification
        /// this value should be without units, but in Mada.xml file the units are [Nm].
        /// unit: Nm
        /// </remarks>
        public double LEmtMax
        {
            get
            {
                return Convert.ToDouble(this.lEmtMax.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.lEmtMax.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.lEmtMax.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximal distance to target from which the following block</summary>
        /// <value>
        /// The apo dis PTP.
        /// </value>
        public double ApoDisPtp
        {
            get
            {
                return Convert.ToDouble(this.apoDisPtp.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.apoDisPtp.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.apoDisPtp.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a factor which specifies by how much the acceleration should be
        /// exceededexceeded with jerks.
        /// </summary>
        /// <value>
        /// The jerk ma.
        /// </value>
        public double JerkMa
        {
            get
            {
                return Convert.ToDouble(this.jerkMa.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.jerkMa.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.jerkMa.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the operating point of the axis brake by which the path following
        /// can beand be considered as exact positioning, programmed via CONT with CDIS .. and CORI ...
        /// </summary>
        /// <value>
        /// The in pos ma.
        /// </value>
        public double InPosMa
        {
            get
            {
                return Convert.ToDouble(this.inPosMa.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.inPosMa.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.inPosMa.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether positive or negative rotation is positive rotation direction.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [axis dir]; otherwise, <c>false</c>.
        /// </value>
        public bool AxisDir
        {
            get
            {
                // The stored flag is inverted: a stored true reads as false and a stored false
                // reads as true. Convert.ToBoolean also accepts the strings "True" and "False" in
                // any letter case.
                return true != Convert.ToBoolean(this.axisDir.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // Stores the negation without the compare used by the other setters, so setting
                // AxisDir to true stores false, and an assignment happens even when nothing
                // changed.
                this.axisDir.ParameterValue = true != value;
            }
        }

        /// <summary>
        ///  Gets or sets the increment in whole equivalent percent of path velocity with
        ///  which an external kinematic which ais really really coupled to the robot will be
        ///  accelerated.
        /// </summary>
        /// <value>
        /// The inc ext ax.
        /// </value>
        public double IncExtAx
        {
            get
            {
                return Convert.ToDouble(this.incExtAx.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.incExtAx.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.incExtAx.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the specifies which deviation [in %] occurs at the max. value of
        /// the jerk delims
        /// </summary>
        /// <value>
        /// The axis jerk.
        /// </value>
        public double AxisJerk
        {
            get
            {
                return Convert.ToDouble(this.axisJerk.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.axisJerk.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.axisJerk.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the control type.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public axisControlTypeType ControlType
        {
            get
            {
                // This is an unboxing cast, so the stored value must be a boxed
                // axisControlTypeType or its underlying integer type. A string stored there makes
                // the cast throw.
                return (axisControlTypeType)this.controlType.ParameterValue;
            }
            set
            {
                // Writes without comparing first, then raises ControlType directly, in addition to
                // any event MadaParamObjectChanged raises for the parameter.
                this.controlType.ParameterValue = value;
                this.FirePropertyChanged("ControlType");
            }
        }

        public VMControlParameter Controller { get; set; }

        /// <summary>
        /// Gets or sets the drive.
        /// </summary>
        /// <value>
        /// The drive.
        /// </value>
        public ObservableCollection<VMDrive> Drives { get; set; }

        public ObservableCollection<VMWaggonDriverInterface> WaggonDriverInterfaces { get; set; }

        public axisType AxisDriveType
        {
            get
            {
                // The drive type is stored as the enum member's name. Enum.Parse is case-sensitive
                // in this overload, also accepts a numeric string, and throws for text that names
                // no member.
                return (axisType)Enum.Parse(typeof(axisType), Convert.ToString(this.axisDriveType.ParameterValue, CultureInfo.InvariantCulture));
            }
            set
            {
                // The comparison is done on text, so a stored numeric string never equals
                // value.ToString() and is overwritten with the member name.
                if(Convert.ToString(this.axisDriveType.ParameterValue, CultureInfo.InvariantCulture) != value.ToString())
                {
                    this.axisDriveType.ParameterValue = value.ToString();
                }
            }
        }

        public double MaxAcceleration
        {
            get
            {
                // The joint-backed properties from here on read the joint directly and wrap each
                // write in an OsTrans on the joint, with no compare first. Their notifications
                // reach the view through DomainKinematicJointPropertyChanged when the joint raises
                // them.
                return this.DomainKinematicJoint.MaxAcceleration;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.MaxAcceleration = value;
                    trans.EndUpdate();
                }
            }
        }

        public double MaxDeceleration
        {
            get
            {
                return this.DomainKinematicJoint.MaxDeceleration;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.MaxDeceleration = value;
                    trans.EndUpdate();
                }
            }
        }

        public string SupplyChannel
        {
            get
            {
                return this.DomainKinematicJoint.SupplyChannel;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.SupplyChannel = value;
                    trans.EndUpdate();
                }
            }
        }

        public string DriveID
        {
            get
            {
                return this.DomainKinematicJoint.DriveID;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.DriveID = value;
                    trans.EndUpdate();
                }
            }
        }

        public bool Coupling
        {
            get
            {
                return this.DomainKinematicJoint.Coupling;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.Coupling = value;
                    trans.EndUpdate();
                }
            }
        }

        public bool Simulation
        {
            get
            {
                return this.DomainKinematicJoint.Simulation;
            }
            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.Simulation = value;
                    trans.EndUpdate();
                }
            }
        }

        public ulong MessageDisable
        {
            get
            {
                // Convert.ToUInt64 throws for a negative stored value. A stored double is rounded
                // half to even before it is compared or returned.
                return Convert.ToUInt64(this.messageDisable.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToUInt64(this.messageDisable.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.messageDisable.ParameterValue = value;
                }
            }
        }

        /// <summary>
        /// gets or sets the soften parameter SoftPEnd.
        /// </summary>
        /// <value>
        /// The test.
        /// </value>
        public double SoftPEnd
        {
            get
            {
                // InitMadaParameters creates this parameter with a default of 1000.0 when it is
                // absent. Writes are compared first and then stored inside an OsTrans on the node.
                return Convert.ToDouble(this.softPEnd.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.softPEnd.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using(OsTrans trans = new OsTrans(this.DomainKinematicNode))
                    {
                        this.softPEnd.ParameterValue = value;
                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// gets or sets the soften parameter SoftNEnd.
        /// </summary>
        /// <value>
        /// The test.
        /// </value>
        public double SoftNEnd
        {
            get
            {
                // The counterpart of SoftPEnd, created with a default of -1000.0 when absent and
                // written the same way.
                return Convert.ToDouble(this.softNEnd.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if(Convert.ToDouble(this.softNEnd.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using(OsTrans trans = new OsTrans(this.DomainKinematicNode))
                    {
                        this.softNEnd.ParameterValue = value;
                        trans.EndUpdate();
                    }
                }
            }
        }

        public IKinematicJoint DomainKinematicJoint
        {
            // Not cached: each access reads Joint from the node, whereas the parameter fields
            // above are resolved from the joint only once, at construction.
            get { return ((IKinematicNode)this.domainObject).Joint; }
        }

        public string DisplayName
        {
            get
            {
                return this.DomainKinematicNode.DisplayName;
            }

            set
            {
                using(OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicNode.DisplayName = value;
                    trans.EndUpdate();
                }
            }
        }

        public IKinematicNode DomainKinematicNode
        {
            get { return (IKinematicNode)this.domainObject; }
        }

        public VMFrame GeometricStateOrigin { get; set; }

        public double MaxValue
        {
            get
            {
                try
                {
                    // A string that fails to parse yields 0 through TryParse, which reads with the
                    // invariant culture, matching the culture the setter writes with.
                    double.TryParse(this.DomainKinematicJoint.MaxValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double ret);
                    return ret;
                }
                catch (Exception) 
                {
                    return 0;
                }
            }
            set
            {
                using (OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    // Stores the number as invariant text, so 1234.5 becomes "1234.5" with a
                    // period and no grouping, which the getter reads back to the same value.
                    this.DomainKinematicJoint.MaxValue = value.ToString(CultureInfo.InvariantCulture);
                    trans.EndUpdate();
                }
            }
        }

        public double MinValue
        {
            get
            {
                try
                {
                    // Parses the same way as MaxValue: with AllowThousands, "1,234.5" reads as
                    // 1234.5, and text that fails to parse, including null, leaves ret at 0.
                    double.TryParse(this.DomainKinematicJoint.MinValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double ret);
                    return ret;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            set
            {
                using (OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.MinValue = value.ToString(CultureInfo.InvariantCulture);
                    trans.EndUpdate();
                }
            }
        }

        public AxisModeExecution AxisMode
        {
            get
            {
                return this.DomainKinematicJoint.AxisMode;
            }
            set
            {
                using (OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.AxisMode = value;
                    trans.EndUpdate();
                }
            }
        }

        public AxisTypeEnum AxisType
        {
            get
            {
                return this.DomainKinematicJoint.AxisType;
            }
            set
            {
                using (OsTrans trans = new OsTrans(this.DomainKinematicJoint))
                {
                    this.DomainKinematicJoint.AxisType = value;
                    trans.EndUpdate();
                }
            }
        }

        public bool InversionPosition
        {
            get
            {
                // The three inversion flags convert the stored value with Convert.ToBoolean and
                // write a bool only when it differs. Unlike AxisDir, they are not inverted.
                return Convert.ToBoolean(this.inversionPosition.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToBoolean(this.inversionPosition.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.inversionPosition.ParameterValue = value;
                }
            }
        }

        public bool InversionVelocity
        {
            get
            {
                return Convert.ToBoolean(this.inversionVelocity.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToBoolean(this.inversionVelocity.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.inversionVelocity.ParameterValue = value;
                }
            }
        }

        public bool InversionTorque
        {
            get
            {
                return Convert.ToBoolean(this.inversionTorque.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToBoolean(this.inversionTorque.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.inversionTorque.ParameterValue = value;
                }
            }
        }

        public double DelayActValue
        {
            get
            {
                // The two delay values use the same compare-before-write double pattern with
                // invariant conversion. No OsTrans is opened, and no unit is applied.
                return Convert.ToDouble(this.delayActValue.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.delayActValue.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.delayActValue.ParameterValue = value;
                }
            }
        }

        public double DelayCmdValue
        {
            get
            {
                return Convert.ToDouble(this.delayCmdValue.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.delayCmdValue.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    this.delayCmdValue.ParameterValue = value;
                }
            }
        }

        public string VcmParameterId
        {
            get
            {
                // A node that has never had this property set yields string.Empty. The property is
                // created on the node only when a value is assigned, through CreateProperty inside
                // an OsTrans on the node.
                if (this.DomainKinematicNode.ContainsProperty(VcmParameterIdString))
                {
                    return this.DomainKinematicNode.GetPropertyValue<string>(VcmParameterIdString);
                }

                return string.Empty;
            }
            set
            {
                using (OsTrans trans = new OsTrans(this.DomainKinematicNode))
                {
                    this.DomainKinematicNode.CreateProperty(VcmParameterIdString, value);
                    trans.EndUpdate();
                }
            }
        }

        #endregion
    }
}
