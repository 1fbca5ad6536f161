/*
 * Gives typed access to the drive parameters of one KRC drive, each exposed as a property or node
 * list read through the shared properties accessor. Scalar values sit under either RootPath or
 * RootPathKrc, both inherited from the base class. The five node lists use fixed paths below
 * Mada\Krc instead. Every property and list is built on its first read and cached in its field.
 * Each list turns the nodes it finds into wrapper objects through a private factory, which gives
 * the wrapper an accessor for that node plus the shared access rights manager and context.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Interfaces;
using System;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// Represents drive specific parameters for the KR C4 and prior controller family.
    /// </summary>
    public class DriveParametersKrc : DriveParameters, IDriveParametersKrc
    {
        /// <summary>
        /// These list paths do not include RootPath or RootPathKrc, so changing either root leaves
        /// the node lists where they are.
        /// </summary>
        private const string controlParametersPath = @"Mada\Krc\ControlParameters";
        private const string globalControlParametersPath = @"Mada\Krc\GlobalControlParameters";
        private const string userControlParametersPath = @"Mada\Krc\UserControlParameters";
        private const string prefiltersPath = @"Mada\Krc\Prefilters";
        private const string postfiltersPath = @"Mada\Krc\Postfilters";
        private const string additionalFunctionFilesPath = @"Mada\Krc\AdditionalFunctionFiles";

        /// <summary>
        /// Each cache field stays null until its property is first read. After that, the same
        /// object is returned on every read.
        /// </summary>
        private IPropertiesNodeList<IControlParameter> controlParameters;
        private IProperty<double> delayActValue;
        private IProperty<double> delayCmdValue;
        private IPropertiesNodeList<IGlobalControlParameter> globalControllerParameters;
        private IProperty<bool> inversionPosition;
        private IProperty<bool> inversionTorque;
        private IProperty<bool> inversionVelocity;
        private IProperty<double> limitCurrent;
        private IProperty<double> limitSpeed;
        private IProperty<string> masteringChannelName;
        private IProperty<int> messageDisable;
        private IProperty<double> monitoringPositionLag;
        private IProperty<double> monitoringPositionLagSoft;
        private IProperty<double> monitoringSpeed;
        private IProperty<double> monitoringSpeedLag;
        private IProperty<string> motorSpecialCaseKey;
        private IProperty<string> originalMotorFile;
        private IProperty<string> originalServoFile;
        private IProperty<int> currentToUse;
        private IPropertiesNodeList<IUserControlParameterGroup> userControlParameters;
        private IPropertiesNodeList<IFilter> prefilters;
        private IPropertiesNodeList<IFilter> postfilters;
        private IProperty<int> posEncPolePairNumber;
        private IPropertiesNodeList<IAdditionalFunctionFile> additionalFunctionFiles;
        private IProperty<SensorType> sensorType;
        private IProperty<double> maxSpeedLag;
        private IProperty<string> gearRatio;
        private IProperty<double> additionalBrakeHoldingTorque;
        private IProperty<double> additionalBrakeOpenTime;
        private IProperty<double> additionalBrakeCloseTime;
        private IProperty<double> additionalBrakeDelayTime;
        private IProperty<bool> additionalBrakeDisableShortCircuitStop;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveParametersKrc"/> class.
        /// </summary>
        /// <param name="propertiesAccessor">The atoms object to use.</param>
        /// <param name="accessRightsManager">The access rights manager to use.</param>
        /// <param name="environmentContext">The environment context.</param>
        public DriveParametersKrc(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext environmentContext)
            : base(propertiesAccessor, accessRightsManager, environmentContext)
        {
        }

        public IPropertiesNodeList<IControlParameter> ControlParameters
        {
            // Each node found under controlParametersPath becomes a ControlParameter through
            // CreateControlParameter.
            get { return controlParameters ?? (controlParameters = new PropertiesNodeList<IControlParameter>(this.PropertiesAccessor, CreateControlParameter, controlParametersPath)); }
        }

        public IPropertiesNodeList<IFilter> Prefilters
        {
            // Prefilters and Postfilters share the CreateFilter factory. They differ only in their
            // path and in the extra string argument passed to the list.
            get { return prefilters ?? (prefilters = new PropertiesNodeList<IFilter>(this.PropertiesAccessor, CreateFilter, prefiltersPath, "PreFilter")); }
        }

        public IPropertiesNodeList<IFilter> Postfilters
        {
            get { return postfilters ?? (postfilters = new PropertiesNodeList<IFilter>(this.PropertiesAccessor, CreateFilter, postfiltersPath, "PostFilter")); }
        }

        public IPropertiesNodeList<IAdditionalFunctionFile> AdditionalFunctionFiles
        {
            // This list also takes an extra string argument, here "File", and builds its entries
            // with CreateAdditionalFunctionFile.
            get { return additionalFunctionFiles ?? (additionalFunctionFiles = new PropertiesNodeList<IAdditionalFunctionFile>(this.PropertiesAccessor, CreateAdditionalFunctionFile, additionalFunctionFilesPath, "File")); }
        }

        public IPropertiesNodeList<IUserControlParameterGroup> UserControlParameters
        {
            // Each group found becomes a UserControlParameterGroup, which holds its own nested
            // lists of control and global control parameters.
            get { return userControlParameters ?? (userControlParameters = new PropertiesNodeList<IUserControlParameterGroup>(this.PropertiesAccessor, CreateUserControlParameterGroup, userControlParametersPath)); }
        }

        public IProperty<double> DelayActValue
        {
            // Most scalar values, this one included, are read from RootPath. Only GearRatio,
            // MaxSpeedLag, PosEncPolePairNumber and SensorType use RootPathKrc.
            get { return delayActValue ?? (delayActValue = this.GetPropertyDescription<double>(RootPath, "DelayActValue")); }
        }

        public IProperty<double> DelayCmdValue
        {
            get { return delayCmdValue ?? (delayCmdValue = this.GetPropertyDescription<double>(RootPath, "DelayCmdValue")); }
        }

        public IPropertiesNodeList<IGlobalControlParameter> GlobalControlParameters
        {
            // The cache field is named globalControllerParameters. Each node found under
            // globalControlParametersPath becomes a GlobalControlParameter through
            // CreateGlobalParameter.
            get { return globalControllerParameters ?? (globalControllerParameters = new PropertiesNodeList<IGlobalControlParameter>(this.PropertiesAccessor, CreateGlobalParameter, globalControlParametersPath)); }
        }

        public IProperty<bool> InversionPosition
        {
            get { return inversionPosition ?? (inversionPosition = this.GetPropertyDescription<bool>(RootPath, "InversionPosition")); }
        }

        public IProperty<bool> InversionTorque
        {
            get { return inversionTorque ?? (inversionTorque = this.GetPropertyDescription<bool>(RootPath, "InversionTorque")); }
        }

        public IProperty<bool> InversionVelocity
        {
            get { return inversionVelocity ?? (inversionVelocity = this.GetPropertyDescription<bool>(RootPath, "InversionVelocity")); }
        }

        public IProperty<double> LimitCurrent
        {
            get { return limitCurrent ?? (limitCurrent = this.GetPropertyDescription<double>(RootPath, "LimitCurrent")); }
        }

        public IProperty<double> LimitSpeed
        {
            get { return limitSpeed ?? (limitSpeed = this.GetPropertyDescription<double>(RootPath, "LimitSpeed")); }
        }

        public IProperty<string> MasteringChannelName
        {
            get { return masteringChannelName ?? (masteringChannelName = this.GetPropertyDescription<string>(RootPath, "MasteringChannelName")); }
        }

        public IProperty<int> MessageDisable
        {
            get { return messageDisable ?? (messageDisable = this.GetPropertyDescription<int>(RootPath, "MessageDisable")); }
        }

        public IProperty<double> MonitoringPositionLag
        {
            get { return monitoringPositionLag ?? (monitoringPositionLag = this.GetPropertyDescription<double>(RootPath, "MonitoringPositionLag")); }
        }

        public IProperty<double> MonitoringPositionLagSoft
        {
            get { return monitoringPositionLagSoft ?? (monitoringPositionLagSoft = this.GetPropertyDescription<double>(RootPath, "MonitoringPositionLagSoft")); }
        }

        public IProperty<double> MonitoringSpeed
        {
            get { return monitoringSpeed ?? (monitoringSpeed = this.GetPropertyDescription<double>(RootPath, "MonitoringSpeed")); }
        }

        public IProperty<double> MonitoringSpeedLag
        {
            get { return monitoringSpeedLag ?? (monitoringSpeedLag = this.GetPropertyDescription<double>(RootPath, "MonitoringSpeedLag")); }
        }

        public IProperty<string> MotorSpecialCaseKey
        {
            get { return motorSpecialCaseKey ?? (motorSpecialCaseKey = this.GetPropertyDescription<string>(RootPath, "MotorSpecialCaseKey")); }
        }

        public IProperty<string> OriginalMotorFile
        {
            get { return originalMotorFile ?? (originalMotorFile = this.GetPropertyDescription<string>(RootPath, "OriginalMotorFile")); }
        }

        public IProperty<string> OriginalServoFile
        {
            get { return originalServoFile ?? (originalServoFile = this.GetPropertyDescription<string>(RootPath, "OriginalServoFile")); }
        }

        public IProperty<int> CurrentToUse
        {
            get { return currentToUse ?? (currentToUse = this.GetPropertyDescription<int>(RootPath, "CurrentToUse")); }
        }

        public IProperty<string> GearRatio
        {
            // GearRatio is read from RootPathKrc rather than RootPath and is typed as a string,
            // not a number.
            get { return gearRatio ?? (gearRatio = this.GetPropertyDescription<string>(RootPathKrc, "GearRatio")); }
        }

        public IProperty<double> MaxSpeedLag
        {
            // MaxSpeedLag is also under RootPathKrc, so it is a different stored value from the
            // RootPath monitoring values above.
            get { return maxSpeedLag ?? (maxSpeedLag = this.GetPropertyDescription<double>(RootPathKrc, "MaxSpeedLag")); }
        }

        public IProperty<int> PosEncPolePairNumber
        {
            get { return posEncPolePairNumber ?? (posEncPolePairNumber = this.GetPropertyDescription<int>(RootPathKrc, "PosEncPolePairNumber")); }
        }

        public IProperty<SensorType> SensorType
        {
            // The stored key is "Type", not the property's own name, so anything looking for a
            // "SensorType" key under RootPathKrc will not find this value.
            get { return sensorType ?? (sensorType = this.GetPropertyDescription<SensorType>(RootPathKrc, "Type")); }
        }

        public IProperty<double> AdditionalBrakeHoldingTorque
        {
            // The additional brake values return to RootPath, like the monitoring and inversion
            // values.
            get { return additionalBrakeHoldingTorque ?? (additionalBrakeHoldingTorque = this.GetPropertyDescription<double>(RootPath, "AdditionalBrakeHoldingTorque")); }
        }

        public IProperty<double> AdditionalBrakeOpenTime
        {
            get { return additionalBrakeOpenTime ?? (additionalBrakeOpenTime = this.GetPropertyDescription<double>(RootPath, "AdditionalBrakeOpenTime")); }
        }

        public IProperty<double> AdditionalBrakeCloseTime
        {
            get { return additionalBrakeCloseTime ?? (additionalBrakeCloseTime = this.GetPropertyDescription<double>(RootPath, "AdditionalBrakeCloseTime")); }
        }

        public IProperty<double> AdditionalBrakeDelayTime
        {
            get { return additionalBrakeDelayTime ?? (additionalBrakeDelayTime = this.GetPropertyDescription<double>(RootPath, "AdditionalBrakeDelayTime")); }
        }

        public IProperty<bool> AdditionalBrakeDisableShortCircuitStop
        {
            get { return additionalBrakeDisableShortCircuitStop ?? (additionalBrakeDisableShortCircuitStop = this.GetPropertyDescription<bool>(RootPath, "AdditionalBrakeDisableShortCircuitStop")); }
        }

        private IFilter CreateFilter(IPropertiesNode node)
        {
            // Wraps the node in an accessor obtained from the shared one and passes along the same
            // access rights manager and context. Prefilters and Postfilters both use this factory.
            return new Filter(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context);
        }

        private IControlParameter CreateControlParameter(IPropertiesNode node)
        {
            // The node's simple name becomes the parameter's fallback name, which ControlParameter
            // reports until a DisplayName is stored.
            return new ControlParameter(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context, node.SimpleName());
        }

        private IGlobalControlParameter CreateGlobalParameter(IPropertiesNode node)
        {
            // Built the same way as control parameters: a per-node accessor, the shared rights
            // manager and context, and the node's simple name as fallback name.
            return new GlobalControlParameter(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context, node.SimpleName());
        }

        private IAdditionalFunctionFile CreateAdditionalFunctionFile(IPropertiesNode arg)
        {
            // Produces an AdditionFunctionFile, using that type name as it stands, for each node
            // in the AdditionalFunctionFiles list.
            return new AdditionFunctionFile(PropertiesAccessor.GetNodeAccessor(arg), accessRightsManager, Context);
        }

        private IUserControlParameterGroup CreateUserControlParameterGroup(IPropertiesNode node)
        {
            // Groups receive no name argument, because a group's GroupName reads and writes the
            // node's own Name.
            return new UserControlParameterGroup(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context);
        }
    }
}
