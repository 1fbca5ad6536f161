/*
 * Stores cabinet-control parameters as typed properties in an IPropertiesAccessor, each under a
 * fixed backslash-separated path, and exposes them through ICabCtrlParametersProvider. Every
 * getter checks PropertyExists first and returns a fallback when the path is absent, so reads work
 * before any structure exists. Every setter writes straight through with SetPropertyValue, using
 * the same type its getter reads. CreateDefaultDataStructure fills in whichever of the seventeen
 * paths are still missing, then copies three settings from a second provider when one was passed
 * to the constructor. IsCabCtrlInitialized reports whether all seventeen paths are present.
 */
namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.MadaConfig.CodeGeneration.Interfaces;

    public class CabCtrlParametersProvider : ICabCtrlParametersProvider
    {
        /// <summary>
        /// The first segment groups each path into a section. A getter and setter pair share one
        /// constant, and CreateDefaultDataStructure and IsCabCtrlInitialized list the same
        /// seventeen paths, so a new path has to be added to the property, to both methods and to
        /// nothing else for them to stay consistent.
        /// </summary>
        private const string PowerDownByPlcActivatedPath = @"PowerDownByPlc\Activated";
        private const string PowerDownByPlcInputDriverPath = @"PowerDownByPlc\Input\Driver";
        private const string PowerDownByPlcInputBusPath = @"PowerDownByPlc\Input\Bus";
        private const string PowerDownByPlcInputOffsetPath = @"PowerDownByPlc\Input\BitOffset";

        private const string PowerDownByPlcOutputDriverPath = @"PowerDownByPlc\Output\Driver";
        private const string PowerDownByPlcOutputBusPath = @"PowerDownByPlc\Output\Bus";
        private const string PowerDownByPlcOutputOffsetPath = @"PowerDownByPlc\Output\BitOffset";

        private const string UserInterfaceActivatedPath = @"UserInterface\Activated";
        private const string UserInterfaceOutputDriverPath = @"UserInterface\Input\Driver";
        private const string UserInterfaceOutputBusPath = @"UserInterface\Input\Bus";
        private const string UserInterfaceOutputOffsetPath = @"UserInterface\Input\BitOffset";

        private const string RetroFitActivatedPath = @"RetroFit\Activated";
        private const string RetroFitInputDriverPath = @"RetroFit\Input\Driver";
        private const string RetroFitInputBusPath = @"RetroFit\Input\Bus";
        private const string RetroFitInputOffsetPath = @"RetroFit\Input\BitOffset";

        private const string TrafoTempMonitoringPath = @"TrafoTemp\Monitoring";
        private const string ClimateDeviceMonitoringPath = @"ClimateDevice\Monitoring";

        /// <summary>
        /// Generic fallbacks returned for missing driver, bus and offset paths, and written by
        /// CreateDefaultDataStructure. For example, reading PowerDownByPlcInputOffset before
        /// anything is stored yields -1.
        /// </summary>
        private const string DefaultDriverName = "DriverName";
        private const string DefaultBusName = "BusName";
        private const int DefaultBitOffset = -1;

        /// <summary>
        /// The RetroFit input uses its own fallbacks instead of the generic ones. With nothing
        /// stored, RetroFitInputDriver reads "ECatIODriver", RetroFitInputBus reads "SYS-X44" and
        /// RetroFitInputOffset reads 208. CreateDefaultDataStructure writes the same values, so
        /// reads give the same result before and after initialization.
        /// </summary>
        private const string DefaultRetroFitInputDriverName = "ECatIODriver";
        private const string DefaultRetroFitInputBusName = "SYS-X44";
        private const int DefaultRetroFitInputOffset = 208;
        
        private readonly IPropertiesAccessor propertiesAccessor;
        /// <summary>
        /// Optional source for ImportSettings; it stays null when the single-argument constructor
        /// is used, and then nothing is imported.
        /// </summary>
        private readonly ICabCtrlParametersProvider importer;

        public CabCtrlParametersProvider(IPropertiesAccessor propertiesAccessor)
        {
            this.propertiesAccessor = propertiesAccessor;
        }
        
        /// <summary>
        /// The importer is consulted only from CreateDefaultDataStructure; none of the property
        /// getters read from it.
        /// </summary>
        public CabCtrlParametersProvider(IPropertiesAccessor propertiesAccessor, ICabCtrlParametersProvider importer)
        {
            this.propertiesAccessor = propertiesAccessor;
            this.importer = importer;
        }

        public bool PowerDownByPlcActivated
        {
            get
            {
                // Falls back to false while the path has not been written.
                return this.GetBoolValue(PowerDownByPlcActivatedPath, false);
            }
            set
            {
                // CreateDefaultDataStructure assigns its defaults through these setters, so
                // changing a setter also changes what initialization stores.
                this.propertiesAccessor.SetPropertyValue<bool>(PowerDownByPlcActivatedPath, value);
            }
        }

        public string PowerDownByPlcOutputDriver
        {
            get
            {
                // With no stored value this returns the generic "DriverName" fallback, not null or
                // an empty string.
                return this.GetDriverName(PowerDownByPlcOutputDriverPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(PowerDownByPlcOutputDriverPath, value);
            }
        }

        public string PowerDownByPlcOutputBus
        {
            get
            {
                return this.GetBusName(PowerDownByPlcOutputBusPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(PowerDownByPlcOutputBusPath, value);
            }
        }

        public int PowerDownByPlcOutputOffset
        {
            get
            {
                // GetBitOffset's default parameter applies here, so the value reads -1 until an
                // offset is stored.
                return this.GetBitOffset(PowerDownByPlcOutputOffsetPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<int>(PowerDownByPlcOutputOffsetPath, value);
            }
        }

        public string PowerDownByPlcInputDriver
        {
            get
            {
                return this.GetDriverName(PowerDownByPlcInputDriverPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(PowerDownByPlcInputDriverPath, value);
            }
        }

        public string PowerDownByPlcInputBus
        {
            get
            {
                return this.GetBusName(PowerDownByPlcInputBusPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(PowerDownByPlcInputBusPath, value);
            }
        }

        public int PowerDownByPlcInputOffset
        {
            get
            {
                return this.GetBitOffset(PowerDownByPlcInputOffsetPath);
            }
            set
            {
                
                this.propertiesAccessor.SetPropertyValue<int>(PowerDownByPlcInputOffsetPath, value);
            }
        }

        public bool UserInterfaceActivated
        {
            get
            {
                return this.GetBoolValue(UserInterfaceActivatedPath, false);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<bool>(UserInterfaceActivatedPath, value);
            }
        }

        public string UserInterfaceOutputDriver
        {
            get
            {
                return this.GetDriverName(UserInterfaceOutputDriverPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(UserInterfaceOutputDriverPath, value);
            }
        }

        public string UserInterfaceOutputBus
        {
            get
            {
                return this.GetBusName(UserInterfaceOutputBusPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(UserInterfaceOutputBusPath, value);
            }
        }

        public int UserInterfaceOutputOffset
        {
            get
            {
                return this.GetBitOffset(UserInterfaceOutputOffsetPath);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<int>(UserInterfaceOutputOffsetPath, value);
            }
        }

        public bool TrafoTempMonitoring
        {
            get
            {
                // Kept here as a stored bool; ImportSettings may overwrite it with the importer's
                // value.
                return this.GetBoolValue(TrafoTempMonitoringPath, false);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<bool>(TrafoTempMonitoringPath, value);
            }
        }

        public bool ClimateDeviceMonitoring
        {
            get
            {
                return this.GetBoolValue(ClimateDeviceMonitoringPath, false);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<bool>(ClimateDeviceMonitoringPath, value);
            }
        }

        public bool RetroFitActivated
        {
            get
            {
                return this.GetBoolValue(RetroFitActivatedPath, false);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<bool>(RetroFitActivatedPath, value);
            }
        }

        public string RetroFitInputDriver
        {
            get
            {
                // Passing the RetroFit default overrides GetDriverName's optional "DriverName"
                // fallback; the bus and offset getters below do the same.
                return this.GetDriverName(RetroFitInputDriverPath, DefaultRetroFitInputDriverName);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(RetroFitInputDriverPath, value);
            }
        }

        public string RetroFitInputBus
        {
            get
            {
                return this.GetBusName(RetroFitInputBusPath, DefaultRetroFitInputBusName);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<string>(RetroFitInputBusPath, value);
            }
        }

        public int RetroFitInputOffset
        {
            get
            {
                return this.GetBitOffset(RetroFitInputOffsetPath, DefaultRetroFitInputOffset);
            }
            set
            {
                this.propertiesAccessor.SetPropertyValue<int>(RetroFitInputOffsetPath, value);
            }
        }

        public void CreateDefaultDataStructure()
        {
            // Each path is written only when it is absent, so values already stored are kept. A
            // second call writes no defaults; only the import at the end runs again.
            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcActivatedPath))
            {
                this.PowerDownByPlcActivated = false;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputBusPath))
            {
                this.PowerDownByPlcOutputBus = DefaultBusName;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputOffsetPath))
            {
                this.PowerDownByPlcOutputOffset = DefaultBitOffset;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputDriverPath))
            {
                this.PowerDownByPlcOutputDriver = DefaultDriverName;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcInputOffsetPath))
            {
                this.PowerDownByPlcInputOffset = DefaultBitOffset;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcInputDriverPath))
            {
                this.PowerDownByPlcInputDriver = DefaultDriverName;
            }

            if (!this.propertiesAccessor.PropertyExists(PowerDownByPlcInputBusPath))
            {
                this.PowerDownByPlcInputBus = DefaultBusName;
            }

            if (!this.propertiesAccessor.PropertyExists(UserInterfaceActivatedPath))
            {
                this.UserInterfaceActivated = false;
            }

            if (!this.propertiesAccessor.PropertyExists(UserInterfaceOutputBusPath))
            {
                this.UserInterfaceOutputBus = DefaultBusName;
            }

            if (!this.propertiesAccessor.PropertyExists(UserInterfaceOutputDriverPath))
            {
                this.UserInterfaceOutputDriver = DefaultDriverName;
            }

            if (!this.propertiesAccessor.PropertyExists(UserInterfaceOutputOffsetPath))
            {
                this.UserInterfaceOutputOffset = DefaultBitOffset;
            }

            if (!this.propertiesAccessor.PropertyExists(TrafoTempMonitoringPath))
            {
                this.TrafoTempMonitoring = false;
            }

            if (!this.propertiesAccessor.PropertyExists(ClimateDeviceMonitoringPath))
            {
                this.ClimateDeviceMonitoring = false;
            }

            if (!this.propertiesAccessor.PropertyExists(RetroFitActivatedPath))
            {
                this.RetroFitActivated = false;
            }

            if (!this.propertiesAccessor.PropertyExists(RetroFitInputDriverPath))
            {
                this.RetroFitInputDriver = DefaultRetroFitInputDriverName;
            }

            if (!this.propertiesAccessor.PropertyExists(RetroFitInputBusPath))
            {
                this.RetroFitInputBus = DefaultRetroFitInputBusName;
            }

            if (!this.propertiesAccessor.PropertyExists(RetroFitInputOffsetPath))
            {
                this.RetroFitInputOffset = DefaultRetroFitInputOffset;
            }

            // The import runs after the defaults. For TrafoTempMonitoring, ClimateDeviceMonitoring
            // and RetroFitActivated, the importer's values therefore replace both the defaults
            // just written and any values stored earlier.
            if (this.importer != null)
            {
                this.ImportSettings();
            }
        }

        public bool IsCabCtrlInitialized()
        {
            // Tests existence only, not values, so a path that holds its default counts as
            // initialized. The chain stops at the first missing path.
            return this.propertiesAccessor.PropertyExists(PowerDownByPlcActivatedPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputBusPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputOffsetPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcOutputDriverPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcInputOffsetPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcInputDriverPath) &&
                   this.propertiesAccessor.PropertyExists(PowerDownByPlcInputBusPath) &&
                   this.propertiesAccessor.PropertyExists(UserInterfaceActivatedPath) &&
                   this.propertiesAccessor.PropertyExists(UserInterfaceOutputBusPath) &&
                   this.propertiesAccessor.PropertyExists(UserInterfaceOutputDriverPath) &&
                   this.propertiesAccessor.PropertyExists(UserInterfaceOutputOffsetPath) &&
                   this.propertiesAccessor.PropertyExists(TrafoTempMonitoringPath) &&
                   this.propertiesAccessor.PropertyExists(ClimateDeviceMonitoringPath) &&
                   this.propertiesAccessor.PropertyExists(RetroFitActivatedPath) &&
                   this.propertiesAccessor.PropertyExists(RetroFitInputDriverPath) &&
                   this.propertiesAccessor.PropertyExists(RetroFitInputBusPath) && 
                   this.propertiesAccessor.PropertyExists(RetroFitInputOffsetPath);
        }

        private void ImportSettings()
        {
            // An uninitialized importer is skipped entirely, leaving all three settings as they
            // were.
            if (!this.importer.IsCabCtrlInitialized())
            {
                return;
            }

            // Only these three settings are copied; driver, bus, offset and the other activation
            // flags always come from this provider's own store or its defaults.
            this.TrafoTempMonitoring = this.importer.TrafoTempMonitoring;
            this.ClimateDeviceMonitoring = this.importer.ClimateDeviceMonitoring;

            this.RetroFitActivated = this.importer.RetroFitActivated;
        }

        private int GetBitOffset(string path, int defaultValue = DefaultBitOffset)
        {
            // Existence is checked before reading, so a missing path yields the fallback instead
            // of a read. For example, PowerDownByPlcInputOffsetPath gives -1 when absent and the
            // stored int otherwise.
            if (!this.propertiesAccessor.PropertyExists(path))
            {
                return defaultValue;
            }

            return this.propertiesAccessor.GetPropertyValue<int>(path);
        }

        private string GetBusName(string path, string defaultValue = DefaultBusName)
        {
            // Same pattern as GetBitOffset, with "BusName" as the generic fallback;
            // RetroFitInputBus passes "SYS-X44" instead.
            if (!this.propertiesAccessor.PropertyExists(path))
            {
                return defaultValue;
            }

            return this.propertiesAccessor.GetPropertyValue<string>(path);
        }

        private string GetDriverName(string path, string defaultValue = DefaultDriverName)
        {
            // Same pattern, with "DriverName" as the generic fallback.
            if (!this.propertiesAccessor.PropertyExists(path))
            {
                return defaultValue;
            }

            return this.propertiesAccessor.GetPropertyValue<string>(path);
        }
        
        /// <summary>
        /// Has no default parameter, so every bool getter in this class passes false explicitly.
        /// </summary>
        private bool GetBoolValue(string path, bool defaultValue)
        {
            if (!this.propertiesAccessor.PropertyExists(path))
            {
                return defaultValue;
            }

            return this.propertiesAccessor.GetPropertyValue<bool>(path);
        }
    }
}
