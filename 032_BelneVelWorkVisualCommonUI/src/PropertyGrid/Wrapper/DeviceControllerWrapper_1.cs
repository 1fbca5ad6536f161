using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.Online;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper class for <see cref="IDeviceController"/> objects.
    /// </summary>
    /// <typeparam name="T">Type of the original object that was wrapped.</typeparam>
    public class DeviceControllerWrapper<T> : NamedDomainModuleWrapper<T> where T : IDeviceController
    {
        /// <summary>
        /// The DataItemName of BallastResistorMaxCount PropertiesNode child.
        /// </summary>
        private const string BallastResistorName = "BallastResistorMaxCount";

        /// <summary>
        /// The regular expression for parsing SIDs.
        /// </summary>
        private readonly Regex sidRegex = new Regex(@"^S-\d-\d+-(\d+-){1,14}\d+$");

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerWrapper{T}"/> class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public DeviceControllerWrapper(T originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Gets or sets the value of the maximal count of ballast resistors of the controller.
        /// </summary>
        [Category("Details")]
        [Description("Gets or sets the value of the maximal count of ballast resistors of the controller")]
        public int? BallastResistorMaxCount
        {
            get
            {
                // An absent node reads as null, so the grid shows an empty value until a count is
                // first set.
                return this.OriginalObject.PropertiesRoot.ContainsProperty(BallastResistorName)
                           ? this.OriginalObject.PropertiesRoot.GetValue<int?>(BallastResistorName)
                           : null;
            }

            set
            {
                // Changes is flagged on every assignment, including one that repeats the current
                // value.
                WVPropertyGridStatics.Changes = true;

                // Should we create a new node or update an existing one?
                if (!this.OriginalObject.PropertiesRoot.ContainsProperty(BallastResistorName))
                {
                    // Each branch wraps its single write in its own transaction, and the
                    // transaction is ended before the using block disposes it.
                    using (
                        OsTrans transaction =
                            new OsTrans(this.OriginalObject))
                    {
                        this.OriginalObject.PropertiesRoot.CreateProperty(
                            BallastResistorName, (object)value);
                        transaction.EndUpdate();
                    }
                }
                else
                {
                    using (
                        OsTrans transaction =
                            new OsTrans(this.OriginalObject))
                    {
                        this.OriginalObject.PropertiesRoot.SetValue(
                            BallastResistorName, value);
                        transaction.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of <see cref="IDeviceController.BaseAddress"/>.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1404:CodeAnalysisSuppressionMustHaveJustification",
            Justification = "Reviewed.")]
        [Description("The base address of this object.")]
        public string BaseAddress
        {
            get
            {
                return this.OriginalObject.BaseAddress;
            }

            set
            {
                // Setting the current address again does nothing: there is no lookup and no change
                // flag.
                if (value != this.OriginalObject.BaseAddress)
                {
                    // The lookup may also overwrite the controller Identifier. It throws
                    // InvalidDataException when no online target has this address or the
                    // identifiers disagree, and in that case the stored address stays unchanged.
                    if (this.TryReachCorrectTarget(value))
                    {
                        WVPropertyGridStatics.Changes = true;

                        this.OriginalObject.BaseAddress = value;
                    }
                    else
                    {
                        // Without the online-device service the new address is rejected: the old
                        // one stays and the change flag is cleared.
                        WVPropertyGridStatics.Changes = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public override string DisplayName
        {
            set
            {
                WVPropertyGridStatics.Changes = true;

                // Surrounding whitespace is dropped before validation, so "  R1 " is checked and
                // stored as "R1". A whitespace-only name trims to empty and fails the minimum
                // length of 1.
                var finalValue = value.Trim();

                KrlStringValidation.ValidateAndThrowException(typeof(IDeviceController), finalValue, 1, DeviceControllerNameHelper.MaxNameLength);

                base.DisplayName = finalValue;
            }
        }

        /// <summary>
        /// Gets the firmware type of this object.
        /// </summary>
        [Description("The firmware type of this object.")]
        public string FirmwareType
        {
            get
            {
                // A null ControllerType counts as not VSS.
                bool isVssController = this.OriginalObject.ControllerType != null &&
                                   this.OriginalObject.ControllerType.StartsWith("V", StringComparison.InvariantCultureIgnoreCase);

                // Sunrise controllers report their own firmware type. Every other controller gets
                // "VSS" or "KSS" from the first letter of ControllerType, so "vx" gives "VSS"
                // because case is ignored.
                if (this.OriginalObject.IsSunriseController())
                {
                    return this.OriginalObject.FirmwareType;
                }

                return isVssController ? "VSS" : "KSS";
            }
        }

        /// <summary>
        /// Gets the <see cref="IDeviceController.FirmwareVersion"/> of the original
        /// <see cref="IDeviceController"/> object.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1404: Code analysis suppression should have justification",
            Justification = "Reviewed.")]
        [Description("The firmware version of this object.")]
        public string FirmwareVersion
        {
            get
            {
                return this.OriginalObject.FirmwareVersion;
            }
        }

        /// <summary>
        /// Gets the <see cref="IDeviceController.Identifier"/> of the original
        /// <see cref="IDeviceController"/> object.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1404: Code analysis suppression should have justification",
            Justification = "Reviewed.")]
        [Description("The identifier of this object.")]
        public string Identifier
        {
            get
            {
                return this.OriginalObject.Identifier;
            }
        }

        /// <summary>
        /// Gets the SafetyId of this controller.
        /// </summary>
        [Description("The SafetyId of this controller.")]
        public string SafetyId
        {
            get
            {
                // Without a safety description the field shows empty. Invariant culture keeps the
                // number free of culture-specific formatting.
                return this.OriginalObject.SafetyDescription == null
                           ? string.Empty
                           : this.OriginalObject.SafetyDescription.SafetyId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the <see cref="IDeviceController.SerialNumber"/> of the original
        /// <see cref="IDeviceController"/> object.
        /// </summary>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1404: Code analysis suppression should have justification",
            Justification = "Reviewed.")]
        [Description("The serial number of this object.")]
        public string SerialNumber
        {
            get
            {
                return this.OriginalObject.SerialNumber;
            }
        }

        /// <summary>
        /// Gets or Sets the SupplyVoltage.
        /// </summary>
        [Category("Details")]
        [Description("Gets or sets the value of supply voltage of the controller")]
        public int? SupplyVoltage
        {
            get
            {
                return this.OriginalObject.GetSupplyVoltage();
            }

            set
            {
                WVPropertyGridStatics.Changes = true;

                using (OsTrans transaction = new OsTrans(this.OriginalObject))
                {
                    try
                    {
                        // An out-of-range voltage is logged as a warning instead of thrown, so the
                        // grid shows no error. The transaction is ended in both cases.
                        this.OriginalObject.SetSupplyVoltage(value);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        MessageLogger.WriteWarning(
                            "General",
                            "PropertyValue_InvalidValue",
                            "BelneVel.AtomsServices.Resources",
                            value);
                    }

                    transaction.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the voltages supported by the controller.
        /// </summary>
        [DisplayName("SupportedSupplyVoltages")]
        [Category("Details")]
        [Description("Gets the voltages supported by the controller.")]
        public string SupportedSupplyVoltages
        {
            get
            {
                var voltages = this.OriginalObject.GetCompatibleSupplyVoltages();

                var returnValue = new System.Collections.Generic.List<string>(voltages.Count);

                foreach (var voltage in voltages)
                {
                    // A 0 entry is shown as 400 unless 400 is already listed. For example, {0,
                    // 480} reads "400, 480", while {0, 400} reads "0, 400".
                    int value = voltage == 0 && !voltages.Any(v => v == 400) ? 400 : voltage;

                    returnValue.Add(value.ToString());
                }

                return string.Join(", ", returnValue.OrderBy(v => v).ToArray());
            }
        }

        /// <summary>
        /// Gets the EnergySupplyType.
        /// </summary>
        [Category("Details")]
        [Description("The energy supply type of the controller")]
        public string SupplyType
        {
            get
            {
                return this.OriginalObject.GetEnergySupplyType().ToString();
            }
        }

        /// <summary>
        /// Gets the NominalSupplyVoltage.
        /// </summary>
        [Category("Details")]
        [DisplayName("NominalSupplyVoltage")]
        [Description("Gets or sets the value of nominal supply voltage of the controller")]
        public int? NominalSupplyVoltage
        {
            get
            {
                return this.OriginalObject.GetNominalSupplyVoltage();
            }
        }

        /// <summary>
        /// Gets the nominal supply voltages supported by the controller.
        /// </summary>
        [DisplayName("SupportedNominalSupplyVoltages")]
        [Category("Details")]
        [Description("Gets the nominal supply voltages supported by the controller.")]
        public string NominalSupplyVoltages
        {
            get
            {
                // Returns empty when no nominal voltage is set, even if supported values exist.
                if (!this.OriginalObject.GetNominalSupplyVoltage().HasValue)
                {
                    return string.Empty;
                }

                string returnValue = string.Join(", ", this.OriginalObject.GetSupportedNominalSupplyVoltages());

                return string.Join(", ", returnValue);
            }
        }

        /// <summary>
        /// Gets the team that this controller is part of.
        /// </summary>
        [Description("The team this controller is part of.")]
        public string Team
        {
            get
            {
                // A controller with no team shows the resource text for an independent controller.
                return this.OriginalObject.Team == null ? Resources.IndependentController : this.OriginalObject.Team.DefaultName();
            }
        }

        /// <summary>
        /// Tries to reach a device with a changed base address and synchronize its identifier.
        /// </summary>
        /// <param name="ipAddress">The address of the device to validate and sync.</param>
        /// <returns>Flag that shows if synchronization occurred successfully.</returns>
        private bool TryReachCorrectTarget(string ipAddress)
        {
            // An empty or null address is accepted without any lookup, so clearing the address
            // always succeeds.
            if (string.IsNullOrEmpty(ipAddress))
            {
                return true;
            }

            // Check whether the target device can be reached through the new address.
            IOnlineDevices onlineDevices = BelneVel.AFApplicationCore.TheApplication.GetService<IOnlineDevices>();

            // Returning false rather than throwing makes the setter keep the old address without
            // an error.
            if (onlineDevices == null)
            {
                return false;
            }

            // Addresses are compared by exact string equality, and the first matching target wins.
            // Targets without an address are skipped.
            var target = onlineDevices.GetTargetDevices().FirstOrDefault(td => td.BaseAddress != null && td.BaseAddress.Equals(ipAddress));
            if (target == null)
            {
                throw new InvalidDataException(Resources.TargetNotFound);
            }

            // The pattern needs "S-", one digit, then three to sixteen more dash-separated
            // numbers. For example, "S-1-5-21-7" matches while "S-1-5-21" does not. Regex.IsMatch
            // throws ArgumentNullException when Identifier is null.
            if (this.sidRegex.IsMatch(this.OriginalObject.Identifier))
            {
                // A controller that already holds a SID must match the target Id exactly, so a
                // different device at that address is rejected rather than adopted.
                if (this.OriginalObject.Identifier.Equals(target.Id))
                {
                    return true;
                }

                throw new InvalidDataException(Resources.SidsNotMatching);
            }

            // An identifier that is not in SID form is replaced by the target Id. This happens
            // before the setter stores the new address.
            this.OriginalObject.Identifier = target.Id;

            return true;
        }
    }
}
