/*
 * Presents one drive domain object to the editor as a bindable view model. Named machine-data
 * parameters are looked up once and exposed as double properties, and child view models are built
 * for the drive's motor and servo. The constructor builds the children, resolves every parameter
 * in InitMadaParameters and only then starts listening to the drive. Dispose removes each of those
 * subscriptions before handing off to the base class. Reads convert the stored value with the
 * invariant culture, and writes go through an OsTrans transaction on the drive. Change events from
 * the drive and from each parameter are raised again as PropertyChanged under a name the bindings
 * can match.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using System.ComponentModel;
using Syritia.ObjectStore.Model;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// The base types supply domainObject, FirePropertyChanged, SetPropertyOfObject,
    /// GetMadaParameter and the Dispose(bool) pattern that this class relies on.
    /// </summary>
    public class VMDrive : VMChild
    {
		#region vars
		/// <summary>
		/// Backing fields for Motor and Servo, set in the constructor and replaceable later through
		/// the public setters.
		/// </summary>
		private VMMotor vmMotor;
        private VMServo vmServo;

        /// <summary>
        /// Each IMadaParameter field caches one node of the drive's machine data. It is resolved by
        /// name in InitMadaParameters and listened to until Dispose. The fields in this first group
        /// are top-level entries of MachineData.
        /// </summary>
        private IMadaParameter extTorqueOfInertia;
        private IMadaParameter maximalEnergy;
        private IMadaParameter rampUpTimeUnderLoad;
        private IMadaParameter rampStopTime;
        private IMadaParameter monitoringPositionLag;
        private IMadaParameter monitoringPositionLagSoft;
        private IMadaParameter monitoringSpeed;
        private IMadaParameter monitoringSpeedLag;
        private IMadaParameter limitSpeed;
        private IMadaParameter limitCurrent;

        /// <summary>
        /// Children of the CtrlGlobalParameters entry, one level below MachineData.
        /// </summary>
        private IMadaParameter cmdPosDelay;
        private IMadaParameter fFCVelocity;
        private IMadaParameter fFCTorque;
        private IMadaParameter ctrlCycle;
        private IMadaParameter ctrlOffset;

        /// <summary>
        /// Leaves two levels down: CtrlParameter, then PosGain, PosIntTime, VelGain or VelIntTime,
        /// then a PTP or CP child. Their change events are named from the parent, unlike every
        /// other field.
        /// </summary>
        private IMadaParameter posGainPTP;
        private IMadaParameter posGainCP;
        private IMadaParameter posIntTimePTP;
        private IMadaParameter posIntTimeCP;
        private IMadaParameter velGainPTP;
        private IMadaParameter velGainCP;
        private IMadaParameter velIntTimePTP;
        private IMadaParameter velIntTimeCP;

        /// <summary>
        /// Top-level MachineData entries, resolved right after the first group.
        /// </summary>
        private IMadaParameter defaultControllerPosGain;
        private IMadaParameter defaultControllerPosIntTime;
        private IMadaParameter defaultControllerVelGain;
        private IMadaParameter defaultControllerVelIntTime;
		#endregion
		#region ctor
		/// <summary>
		/// Order matters here: the children and collections come first, then every parameter field
		/// is resolved, and only then is the drive subscribed to.
		/// </summary>
		public VMDrive(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject, Syritia.ObjectStore.IObjectStore objectStore)
            : base(parentEditorViewModel, domainObject, objectStore)
        {
            // Both collections start empty so bindings never read null. Replacing them later
            // through the auto-property setters raises no PropertyChanged.
            ControllerGlobalParameters = new ObservableCollection<VMControlParameter>();
            ControllerParameters = new ObservableCollection<VMControlParameter>();

            // DomainDrive already works at this point because the base constructor has stored
            // domainObject. Motor and Servo wrap the drive's own motor and servo objects with the
            // same editor and store.
            Motor = new VMMotor(parentEditorViewModel, DomainDrive.Motor, objectStore);
            Servo = new VMServo(parentEditorViewModel, DomainDrive.Servo, objectStore);

            // Must run before the subscription below. A forwarded drive change makes bindings read
            // the double properties again, and their getters dereference the parameter fields,
            // which would throw while still null.
            InitMadaParameters();

            DomainDrive.PropertyChanged += DomainDrive_PropertyChanged;
        }
		#endregion
		#region Dispose
		/// <summary>
		/// Detaches this view model from the drive and from the handler on all 27 parameter fields,
		/// so no notification reaches it after disposal. Each removal here mirrors one addition in
		/// InitMadaParameters, so a parameter added there needs its matching line here.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            DomainDrive.PropertyChanged -= DomainDrive_PropertyChanged;
            extTorqueOfInertia.ObjectChanged -= madaParam_ObjectChanged;
            maximalEnergy.ObjectChanged -= madaParam_ObjectChanged;
            rampUpTimeUnderLoad.ObjectChanged -= madaParam_ObjectChanged;
            rampStopTime.ObjectChanged -= madaParam_ObjectChanged;
            monitoringPositionLag.ObjectChanged -= madaParam_ObjectChanged;
            monitoringPositionLagSoft.ObjectChanged -= madaParam_ObjectChanged;
            monitoringSpeed.ObjectChanged -= madaParam_ObjectChanged;
            monitoringSpeedLag.ObjectChanged -= madaParam_ObjectChanged;
            limitSpeed.ObjectChanged -= madaParam_ObjectChanged;
            limitCurrent.ObjectChanged -= madaParam_ObjectChanged;

            defaultControllerPosGain.ObjectChanged -= madaParam_ObjectChanged;
            defaultControllerPosIntTime.ObjectChanged -= madaParam_ObjectChanged;
            defaultControllerVelGain.ObjectChanged -= madaParam_ObjectChanged;
            defaultControllerVelIntTime.ObjectChanged -= madaParam_ObjectChanged;
            cmdPosDelay.ObjectChanged -= madaParam_ObjectChanged;
            fFCVelocity.ObjectChanged -= madaParam_ObjectChanged;
            fFCTorque.ObjectChanged -= madaParam_ObjectChanged;
            ctrlCycle.ObjectChanged -= madaParam_ObjectChanged;
            ctrlOffset.ObjectChanged -= madaParam_ObjectChanged;

            posGainPTP.ObjectChanged -= madaParam_ObjectChanged;
            posGainCP.ObjectChanged -= madaParam_ObjectChanged;
            posIntTimePTP.ObjectChanged -= madaParam_ObjectChanged;
            posIntTimeCP.ObjectChanged -= madaParam_ObjectChanged;
            velGainPTP.ObjectChanged -= madaParam_ObjectChanged;
            velGainCP.ObjectChanged -= madaParam_ObjectChanged;
            velIntTimePTP.ObjectChanged -= madaParam_ObjectChanged;
            velIntTimeCP.ObjectChanged -= madaParam_ObjectChanged;

            // Base disposal runs last, after every handler on this class's own fields has been
            // removed.
            base.Dispose(disposing);
        }
        #endregion

        #region DomainDrivePropertyChangedEventHandler
        /// <summary>
        /// Passes the drive's property name through unchanged, so drive changes reach bindings on
        /// properties of this class with the same name, such as DisplayName and ProductName.
        /// </summary>
        private void DomainDrive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(e.PropertyName);
        }
		#endregion
		#region UpdateMadaParameters
		/// <summary>
		/// Maps a parameter change to the name of the property that exposes it. PTP and CP leaves
		/// have the same display names under four parents, so their name is the parent's display
		/// name plus their own: a PTP child under a parent displayed as PosGain yields PosGainPTP.
		/// Every other parameter uses its ParameterName, for example LimitSpeed. The event
		/// refreshes a property only while these names equal the property names.
		/// </summary>
		private void madaParam_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // Senders of any other type are ignored.
            if (sender is IMadaParameter)
            {
                // The parent is cast to IMadaParameter, so a PTP or CP entry is expected to sit
                // under another parameter.
                if (((IMadaParameter)sender).DisplayName == "PTP" || ((IMadaParameter)sender).DisplayName == "CP")
                    FirePropertyChanged(((IMadaParameter)((IMadaParameter)sender).Parent).DisplayName + ((IMadaParameter)sender).DisplayName);
                else FirePropertyChanged(((IMadaParameter)sender).ParameterName);
            }
        }
		#endregion
		#region init
		/// <summary>
		/// Resolves every cached parameter by name from the drive's MachineData tree and subscribes
		/// the shared handler to each one right after it is found. The lookups follow the tree's
		/// shape: top-level entries first, then the children of CtrlGlobalParameters, then the PTP
		/// and CP leaves of the four CtrlParameter groups.
		/// </summary>
		private void InitMadaParameters()
        {
            extTorqueOfInertia = GetMadaParameter(DomainDrive.MachineData, "ExtTorqueOfInertia");
            extTorqueOfInertia.ObjectChanged += madaParam_ObjectChanged;
            maximalEnergy = GetMadaParameter(DomainDrive.MachineData, "MaximalEnergy");
            maximalEnergy.ObjectChanged += madaParam_ObjectChanged;
            rampUpTimeUnderLoad = GetMadaParameter(DomainDrive.MachineData, "RampUpTimeUnderLoad");
            rampUpTimeUnderLoad.ObjectChanged += madaParam_ObjectChanged;
            rampStopTime = GetMadaParameter(DomainDrive.MachineData, "RampStopTime");
            rampStopTime.ObjectChanged += madaParam_ObjectChanged;
            monitoringPositionLag = GetMadaParameter(DomainDrive.MachineData, "MonitoringPositionLag");
            monitoringPositionLag.ObjectChanged += madaParam_ObjectChanged;
            monitoringPositionLagSoft = GetMadaParameter(DomainDrive.MachineData, "MonitoringPositionLagSoft");
            monitoringPositionLagSoft.ObjectChanged += madaParam_ObjectChanged;
            monitoringSpeed = GetMadaParameter(DomainDrive.MachineData, "MonitoringSpeed");
            monitoringSpeed.ObjectChanged += madaParam_ObjectChanged;
            monitoringSpeedLag = GetMadaParameter(DomainDrive.MachineData, "MonitoringSpeedLag");
            monitoringSpeedLag.ObjectChanged += madaParam_ObjectChanged;
            limitSpeed = GetMadaParameter(DomainDrive.MachineData, "LimitSpeed");
            limitSpeed.ObjectChanged += madaParam_ObjectChanged;
            limitCurrent = GetMadaParameter(DomainDrive.MachineData, "LimitCurrent");
            limitCurrent.ObjectChanged += madaParam_ObjectChanged;

            defaultControllerPosGain = GetMadaParameter(DomainDrive.MachineData, "DefaultControllerPosGain");
            defaultControllerPosGain.ObjectChanged += madaParam_ObjectChanged;
            defaultControllerPosIntTime = GetMadaParameter(DomainDrive.MachineData, "DefaultControllerPosIntTime");
            defaultControllerPosIntTime.ObjectChanged += madaParam_ObjectChanged;
            defaultControllerVelGain = GetMadaParameter(DomainDrive.MachineData, "DefaultControllerVelGain");
            defaultControllerVelGain.ObjectChanged += madaParam_ObjectChanged;
            defaultControllerVelIntTime = GetMadaParameter(DomainDrive.MachineData, "DefaultControllerVelIntTime");
            defaultControllerVelIntTime.ObjectChanged += madaParam_ObjectChanged;

            // CtrlGlobalParameters is used only as a container. It is neither cached nor
            // subscribed, and its SubParameters hold the five global controller values.
            IMadaParameter mpParam = GetMadaParameter(DomainDrive.MachineData, "CtrlGlobalParameters");

            cmdPosDelay = GetMadaParameter(mpParam.SubParameters, "CmdPosDelay");
            cmdPosDelay.ObjectChanged += madaParam_ObjectChanged;
            fFCVelocity = GetMadaParameter(mpParam.SubParameters, "FFCVelocity");
            fFCVelocity.ObjectChanged += madaParam_ObjectChanged;
            fFCTorque = GetMadaParameter(mpParam.SubParameters, "FFCTorque");
            fFCTorque.ObjectChanged += madaParam_ObjectChanged;
            ctrlCycle = GetMadaParameter(mpParam.SubParameters, "CtrlCycle");
            ctrlCycle.ObjectChanged += madaParam_ObjectChanged;
            ctrlOffset = GetMadaParameter(mpParam.SubParameters, "CtrlOffset");
            ctrlOffset.ObjectChanged += madaParam_ObjectChanged;

            // mpParam is reused for the second container, whose children are themselves containers
            // holding PTP and CP leaves.
            mpParam = GetMadaParameter(DomainDrive.MachineData, "CtrlParameter");

            // subParam is reassigned for each of the four groups and only the leaves are kept.
            // Because the leaf names PTP and CP repeat in every group, the change handler prefixes
            // them with the parent's display name.
            IMadaParameter subParam = GetMadaParameter(mpParam.SubParameters, "PosGain");
            posGainPTP = GetMadaParameter(subParam.SubParameters, "PTP");
            posGainPTP.ObjectChanged += madaParam_ObjectChanged;
            posGainCP = GetMadaParameter(subParam.SubParameters, "CP");
            posGainCP.ObjectChanged += madaParam_ObjectChanged;

            subParam = GetMadaParameter(mpParam.SubParameters, "PosIntTime");
            posIntTimePTP = GetMadaParameter(subParam.SubParameters, "PTP");
            posIntTimePTP.ObjectChanged += madaParam_ObjectChanged;
            posIntTimeCP = GetMadaParameter(subParam.SubParameters, "CP");
            posIntTimeCP.ObjectChanged += madaParam_ObjectChanged;

            subParam = GetMadaParameter(mpParam.SubParameters, "VelGain");
            velGainPTP = GetMadaParameter(subParam.SubParameters, "PTP");
            velGainPTP.ObjectChanged += madaParam_ObjectChanged;
            velGainCP = GetMadaParameter(subParam.SubParameters, "CP");
            velGainCP.ObjectChanged += madaParam_ObjectChanged;

            subParam = GetMadaParameter(mpParam.SubParameters, "VelIntTime");
            velIntTimePTP = GetMadaParameter(subParam.SubParameters, "PTP");
            velIntTimePTP.ObjectChanged += madaParam_ObjectChanged;
            velIntTimeCP = GetMadaParameter(subParam.SubParameters, "CP");
            velIntTimeCP.ObjectChanged += madaParam_ObjectChanged;
        }
		#endregion
		#region domainContext
		/// <summary>
		/// Typed view of the base class's domainObject. The cast throws InvalidCastException if
		/// this view model was built over an object that is not an IDrive.
		/// </summary>
		public IDrive DomainDrive
        {
            get { return (IDrive)domainObject; }
        }
        /// <summary>
        /// Raises Motor only when a different instance is assigned; assigning the same reference
        /// does nothing.
        /// </summary>
        public VMMotor Motor
        {
            get { return vmMotor; }
            set
            {
                if (vmMotor != value)
                {
                    vmMotor = value;
                    FirePropertyChanged("Motor");
                }
            }
        }
        /// <summary>
        /// Same rule as Motor: a notification is raised only when the reference changes.
        /// </summary>
        public VMServo Servo
        {
            get { return vmServo; }
            set
            {
                if (vmServo != value)
                {
                    vmServo = value;
                    FirePropertyChanged("Servo");
                }
            }
        }
        /// <summary>
        /// Reads straight from the drive but writes by name through SetPropertyOfObject, so the
        /// string must match the drive's property. A PropertyChanged that the drive raises for it
        /// is forwarded by DomainDrive_PropertyChanged.
        /// </summary>
        public string DisplayName
        {
            get { return DomainDrive.DisplayName; }
            set
            {
                SetPropertyOfObject("DisplayName", value);
            }
        }

        #region Configuration
        /// <summary>
        /// Same read and write split as DisplayName, keyed by the string ProductName.
        /// </summary>
        public string ProductName
        {
            get { return DomainDrive.ProductName; }
            set
            {
                SetPropertyOfObject("ProductName", value);
            }
        }
        #endregion

        #region Controller
        /// <summary>
        /// Exposed for binding; this class only creates the collection empty in the constructor.
        /// </summary>
        public ObservableCollection<VMControlParameter> ControllerGlobalParameters
        {
            get;set;
        }
        public ObservableCollection<VMControlParameter> ControllerParameters
        {
            get;set;
        }
        #endregion

        #region Motor
        /// <summary>
        /// Every double property below follows this pattern. The getter converts ParameterValue
        /// with the invariant culture, so a stored string such as 0.25 parses with a dot whatever
        /// the UI culture, and a null value reads as 0. The setter uses exact double equality and
        /// does nothing when the value is equal, so binding the same value again opens no
        /// transaction. NaN never equals itself, so it is always written.
        /// </summary>
        public double ExtTorqueOfInertia
        {
            get { return Convert.ToDouble(extTorqueOfInertia.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(extTorqueOfInertia.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    // The write is wrapped in an OsTrans on the drive and committed with
                    // EndUpdate. If the assignment throws, EndUpdate is skipped and the using
                    // block only disposes the transaction.
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        // No PropertyChanged is raised here; bindings learn of the new value when
                        // madaParam_ObjectChanged handles the parameter's ObjectChanged event.
                        extTorqueOfInertia.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the top-level MaximalEnergy entry, and changes surface under its
        /// ParameterName.
        /// </summary>
        public double MaximalEnergy
        {
            get { return Convert.ToDouble(maximalEnergy.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(maximalEnergy.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        maximalEnergy.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #region Brake
        /// <summary>
        /// Top-level entry, read and written like the motor values. A change is announced under the
        /// parameter's ParameterName.
        /// </summary>
        public double RampUpTimeUnderLoad
        {
            get { return Convert.ToDouble(rampUpTimeUnderLoad.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(rampUpTimeUnderLoad.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        rampUpTimeUnderLoad.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the RampStopTime entry of MachineData.
        /// </summary>
        public double RampStopTime
        {
            get { return Convert.ToDouble(rampStopTime.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(rampStopTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        rampStopTime.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #region Overload
        /// <summary>
        /// Backed by the MonitoringPositionLag entry. It is a separate node from the soft variant
        /// below, so each is written and announced independently.
        /// </summary>
        public double MonitoringPositionLag
        {
            get { return Convert.ToDouble(monitoringPositionLag.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(monitoringPositionLag.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        monitoringPositionLag.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Own node in MachineData, not derived from MonitoringPositionLag; writing one leaves the
        /// other unchanged.
        /// </summary>
        public double MonitoringPositionLagSoft
        {
            get { return Convert.ToDouble(monitoringPositionLagSoft.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(monitoringPositionLagSoft.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        monitoringPositionLagSoft.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the MonitoringSpeed entry.
        /// </summary>
        public double MonitoringSpeed
        {
            get { return Convert.ToDouble(monitoringSpeed.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(monitoringSpeed.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        monitoringSpeed.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by MonitoringSpeedLag, which is cached and subscribed apart from
        /// MonitoringSpeed.
        /// </summary>
        public double MonitoringSpeedLag
        {
            get { return Convert.ToDouble(monitoringSpeedLag.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(monitoringSpeedLag.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        monitoringSpeedLag.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the LimitSpeed entry. Its change event uses ParameterName, which
        /// must read LimitSpeed for this property to refresh.
        /// </summary>
        public double LimitSpeed
        {
            get { return Convert.ToDouble(limitSpeed.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(limitSpeed.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        limitSpeed.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Last of the top-level monitoring values, backed by LimitCurrent.
        /// </summary>
        public double LimitCurrent
        {
            get { return Convert.ToDouble(limitCurrent.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(limitCurrent.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        limitCurrent.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #region CtrlGlobalParameters
        /// <summary>
        /// Read from the CmdPosDelay child of CtrlGlobalParameters rather than from MachineData
        /// itself. The write still opens its transaction on the whole drive.
        /// </summary>
        public double CmdPosDelay
        {
            get { return Convert.ToDouble(cmdPosDelay.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(cmdPosDelay.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        cmdPosDelay.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the FFCVelocity child of CtrlGlobalParameters. Its event name comes from
        /// ParameterName because the node is neither PTP nor CP.
        /// </summary>
        public double FFCVelocity
        {
            get { return Convert.ToDouble(fFCVelocity.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(fFCVelocity.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        fFCVelocity.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the FFCTorque child of CtrlGlobalParameters.
        /// </summary>
        public double FFCTorque
        {
            get { return Convert.ToDouble(fFCTorque.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(fFCTorque.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        fFCTorque.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the CtrlCycle child of CtrlGlobalParameters; no range check is applied before
        /// writing.
        /// </summary>
        public double CtrlCycle
        {
            get { return Convert.ToDouble(ctrlCycle.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(ctrlCycle.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        ctrlCycle.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Last of the global controller values, backed by the CtrlOffset child.
        /// </summary>
        public double CtrlOffset
        {
            get { return Convert.ToDouble(ctrlOffset.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(ctrlOffset.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        ctrlOffset.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #region CtrlParameter
        /// <summary>
        /// Backed by the PTP leaf under CtrlParameter and PosGain. Its change event is the parent's
        /// display name plus PTP, so this property refreshes only while that parent displays as
        /// PosGain.
        /// </summary>
        public double PosGainPTP
        {
            get { return Convert.ToDouble(posGainPTP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(posGainPTP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        posGainPTP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// The CP sibling of PosGainPTP under the same PosGain node; the two are written
        /// independently.
        /// </summary>
        public double PosGainCP
        {
            get { return Convert.ToDouble(posGainCP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(posGainCP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        posGainCP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the PTP leaf under PosIntTime, announced as the parent's display name plus
        /// PTP.
        /// </summary>
        public double PosIntTimePTP
        {
            get { return Convert.ToDouble(posIntTimePTP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(posIntTimePTP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        posIntTimePTP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// The CP leaf under PosIntTime; it shares its parent with PosIntTimePTP but not its value.
        /// </summary>
        public double PosIntTimeCP
        {
            get { return Convert.ToDouble(posIntTimeCP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(posIntTimeCP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        posIntTimeCP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the PTP leaf under VelGain, so its event name is the VelGain node's display
        /// name followed by PTP.
        /// </summary>
        public double VelGainPTP
        {
            get { return Convert.ToDouble(velGainPTP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(velGainPTP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        velGainPTP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// The CP leaf under VelGain, announced with the suffix CP.
        /// </summary>
        public double VelGainCP
        {
            get { return Convert.ToDouble(velGainCP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(velGainCP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        velGainCP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the PTP leaf under VelIntTime.
        /// </summary>
        public double VelIntTimePTP
        {
            get { return Convert.ToDouble(velIntTimePTP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(velIntTimePTP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        velIntTimePTP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// The CP leaf under VelIntTime, and the last of the eight PTP and CP values resolved from
        /// CtrlParameter.
        /// </summary>
        public double VelIntTimeCP
        {
            get { return Convert.ToDouble(velIntTimeCP.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(velIntTimeCP.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        velIntTimeCP.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #region Default parameters
        /// <summary>
        /// A top-level entry, separate from the PTP and CP gains under CtrlParameter; nothing in
        /// this class copies a value between them.
        /// </summary>
        public double DefaultControllerPosGain
        {
            get { return Convert.ToDouble(defaultControllerPosGain.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(defaultControllerPosGain.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        defaultControllerPosGain.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the DefaultControllerPosIntTime entry, and announced under its
        /// ParameterName.
        /// </summary>
        public double DefaultControllerPosIntTime
        {
            get { return Convert.ToDouble(defaultControllerPosIntTime.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(defaultControllerPosIntTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        defaultControllerPosIntTime.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern, backed by the DefaultControllerVelGain entry.
        /// </summary>
        public double DefaultControllerVelGain
        {
            get { return Convert.ToDouble(defaultControllerVelGain.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(defaultControllerVelGain.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        defaultControllerVelGain.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// Backed by DefaultControllerVelIntTime, the last parameter field that Dispose
        /// unsubscribes before the drive-level ones.
        /// </summary>
        public double DefaultControllerVelIntTime
        {
            get { return Convert.ToDouble(defaultControllerVelIntTime.ParameterValue, CultureInfo.InvariantCulture); }
            set
            {
                if (Convert.ToDouble(defaultControllerVelIntTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (OsTrans osTans = new OsTrans(DomainDrive))
                    {
                        defaultControllerVelIntTime.ParameterValue = value;
                        osTans.EndUpdate();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
