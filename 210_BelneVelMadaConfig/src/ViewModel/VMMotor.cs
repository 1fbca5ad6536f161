/*
 * Wraps a motor domain object for editing and exposes each of its machine-data parameters as a
 * typed property. The constructor looks up every parameter object once by name from the motor's
 * MachineData and caches it in a field, then subscribes to change events on the motor and on each
 * cached parameter. Property getters convert the stored ParameterValue with the invariant culture.
 * Setters write the new value inside an OsTrans scope on the motor, and only when the value
 * differs. Change events either re-raise PropertyChanged under the parameter's name or rebuild the
 * SpeedTorques list, and Dispose removes every subscription the constructor added.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// Editor child view model for one motor; every parameter property reads and writes a cached
    /// IMadaParameter rather than the motor directly, so all values live in the object store.
    /// </summary>
    public class VMMotor : VMChild
    {
        #region Constructor

        /// <summary>
        /// Order matters here: the collection must exist, the parameter fields must be filled, and
        /// only then can the list be built and events attached.
        /// </summary>
        public VMMotor(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject,
            IObjectStore objectStore)
            : base(parentEditorViewModel, domainObject, objectStore)
        {
            // Created before UpdateLists runs, because UpdateLists clears this collection and
            // would fail on a null reference otherwise.
            SpeedTorques = new ObservableCollection<VMSpeedTorque>();

            // Must run before UpdateLists, which enumerates the speedTorques field that this call
            // assigns.
            this.InitMadaParameter();
            // Initial fill of SpeedTorques; after this the list is refreshed only from the change
            // handlers.
            this.UpdateLists();

            // Subscribed after the initial fill, so building the list in the constructor raises no
            // notifications through these handlers.
            this.DomainMotor.ObjectChanged += this.DomainMotor_ObjectChanged;
            this.DomainMotor.PropertyChanged += this.DomainMotor_PropertyChanged;
        }

        #endregion

        #region Dispose

        /// <summary>Releases the unmanaged resources used by the <see cref="VMMotor"/> and optionally releases the managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            // Mirrors the two subscriptions made in the constructor.
            this.DomainMotor.ObjectChanged -= this.DomainMotor_ObjectChanged;
            this.DomainMotor.PropertyChanged -= this.DomainMotor_PropertyChanged;

            // Each parameter unsubscribed here corresponds to one subscribed in InitMadaParameter;
            // a field added there needs a matching line here.
            this.id.ObjectChanged -= this.madaParam_ObjectChanged;
            this.vendor.ObjectChanged -= this.madaParam_ObjectChanged;
            this.maximalCurrent.ObjectChanged -= this.madaParam_ObjectChanged;
            this.holdingCurrent.ObjectChanged -= this.madaParam_ObjectChanged;
            this.nominalCurrent.ObjectChanged -= this.madaParam_ObjectChanged;
            this.rampUpTime.ObjectChanged -= this.madaParam_ObjectChanged;
            this.kT_Factor.ObjectChanged -= this.madaParam_ObjectChanged;
            this.kT0_Factor.ObjectChanged -= this.madaParam_ObjectChanged;
            this.backEMF.ObjectChanged -= this.madaParam_ObjectChanged;
            this.maximalTemperature.ObjectChanged -= this.madaParam_ObjectChanged;
            this.torqueOfIntertia.ObjectChanged -= this.madaParam_ObjectChanged;
            this.windingInductance.ObjectChanged -= this.madaParam_ObjectChanged;
            this.windingResistance.ObjectChanged -= this.madaParam_ObjectChanged;
            this.polePairNumber.ObjectChanged -= this.madaParam_ObjectChanged;
            this.speedTorques.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataAvailable.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataOpenTime.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataCloseTime.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataCoolOffCoeff.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataMaximalEnergy.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataHoldingTorque.ObjectChanged -= this.madaParam_ObjectChanged;
            this.brakeDataTorque.ObjectChanged -= this.madaParam_ObjectChanged;
            this.encoderDataAvailable.ObjectChanged -= this.madaParam_ObjectChanged;
            this.encoderDataRatioMotorEncoder.ObjectChanged -= this.madaParam_ObjectChanged;
            this.encoderDataOffset.ObjectChanged -= this.madaParam_ObjectChanged;

            // Base disposal runs last, after all handlers on this instance have been detached.
            base.Dispose(disposing);
        }

        #endregion

        #region Event Handler

        /// <summary>Handles the <see cref="DomainMotor.PropertyChanged" /> event.</summary>
        private void DomainMotor_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Forwards the motor's own property name unchanged, so it only refreshes bindings on
            // properties here that share the name, such as DisplayName and ProductName.
            this.FirePropertyChanged(e.PropertyName);
        }

        /// <summary>Handles the <see cref="DomainMotor.ObjectChanged" /> event.</summary>
        private void DomainMotor_ObjectChanged(Object sender, ObjectChangedEventArgs e)
        {
            // The list is rebuilt only when the sender is a domain object; other senders are
            // ignored.
            if (sender is IDomainObject)
            {
                UpdateLists();
            }
        }

        /// <summary>
        /// Shared handler for every cached parameter field; it decides between a single property
        /// notification and a full list rebuild.
        /// </summary>
        private void madaParam_ObjectChanged(Object sender, ObjectChangedEventArgs e)
        {
            var param = sender as IMadaParameter;
            // A scalar parameter raises PropertyChanged with its ParameterName, which lines up
            // with a property here when the parameter was looked up via nameof; for example a
            // change to maximalCurrent whose name is MaximalCurrent refreshes the MaximalCurrent
            // binding.
            if (param != null && param.ParameterName != "SpeedTorqueData")
            {
                FirePropertyChanged(param.ParameterName);
            }
            else
            {
                // Reached for the SpeedTorqueData container and for any sender that is not an
                // IMadaParameter, including a null sender; both cases rebuild the whole list.
                this.UpdateLists();
            }
        }


        #endregion

        #region Interface

        #region Commands

        /// <summary>
        /// Created lazily on first read of AddSpeedTorqueCommand and reused afterwards.
        /// </summary>
        private RelayCommand addSpeedTorqueCommand;

        public ICommand AddSpeedTorqueCommand
        {
            get
            {
                if (this.addSpeedTorqueCommand == null)
                {
                    // The command parameter is passed through, but AddSpeedTorqueCommandExecute
                    // does not use it.
                    this.addSpeedTorqueCommand = new RelayCommand(p => AddSpeedTorqueCommandExecute(p));
                }
                return addSpeedTorqueCommand;
            }
        }

        /// <summary>
        /// Builds a new speed-torque entry made of a parent parameter with two children, Speed and
        /// Torque, both starting at 0, and appends it to the SpeedTorqueData container in one
        /// transaction.
        /// </summary>
        private Object AddSpeedTorqueCommandExecute(Object p)
        {
            // The returned transaction is the handle later passed to CommitTransaction or
            // RollbackTransaction.
            var transaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Add pre filter.");
            try
            {
                // Each parameter object is created through the store's DomainObjectManager, so the
                // new entries belong to the object store and not to this view model.
                var newSpeedTorque = (IMadaParameter)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                newSpeedTorque.DisplayName = "SpeedTorque";
                newSpeedTorque.ParameterName = "SpeedTorque";
                newSpeedTorque.ParameterUnit = String.Empty;
                newSpeedTorque.ParameterValueType = MadaParameterType.None;
                newSpeedTorque.ParameterGroup = "SpeedTorque";

                // Speed and Torque get the same group as the parent entry, with no unit and value
                // type None.
                var speed = (IMadaParameter)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                speed.DisplayName = "Speed";
                speed.ParameterName = "Speed";
                speed.ParameterValue = 0;
                speed.ParameterUnit = String.Empty;
                speed.ParameterValueType = MadaParameterType.None;
                speed.ParameterGroup = "SpeedTorque";

                var torque = (IMadaParameter)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMadaParameter));
                torque.DisplayName = "Torque";
                torque.ParameterName = "Torque";
                torque.ParameterValue = 0;
                torque.ParameterUnit = String.Empty;
                torque.ParameterValueType = MadaParameterType.None;
                torque.ParameterGroup = "SpeedTorque";

                // Speed is added first and Torque second, so the new entry's sub-parameter order
                // is Speed then Torque.
                newSpeedTorque.SubParameters.Add(speed);
                newSpeedTorque.SubParameters.Add(torque);

                // This method does not touch SpeedTorques itself; the list view model only changes
                // when UpdateLists runs from a change handler.
                this.speedTorques.SubParameters.Add(newSpeedTorque);
                // Commit happens only after the entry and both children are fully built and
                // attached.
                this.objectStore.CurrentTransactionDomain.CommitTransaction(transaction);

            }
            catch (Exception e)
            {
                // Any failure during creation or attachment is logged and the whole transaction is
                // rolled back, so a partially built entry is not committed.
                DebugLogger.WriteError(e);
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
            }

            // Always returns null, on success and on failure alike.
            return null;
        }

        #endregion

        /// <summary>
        /// Casts the base class's domain object on every access; the constructor passes whatever
        /// object it was given, so a non-IMotor would throw here at the first use.
        /// </summary>
        public IMotor DomainMotor
        {
            get { return (IMotor)this.domainObject; }
        }

        /// <summary>
        /// Read straight from the motor; writes go through SetPropertyOfObject by property name
        /// instead of a parameter field.
        /// </summary>
        public String DisplayName
        {
            get { return this.DomainMotor.DisplayName; }
            set { this.SetPropertyOfObject(nameof(DisplayName), value); }
        }

        public String ProductName
        {
            get { return this.DomainMotor.ProductName; }
            set { this.SetPropertyOfObject(nameof(ProductName), value); }
        }


        /// <summary>
        /// Rebuilt wholesale by UpdateLists, with one VMSpeedTorque for each sub-parameter of the
        /// SpeedTorqueData container.
        /// </summary>
        public ObservableCollection<VMSpeedTorque> SpeedTorques { get; set; }
        /// <summary>
        /// OperatingPoint and HoldingTorque are created once in InitMadaParameter and are not
        /// rebuilt by UpdateLists or by any change handler.
        /// </summary>
        public VMSpeedTorque OperatingPoint { get; set; }
        public VMSpeedTorque HoldingTorque { get; set; }


        /// <summary>
        /// String parameter; a null ParameterValue reads as an empty string through
        /// Convert.ToString.
        /// </summary>
        public String ID
        {
            get
            {
                return Convert.ToString(this.id.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // Comparing first skips the transaction when the value is unchanged; for example,
                // setting "M1" when the stored value is already "M1" writes nothing.
                if (Convert.ToString(this.id.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    // The write is scoped to an OsTrans on the motor, and EndUpdate is called only
                    // after the value has been assigned.
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.id.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same read and write pattern as ID, applied to the vendor parameter.
        /// </summary>
        public String Vendor
        {
            get
            {
                return Convert.ToString(this.vendor.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToString(this.vendor.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.vendor.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Numeric reads use the invariant culture, so a stored string "1.5" reads as 1.5 under any
        /// UI locale, and a null value reads as 0.
        /// </summary>
        public Double MaximalCurrent
        {
            get
            {
                return Convert.ToDouble(this.maximalCurrent.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // Exact double comparison, so a new value that differs only in the last bit still
                // opens a transaction and writes.
                if (Convert.ToDouble(this.maximalCurrent.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        // Stores the boxed Double itself, so later reads convert the number
                        // directly and do not parse text.
                        this.maximalCurrent.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern as MaximalCurrent, applied to the holding-current parameter.
        /// </summary>
        public Double HoldingCurrent
        {
            get
            {
                return Convert.ToDouble(this.holdingCurrent.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.holdingCurrent.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.holdingCurrent.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the nominal-current parameter.
        /// </summary>
        public Double NominalCurrent
        {
            get
            {
                return Convert.ToDouble(this.nominalCurrent.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.nominalCurrent.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.nominalCurrent.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the ramp-up-time parameter.
        /// </summary>
        public Double RampUpTime
        {
            get
            {
                return Convert.ToDouble(this.rampUpTime.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.rampUpTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.rampUpTime.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the kT_Factor parameter.
        /// </summary>
        public Double KT_Factor
        {
            get
            {
                return Convert.ToDouble(this.kT_Factor.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.kT_Factor.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.kT_Factor.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the kT0_Factor parameter, which is a separate field from
        /// kT_Factor.
        /// </summary>
        public Double KT0_Factor
        {
            get
            {
                return Convert.ToDouble(this.kT0_Factor.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.kT0_Factor.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.kT0_Factor.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the backEMF parameter.
        /// </summary>
        public Double BackEMF
        {
            get
            {
                return Convert.ToDouble(this.backEMF.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.backEMF.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.backEMF.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the maximal-temperature parameter.
        /// </summary>
        public Double MaximalTemperature
        {
            get
            {
                return Convert.ToDouble(this.maximalTemperature.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.maximalTemperature.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.maximalTemperature.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern; the property name is spelled TorqueOfIntertia, and nameof in
        /// InitMadaParameter uses that exact spelling for the lookup.
        /// </summary>
        public Double TorqueOfIntertia
        {
            get
            {
                return Convert.ToDouble(this.torqueOfIntertia.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.torqueOfIntertia.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.torqueOfIntertia.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the winding-inductance parameter.
        /// </summary>
        public Double WindingInductance
        {
            get
            {
                return Convert.ToDouble(this.windingInductance.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.windingInductance.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.windingInductance.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the winding-resistance parameter.
        /// </summary>
        public Double WindingResistance
        {
            get
            {
                return Convert.ToDouble(this.windingResistance.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.windingResistance.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.windingResistance.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Integer parameter; a stored double is rounded to the nearest even integer by
        /// Convert.ToInt32, so 2.5 reads as 2 and 3.5 as 4, while a stored string "2.5" throws a
        /// FormatException.
        /// </summary>
        public Int32 PolePairNumber
        {
            get
            {
                return Convert.ToInt32(this.polePairNumber.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToInt32(this.polePairNumber.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.polePairNumber.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Boolean parameter; a stored string "true" or "False" parses case-insensitively, a
        /// nonzero number reads as true, and null reads as false.
        /// </summary>
        public Boolean BrakeDataAvailable
        {
            get
            {
                return Convert.ToBoolean(this.brakeDataAvailable.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToBoolean(this.brakeDataAvailable.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataAvailable.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the brake open-time parameter.
        /// </summary>
        public Double BrakeDataOpenTime
        {
            get
            {
                return Convert.ToDouble(this.brakeDataOpenTime.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataOpenTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataOpenTime.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the brake close-time parameter.
        /// </summary>
        public Double BrakeDataCloseTime
        {
            get
            {
                return Convert.ToDouble(this.brakeDataCloseTime.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataCloseTime.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataCloseTime.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the brake cool-off coefficient.
        /// </summary>
        public Double BrakeDataCoolOffCoeff
        {
            get
            {
                return Convert.ToDouble(this.brakeDataCoolOffCoeff.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataCoolOffCoeff.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataCoolOffCoeff.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the brake maximal-energy parameter.
        /// </summary>
        public Double BrakeDataMaximalEnergy
        {
            get
            {
                return Convert.ToDouble(this.brakeDataMaximalEnergy.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataMaximalEnergy.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataMaximalEnergy.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to brakeDataHoldingTorque, which is separate from the
        /// HoldingTorque speed-torque view model.
        /// </summary>
        public Double BrakeDataHoldingTorque
        {
            get
            {
                return Convert.ToDouble(this.brakeDataHoldingTorque.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataHoldingTorque.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataHoldingTorque.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the brake torque parameter.
        /// </summary>
        public Double BrakeDataTorque
        {
            get
            {
                return Convert.ToDouble(this.brakeDataTorque.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.brakeDataTorque.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.brakeDataTorque.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same boolean pattern as BrakeDataAvailable, applied to the encoder flag.
        /// </summary>
        public Boolean EncoderDataAvailable
        {
            get
            {
                return Convert.ToBoolean(this.encoderDataAvailable.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToBoolean(this.encoderDataAvailable.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.encoderDataAvailable.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Kept as a string, not a number, so the value is stored and compared as text exactly as
        /// entered.
        /// </summary>
        public String EncoderDataRatioMotorEncoder
        {
            get
            {
                return Convert.ToString(this.encoderDataRatioMotorEncoder.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToString(this.encoderDataRatioMotorEncoder.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.encoderDataRatioMotorEncoder.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Same double pattern, applied to the encoder offset parameter.
        /// </summary>
        public Double EncoderDataOffset
        {
            get
            {
                return Convert.ToDouble(this.encoderDataOffset.ParameterValue, CultureInfo.InvariantCulture);
            }
            set
            {
                if (Convert.ToDouble(this.encoderDataOffset.ParameterValue, CultureInfo.InvariantCulture) != value)
                {
                    using (var trans = new OsTrans(this.DomainMotor))
                    {
                        this.encoderDataOffset.ParameterValue = value;

                        trans.EndUpdate();
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves each parameter from the motor's MachineData once and caches it, so the property
        /// accessors never look parameters up again.
        /// </summary>
        private void InitMadaParameter()
        {
            // nameof ties each lookup name to its property name; renaming a property therefore
            // changes the parameter name it looks up.
            this.id = GetMadaParameter(this.DomainMotor.MachineData, nameof(ID));
            this.id.ObjectChanged += this.madaParam_ObjectChanged;

            this.vendor = GetMadaParameter(this.DomainMotor.MachineData, nameof(Vendor));
            this.vendor.ObjectChanged += this.madaParam_ObjectChanged;

            this.maximalCurrent = GetMadaParameter(this.DomainMotor.MachineData, nameof(MaximalCurrent));
            this.maximalCurrent.ObjectChanged += this.madaParam_ObjectChanged;

            this.holdingCurrent = GetMadaParameter(this.DomainMotor.MachineData, nameof(HoldingCurrent));
            this.holdingCurrent.ObjectChanged += this.madaParam_ObjectChanged;

            this.nominalCurrent = GetMadaParameter(this.DomainMotor.MachineData, nameof(NominalCurrent));
            this.nominalCurrent.ObjectChanged += this.madaParam_ObjectChanged;

            this.rampUpTime = GetMadaParameter(this.DomainMotor.MachineData, nameof(RampUpTime));
            this.rampUpTime.ObjectChanged += this.madaParam_ObjectChanged;

            this.kT_Factor = GetMadaParameter(this.DomainMotor.MachineData, nameof(KT_Factor));
            this.kT_Factor.ObjectChanged += this.madaParam_ObjectChanged;

            this.kT0_Factor = GetMadaParameter(this.DomainMotor.MachineData, nameof(KT0_Factor));
            this.kT0_Factor.ObjectChanged += this.madaParam_ObjectChanged;

            this.backEMF = GetMadaParameter(this.DomainMotor.MachineData, nameof(BackEMF));
            this.backEMF.ObjectChanged += this.madaParam_ObjectChanged;

            this.maximalTemperature = GetMadaParameter(this.DomainMotor.MachineData, nameof(MaximalTemperature));
            this.maximalTemperature.ObjectChanged += this.madaParam_ObjectChanged;

            this.torqueOfIntertia = GetMadaParameter(this.DomainMotor.MachineData, nameof(TorqueOfIntertia));
            this.torqueOfIntertia.ObjectChanged += this.madaParam_ObjectChanged;

            this.windingInductance = GetMadaParameter(this.DomainMotor.MachineData, nameof(WindingInductance));
            this.windingInductance.ObjectChanged += this.madaParam_ObjectChanged;

            this.windingResistance = GetMadaParameter(this.DomainMotor.MachineData, nameof(WindingResistance));
            this.windingResistance.ObjectChanged += this.madaParam_ObjectChanged;

            this.polePairNumber = GetMadaParameter(this.DomainMotor.MachineData, nameof(PolePairNumber));
            this.polePairNumber.ObjectChanged += this.madaParam_ObjectChanged;

            // Looked up by the literal "SpeedTorqueData", which must match the literal tested in
            // madaParam_ObjectChanged for list rebuilds to take place.
            this.speedTorques = GetMadaParameter(this.DomainMotor.MachineData, "SpeedTorqueData");
            this.speedTorques.ObjectChanged += this.madaParam_ObjectChanged;

            // These two are wrapped directly in VMSpeedTorque objects instead of being cached in
            // fields, and this class subscribes to no events on them.
            OperatingPoint = new VMSpeedTorque(GetMadaParameter(this.DomainMotor.MachineData, nameof(OperatingPoint)), this.objectStore);
            HoldingTorque = new VMSpeedTorque(GetMadaParameter(this.DomainMotor.MachineData, nameof(HoldingTorque)), this.objectStore);

            // Brake and encoder parameters follow, each cached and subscribed exactly like the
            // motor values above.
            this.brakeDataAvailable = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataAvailable));
            this.brakeDataAvailable.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataOpenTime = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataOpenTime));
            this.brakeDataOpenTime.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataCloseTime = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataCloseTime));
            this.brakeDataCloseTime.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataCoolOffCoeff = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataCoolOffCoeff));
            this.brakeDataCoolOffCoeff.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataMaximalEnergy = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataMaximalEnergy));
            this.brakeDataMaximalEnergy.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataHoldingTorque = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataHoldingTorque));
            this.brakeDataHoldingTorque.ObjectChanged += this.madaParam_ObjectChanged;

            this.brakeDataTorque = GetMadaParameter(this.DomainMotor.MachineData, nameof(BrakeDataTorque));
            this.brakeDataTorque.ObjectChanged += this.madaParam_ObjectChanged;

            this.encoderDataAvailable = GetMadaParameter(this.DomainMotor.MachineData, nameof(EncoderDataAvailable));
            this.encoderDataAvailable.ObjectChanged += this.madaParam_ObjectChanged;

            this.encoderDataRatioMotorEncoder = GetMadaParameter(this.DomainMotor.MachineData, nameof(EncoderDataRatioMotorEncoder));
            this.encoderDataRatioMotorEncoder.ObjectChanged += this.madaParam_ObjectChanged;

            this.encoderDataOffset = GetMadaParameter(this.DomainMotor.MachineData, nameof(EncoderDataOffset));
            this.encoderDataOffset.ObjectChanged += this.madaParam_ObjectChanged;
        }

        /// <summary>
        /// Discards every existing VMSpeedTorque and creates a new one for each sub-parameter, so
        /// three entries followed by one added entry produces four new instances and drops the old
        /// three.
        /// </summary>
        private void UpdateLists()
        {
            this.SpeedTorques.Clear();
            // Each sub-parameter is cast to IMadaParameter as it is enumerated, so a sub-parameter
            // of another type would throw here.
            foreach (IMadaParameter speedTorque in this.speedTorques.SubParameters)
            {
                SpeedTorques.Add(new VMSpeedTorque(speedTorque, objectStore));
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Parameter handles assigned once in InitMadaParameter and read by the matching property;
        /// each is subscribed there and unsubscribed in Dispose.
        /// </summary>
        private IMadaParameter id;
        private IMadaParameter vendor;
        private IMadaParameter maximalCurrent;
        private IMadaParameter holdingCurrent;
        private IMadaParameter nominalCurrent;
        private IMadaParameter rampUpTime;
        private IMadaParameter kT_Factor;
        private IMadaParameter kT0_Factor;
        private IMadaParameter backEMF;
        private IMadaParameter maximalTemperature;
        private IMadaParameter torqueOfIntertia;
        private IMadaParameter windingInductance;
        private IMadaParameter windingResistance;
        private IMadaParameter polePairNumber;
        /// <summary>
        /// The SpeedTorqueData container parameter itself, not to be confused with the SpeedTorques
        /// property, which holds its view models.
        /// </summary>
        private IMadaParameter speedTorques;
        private IMadaParameter brakeDataAvailable;
        private IMadaParameter brakeDataOpenTime;
        private IMadaParameter brakeDataCloseTime;
        private IMadaParameter brakeDataCoolOffCoeff;
        private IMadaParameter brakeDataMaximalEnergy;
        private IMadaParameter brakeDataHoldingTorque;
        private IMadaParameter brakeDataTorque;
        private IMadaParameter encoderDataAvailable;
        private IMadaParameter encoderDataRatioMotorEncoder;
        private IMadaParameter encoderDataOffset;


        #endregion

    }
}
