/*
 * Presents a kinematic machine in the WorkVisual property grid. Reflected properties show catalog,
 * type and identity data, mostly read-only. FillProperties appends computed rows: transformation
 * name, node and drive counts, voltage and ballast figures read from Mada/Krc properties, load
 * data and offsets for controllers with firmware below 8.3, and one drop-down row per dynamic
 * transformation variable. The dynamic transformation handler is created in the constructor only
 * when the machine has one. It is shared by all variable rows, and this wrapper owns it and
 * releases it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.WorkVisualCommonUI.Properties;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.WorkVisualWrappers
{
    public class KinematicMachineWrapper : NamedDomainObjectTypeDescriptorWrapper<IKinematicMachine>, IDisposable
    {
        /// <summary>
        /// Null when the machine has no dynamic transformation; FillProperties checks for null
        /// before adding variable rows, and Dispose(bool) disposes it.
        /// </summary>
        private readonly IDynamicTransformation dynamicTransformation;
        private bool disposed;

        public KinematicMachineWrapper(IKinematicMachine originalObject) : base(originalObject)
        {
            if ( originalObject.ContainsDynamicTransformation() )
                dynamicTransformation = originalObject.CreateDynamicTransformationHandler();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string DisplayName
        {
            set
            {
                // The default enum value selects the robot name limit and any other kind selects
                // the external kinematic limit. Both limits depend on the controller's firmware
                // version, and a machine without a controller passes null to the lookup.
                var maxNameLength = KinematicType != default(KinematicTypeEnum)
                                        ? MachineConstants.GetMaxExternalKinematicNameLength(OriginalObject.Controller?.GetFirmwareVersion())
                                        : MachineConstants.GetMaxRobotNameLength(OriginalObject.Controller?.GetFirmwareVersion());
                // Validation, with a minimum length of 1, runs before the assignment, so
                // base.DisplayName is reached only after it returns.
                KrlStringValidation.ValidateAndThrowException(typeof (IKinematicMachine), value, 1, maxNameLength, KinematicType);
                base.DisplayName = value;
            }
        }
        
        [Description("The name of the catalog the machine comes from")]
        [Category("Details")]
        [DisplayName("CatalogName")]
        [ReadOnly(true)]
        public string CatalogName
        {
            get
            {
                return OriginalObject.GetOriginalCatalogName();
            }
        }

        [Description("The version of the catalog the machine comes from")]
        [Category("Details")]
        [DisplayName("CatalogVersion")]
        [ReadOnly(true)]
        public string CatalogVersion
        {
            get
            {
                Version version = OriginalObject.GetOriginalCatalogVersion();
                // A machine without a catalog version shows an empty string instead of null.
                return version != null ? version.ToString() : string.Empty;
            }
        }

        [Description("The type of the kinematic")]
        [Category("Mada")]
        [DisplayName("KinematicType")]
        public KinematicTypeEnum KinematicType
        {
            get
            {
                return OriginalObject.KinematikType;
            }
        }

        /// <summary>
        /// Unlike the catalog editor wrapper, MaterialNumber and Vendor have no setter here, so
        /// they cannot be edited in this grid.
        /// </summary>
        [Description("The material number of the machine")]
        [Category("Details")]
        [DisplayName("MaterialNumber")]
        public string MaterialNumber
        {
            get
            {
                return OriginalObject.MaterialNumber;
            }
        }

        [Description("The vendor of the machine")]
        [Category("Details")]
        [DisplayName("Vendor")]
        public string Vendor
        {
            get
            {
                return OriginalObject.Vendor;
            }
        }

        [Description("The version of the object")]
        [Category("Details")]
        [DisplayName("Version")]
        [ReadOnly(true)]
        public string Version
        {
            get
            {
                return OriginalObject.Version != null ? OriginalObject.Version.ToString() : string.Empty;
            }
            set
            {
                try
                {
                    Version newVersion = new Version(value);
                    OriginalObject.Version = newVersion;
                    WVPropertyGridStatics.Changes = true;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        [Description("The exported date of the machine")]
        [Category("Details")]
        [DisplayName("Exported")]
        [ReadOnly(true)]
        public DateTime? Exported
        {
            get
            {
                // Stays null unless the properties root has an Exported entry, so GetValue is
                // called only for a key that exists.
                DateTime? exported = null;
                if (OriginalObject.PropertiesRoot.ContainsProperty("Exported"))
                    exported = OriginalObject.PropertiesRoot.GetValue<DateTime>("Exported");

                return exported;
            }
        }

        public override void FillProperties( PropertyDescriptorCollection pdc )
        {
            // If OriginalObj is not a kinematic machine, no extra rows are added.
            IKinematicMachine km = OriginalObj as IKinematicMachine;
            if(km == null)
                return;

            // Each row gets a lambda that calls its getter, not a precomputed value. The getters
            // are also called here to decide whether optional rows appear, for example TrafoName
            // only when it is non-empty.
            if(!string.IsNullOrEmpty(GetTrafoName()))
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetTrafoName(), "TrafoName", "Mada",
                                                                    "The KRC transformation name for this kinematic"));

            pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetNodeCount(), "Nodes", "Mada",
                                                                "Count of the nodes"));

            pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetDriveCount(), "Drives", "Mada",
                                                                "Count of the drives"));

            pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetSupplyVoltage(), "SupplyVoltage", "Mada",
                                                                "The required supply voltage for this kinematic"));

            // The row appears only when the formatted texts differ. Supply "SV400" and
            // intermediate 400 both give "400 V", so the row is hidden. A missing intermediate
            // value gives "" against "400 V", so the row is shown with an empty value. When both
            // are missing, both are "" and the row is hidden.
            if (GetIntermediateCircuitVoltage() != GetSupplyVoltage())
            {
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetIntermediateCircuitVoltage(), "IntermediateCircuitVoltage", "Mada",
                                                                "The required intermediate circuit voltage for this kinematic"));
            }

            // The getters return empty strings when their Mada/Krc properties are missing, so
            // those rows are skipped.
            if ( !string.IsNullOrEmpty(GetRequiredBallastResistorPack()))
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetRequiredBallastResistorPack(), "BallastResistor", "Mada",
                                                                    "The required ballast resistor for this machine"));

            if ( !string.IsNullOrEmpty(GetClockingVoltage()))
                pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(this, null, (o1, o2) => GetClockingVoltage(), "ClockingVoltage", "Mada",
                                                                    "The required clocking voltage for this machine"));

            // Mass, mass center point and inertia rows are added only when IsLoadDataNeeded is
            // true.
            if(IsLoadDataNeeded(km.Controller))
            {
                pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObj, "DefaultLoadData", "Mass", "Mass", "LoadData",
                                                             "The mass of the object."));

                // mass center point
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Mass center point X", "MassCenterPoint", "X"));
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Mass center point Y", "MassCenterPoint", "Y"));
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Mass center point Z", "MassCenterPoint", "Z"));
                
                // inertia
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Inertia X", "Inertia", "X"));
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Inertia Y", "Inertia", "Y"));
                pdc.Add(new PropertyDescriptorLoadData(OriginalObject, "Inertia Z", "Inertia", "Z"));

                // geo props
                if (OriginalObject.GeometricStates.Count > 0)
                {
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "X", "X", "Offset", "X Offset"));
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "Y", "Y", "Offset", "Y Offset"));
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "Z", "Z", "Offset", "Z Offset"));
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "A", "A", "Offset", "A Offset"));
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "B", "B", "Offset", "B Offset"));
                    pdc.Add(new PropertyDescriptorSubEntryDouble(OriginalObject.GeometricStates[0], "Offset",
                                                             "C", "C", "Offset", "C Offset"));
                }
            }

            if(dynamicTransformation != null)
                SetupDynamicTransformation(pdc);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls dispose the handler only once; disposed is set even
            // when disposing is false.
            if (!disposed)
            {
                if (disposing)
                {
                    dynamicTransformation?.Dispose();
                }
            }
            disposed = true;
        }

        private void SetupDynamicTransformation(PropertyDescriptorCollection pdc)
        {
            // The values are fetched once here and shared by every row's getter, which reads this
            // dictionary instead of calling GetVariableValues again.
            var variables = dynamicTransformation.Variables;
            IDictionary<string, double?> usedValues = dynamicTransformation.GetVariableValues();
            // Each foreach iteration has its own loop variable, so each lambda below captures its
            // own variable.
            foreach (var variable in variables)
            {
                pdc.Add(new PropertyDescriptor<string>(() => GetDynamicVariableValue(variable, usedValues), v =>
                                                               {
                                                                   SetDynamicVariableValue(variable, dynamicTransformation, v);
                                                               }, variable.DisplayName, Resources.MachineTransformation
                    , null,typeof(string), new DynamicVariableConverter(variable)));
            }
        }

        private bool IsLoadDataNeeded(IDeviceController controller )
        {
            if (controller == null)
                return false;

            string firmware = controller.FirmwareVersion;
            if (string.IsNullOrEmpty(firmware))
                return false;

            try
            {
                // Firmware "8.2.5" gives true; "8.3" and "8.3.1" give false because neither is
                // below 8.3. A single component such as "8" makes Version throw, which gives false
                // like any other text that cannot be parsed.
                Version firmwareVersion = new Version(firmware);
                return firmwareVersion < new Version(8, 3);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string GetSupplyVoltage()
        {
            // A missing property defaults to empty. An "SV" prefix is stripped ignoring case, so
            // "SV400" or "sv400" gives "400 V", and a bare "SV" gives an empty string.
            string v = OriginalObject.PropertiesRoot.GetValue("Mada/Krc/SupplyVoltage", string.Empty);
            if (v.StartsWith("SV", StringComparison.InvariantCultureIgnoreCase))
                v = v.Substring(2);

            if (!string.IsNullOrEmpty(v))
                return v + " V";

            return string.Empty;
        }

        private string GetIntermediateCircuitVoltage()
        {
            // -1 is the default for a missing property and maps to an empty string; 560 gives "560
            // V".
            int v = OriginalObject.PropertiesRoot.GetValue("Mada/Krc/RequiredIntermediateCircuitVoltage", -1);
            if (v == -1)
                return string.Empty;

            return v.ToString() + " V";
        }

        private string GetClockingVoltage()
        {
            return OriginalObject.PropertiesRoot.GetValue("Mada/Krc/ClockingVoltage", string.Empty);
        }

        private string GetRequiredBallastResistorPack()
        {
            // The value is divided by 1000 and shown with up to three decimals in the current
            // culture: 1500 gives "1.5 kW" and 2000 gives "2 kW". The missing default, -1, gives
            // an empty string.
            int rbv = OriginalObject.PropertiesRoot.GetValue("Mada/Krc/RequiredBallastResistorPack", -1);
            if (rbv == -1)
                return string.Empty;

            return string.Format("{0:0.###} kW", (rbv / 1000.0));
        }

        private string GetTrafoName()
        {
            return OriginalObject.PropertiesRoot.GetValue("Mada/Krc/TrafoName", string.Empty);
        }

        private string GetNodeCount()
        {
            // A null node list gives an empty string and an empty list gives "0".
            return OriginalObject.KinematicNodes != null
                       ? OriginalObject.KinematicNodes.Count.ToString(CultureInfo.InvariantCulture)
                       : string.Empty;
        }
        
        private string GetDriveCount()
        {
            if(OriginalObject.KinematicNodes == null)
                return string.Empty;

            // Nodes without a master drive add nothing. Example: one master with two slaves, one
            // of which has its own slave, gives 1 + 1 + (1 + 1) = 4.
            return OriginalObject.KinematicNodes.Where(kinematicNode => kinematicNode.MasterDrive != null)
                                 .Sum(kinematicNode => GetDrivesCount(kinematicNode.MasterDrive)).ToString(CultureInfo.InvariantCulture);
        }

        private int GetDrivesCount(IDrive drive)
        {
            // Counts the drive itself as 1 and adds the full count of each slave subtree; a null
            // SlaveDrives list ends that branch.
            int retVal = 1;
            if (drive.SlaveDrives == null)
                return retVal;

            foreach (var slave in drive.SlaveDrives)
            {
                retVal += GetDrivesCount(slave);
            }

            return retVal;
        }

        private string GetDynamicVariableValue(IDynamicTransformationVariable variable, IDictionary<string, double?> usedValues)
        {
            double? usedValue;

            // A variable that is missing from the dictionary, or mapped to null, shows
            // Resources.UnknownValue.
            if (!usedValues.TryGetValue(variable.Name, out usedValue) || !usedValue.HasValue)
            {
                return Resources.UnknownValue;
            }

            return usedValue.Value.ToString(CultureInfo.CurrentCulture);
        }

        private void SetDynamicVariableValue(IDynamicTransformationVariable variable, IDynamicTransformation dynamicTransformation, string s)
        {
            // Text is matched against value display names ignoring case, and the first match wins.
            // Text that matches nothing leaves the transformation unchanged.
            var values = variable.Values.FirstOrDefault(v => s.Equals(v.DisplayName, StringComparison.InvariantCultureIgnoreCase));
            if (values == null)
                return;

            dynamicTransformation.SetVariableValue(variable.Name, values.Value);
        }
    }
}
