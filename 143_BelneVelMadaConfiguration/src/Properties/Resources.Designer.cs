namespace BelneVel.MadaConfiguration.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.MadaConfiguration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access to the data.
        /// </summary>
        internal static string AccessRightsToolTipHeader {
            get {
                return ResourceManager.GetString("AccessRightsToolTipHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permit.
        /// </summary>
        internal static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        internal static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No suitable ballast resistor found for the drive {0}.
        /// </summary>
        internal static string BallastResistorMaxCountNotFound {
            get {
                return ResourceManager.GetString("BallastResistorMaxCountNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ballast resistor pack found for the drive {0}.
        /// </summary>
        internal static string BallastResistorPackCountOfResistorsNotFound {
            get {
                return ResourceManager.GetString("BallastResistorPackCountOfResistorsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ballast resistor pack power configured for the drive {0}.
        /// </summary>
        internal static string BallastResistorPackPowerNotFound {
            get {
                return ResourceManager.GetString("BallastResistorPackPowerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ballast resistor count too low.
        /// </summary>
        internal static string BallastResistorsCountToLow {
            get {
                return ResourceManager.GetString("BallastResistorsCountToLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ballast resistor pack energy is lower than brake energy of the connected drives.
        /// </summary>
        internal static string BrakeEnergyInsufficient {
            get {
                return ResourceManager.GetString("BrakeEnergyInsufficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The CabCtrl file contains default values for most of the settings. You may configure the cabinet as required by changing the values in the respective tag array.
        ///
        ///NOTICE: Do not configure the preconfigured variables. Their order and number is to be kept as they are.
        /// </summary>
        internal static string CabCtrlHelpText {
            get {
                return ResourceManager.GetString("CabCtrlHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No suitable capacity found for {0} on {1}.
        /// </summary>
        internal static string CapacityNotFoundForDevice {
            get {
                return ResourceManager.GetString("CapacityNotFoundForDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , Component: .
        /// </summary>
        internal static string Comma {
            get {
                return ResourceManager.GetString("Comma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No controller bus found for controller &apos;{0}&apos;.
        /// </summary>
        internal static string ControllerBusNotFound {
            get {
                return ResourceManager.GetString("ControllerBusNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No resource found containing label &apos;{0}&apos; with version &apos;{1}&apos; .
        /// </summary>
        internal static string ControllersCatalogIsMissing {
            get {
                return ResourceManager.GetString("ControllersCatalogIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No controller supply voltage found for controller &apos;{0}&apos;.
        /// </summary>
        internal static string ControllerSupplyVoltageNotFound {
            get {
                return ResourceManager.GetString("ControllerSupplyVoltageNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coupling group {0} has a resolver ({1}) with invalid resolver channel.
        /// </summary>
        internal static string CouplingGroupWithInvalidResolverChannel {
            get {
                return ResourceManager.GetString("CouplingGroupWithInvalidResolverChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coupling group &apos;{0}&apos; contains servos from different nodes.
        /// </summary>
        internal static string CouplingGroupWithMixedNodesInController {
            get {
                return ResourceManager.GetString("CouplingGroupWithMixedNodesInController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller &apos;{0}&apos; is in %&apos;{1}&apos; which is not in the list of given nodes.
        /// </summary>
        internal static string CouplingGroupWithTooMuchNodesInController {
            get {
                return ResourceManager.GetString("CouplingGroupWithTooMuchNodesInController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coupling.
        /// </summary>
        internal static string CouplingText {
            get {
                return ResourceManager.GetString("CouplingText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refuse.
        /// </summary>
        internal static string Denie {
            get {
                return ResourceManager.GetString("Denie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no entry with DeviceType: {0}, Capacity {1}, Version {2} for {3}.
        /// </summary>
        internal static string DeviceInfoNotFound {
            get {
                return ResourceManager.GetString("DeviceInfoNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Face-plate distance.
        /// </summary>
        internal static string DistanceFacePlates {
            get {
                return ResourceManager.GetString("DistanceFacePlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} does not support the controller voltage {1}.
        /// </summary>
        internal static string DriveDoesNotSupportTheControllerVoltage {
            get {
                return ResourceManager.GetString("DriveDoesNotSupportTheControllerVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} does not support an output voltage of {1}.
        /// </summary>
        internal static string DriveDoesNotSupportTheIntermediateCircuitVoltage {
            get {
                return ResourceManager.GetString("DriveDoesNotSupportTheIntermediateCircuitVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} doesn&apos;t support an output voltage of {1}.
        /// </summary>
        internal static string DriveNotSupportIntermediateCircuitVoltage {
            get {
                return ResourceManager.GetString("DriveNotSupportIntermediateCircuitVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} doesn&apos;t support the current {1}.
        /// </summary>
        internal static string DriveNotSupportServoCurrent {
            get {
                return ResourceManager.GetString("DriveNotSupportServoCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} doesn&apos;t support a supply voltage of {1}.
        /// </summary>
        internal static string DriveNotSupportSupplyVoltage {
            get {
                return ResourceManager.GetString("DriveNotSupportSupplyVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more drives do not support the controller voltage {0}.
        /// </summary>
        internal static string DrivesDoNotSupportTheControllerVoltage {
            get {
                return ResourceManager.GetString("DrivesDoNotSupportTheControllerVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all drives support the voltages configured for the connected supplies.
        /// </summary>
        internal static string DrivesDoNotSupportTheIntermediateCircuitVoltages {
            get {
                return ResourceManager.GetString("DrivesDoNotSupportTheIntermediateCircuitVoltages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drives.
        /// </summary>
        internal static string DriveViewTitle {
            get {
                return ResourceManager.GetString("DriveViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expandable.
        /// </summary>
        internal static string Expandable {
            get {
                return ResourceManager.GetString("Expandable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter is used.
        /// </summary>
        internal static string FilterIsUsed {
            get {
                return ResourceManager.GetString("FilterIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        internal static string FilterLabel {
            get {
                return ResourceManager.GetString("FilterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kinematic {0} with invalid resolver channel.
        /// </summary>
        internal static string InvalidResolverChannelForCouplingGroup {
            get {
                return ResourceManager.GetString("InvalidResolverChannelForCouplingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KL series does not fit to controller series..
        /// </summary>
        internal static string KlConfigurationSeriesMismatch {
            get {
                return ResourceManager.GetString("KlConfigurationSeriesMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defined within Kernelconfiguration.
        /// </summary>
        internal static string KLDefinition {
            get {
                return ResourceManager.GetString("KLDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The KSP file %s did not contain any drives. At least one drive must be configured..
        /// </summary>
        internal static string KmcsWithNoDrives {
            get {
                return ResourceManager.GetString("KmcsWithNoDrives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The code generation was aborted because invalid / plausibility errors were found.
        /// </summary>
        internal static string MachineDataCodeGenerationAborted {
            get {
                return ResourceManager.GetString("MachineDataCodeGenerationAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine {0} cannot be used with the specified controller. The machine could not be found.
        /// </summary>
        internal static string MachineNotCompatibleToController {
            get {
                return ResourceManager.GetString("MachineNotCompatibleToController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machines {0} cannot be used with the specified controller. One or more machines could not be found.
        /// </summary>
        internal static string MachinesNotCompatibleToController {
            get {
                return ResourceManager.GetString("MachinesNotCompatibleToController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot configure different machines with different circuit voltages on the same supply.
        /// </summary>
        internal static string MachinesWithDifferentCircuitVoltagesOnSameSupply {
            get {
                return ResourceManager.GetString("MachinesWithDifferentCircuitVoltagesOnSameSupply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machines {0} with wrong supply voltage {1}.
        /// </summary>
        internal static string MachinesWithWrongSupplyVoltage {
            get {
                return ResourceManager.GetString("MachinesWithWrongSupplyVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machines.
        /// </summary>
        internal static string MachineViewTitle {
            get {
                return ResourceManager.GetString("MachineViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine {0} with wrong supply voltage {1}.
        /// </summary>
        internal static string MachineWithWrongSupplyVoltage {
            get {
                return ResourceManager.GetString("MachineWithWrongSupplyVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MadaConfigurationComponent {0}.
        /// </summary>
        internal static string MadaConfigurationComponentFinished {
            get {
                return ResourceManager.GetString("MadaConfigurationComponentFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start MadaConfigurationComponent {0}.
        /// </summary>
        internal static string MadaConfigurationComponentStart {
            get {
                return ResourceManager.GetString("MadaConfigurationComponentStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured on the connected supply has a ballast resistor which is valid for the drive {0}.
        /// </summary>
        internal static string MissingBallastResistor {
            get {
                return ResourceManager.GetString("MissingBallastResistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured on the connected supplies has a ballast resistor pack which is valid for the drive {0}.
        /// </summary>
        internal static string MissingBallastResistorPack {
            get {
                return ResourceManager.GetString("MissingBallastResistorPack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No current found for {0} on {1}.
        /// </summary>
        internal static string MissingCurrentForDevice {
            get {
                return ResourceManager.GetString("MissingCurrentForDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeviceDescriptions must be inside "Resources" folder.
        /// </summary>
        internal static string MissingDeviceDescriptions {
            get {
                return ResourceManager.GetString("MissingDeviceDescriptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing external sensor resolver at DriveIndex {0}.
        /// </summary>
        internal static string MissingExternalSensorResolver {
            get {
                return ResourceManager.GetString("MissingExternalSensorResolver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing fast measuring channel for sensor resolver at DriveIndex {0} with resolver channel {1}.
        /// </summary>
        internal static string MissingFastMeasuringChannel {
            get {
                return ResourceManager.GetString("MissingFastMeasuringChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No motor expression configured for the drive {0}.
        /// </summary>
        internal static string MissingMotorExpression {
            get {
                return ResourceManager.GetString("MissingMotorExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing position tracker at robcond.xml in controller %&apos;{0}&apos;.
        /// </summary>
        internal static string MissingPositionTracker {
            get {
                return ResourceManager.GetString("MissingPositionTracker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing position tracker resolver at DriveIndex {0}.
        /// </summary>
        internal static string MissingPositionTrackerResolver {
            get {
                return ResourceManager.GetString("MissingPositionTrackerResolver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing motor sensor resolver at DriveIndex {0}.
        /// </summary>
        internal static string MissingSensorResolver {
            get {
                return ResourceManager.GetString("MissingSensorResolver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing sensor resolver for coupling group {0}.
        /// </summary>
        internal static string MissingSensorResolverForCouplingGroup {
            get {
                return ResourceManager.GetString("MissingSensorResolverForCouplingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo found for {0} on {1}.
        /// </summary>
        internal static string MissingServo {
            get {
                return ResourceManager.GetString("MissingServo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo expression configured for the drive {0}.
        /// </summary>
        internal static string MissingServoExpression {
            get {
                return ResourceManager.GetString("MissingServoExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing servo for coupling group {0}.
        /// </summary>
        internal static string MissingServoForCouplingGroup {
            get {
                return ResourceManager.GetString("MissingServoForCouplingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured on the connected supplies has a ballast resistor which is valid for the drive {0}.
        /// </summary>
        internal static string MissingServoWithCorrectBallastResistor {
            get {
                return ResourceManager.GetString("MissingServoWithCorrectBallastResistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured with nominal current of {0}{1} at the supply.
        /// </summary>
        internal static string MissingServoWithCorrectCurrent {
            get {
                return ResourceManager.GetString("MissingServoWithCorrectCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing supply link.
        /// </summary>
        internal static string MissingSupplyLink {
            get {
                return ResourceManager.GetString("MissingSupplyLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servo and supply component do not have the same supply voltage {2}.
        /// </summary>
        internal static string MixedSupplyVoltages {
            get {
                return ResourceManager.GetString("MixedSupplyVoltages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More then one Main Kinematic defined..
        /// </summary>
        internal static string MoreThanOneMainKinematicFound {
            get {
                return ResourceManager.GetString("MoreThanOneMainKinematicFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen KSS configuration includes robot kinematic systems at {0}. Please expand the robot to address the machines configured in the connected KSP configuration for this robot at the individual controllers.
        /// </summary>
        internal static string MultiKrcMachinesMessage {
            get {
                return ResourceManager.GetString("MultiKrcMachinesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen KSS configuration includes more than one robot kinematic system from the robot &apos;{0}&apos;. Please expand the robot to address the machines configured in the connected KSP configuration for this robot at the individual controllers.
        /// </summary>
        internal static string MultiKrcNodesMessage {
            get {
                return ResourceManager.GetString("MultiKrcNodesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen KSP configuration includes robot kinematic systems at a controller in at: {0}. Please expand the robot to address this machine configured at the individual controllers.
        /// </summary>
        internal static string MultiMachinesMessage {
            get {
                return ResourceManager.GetString("MultiMachinesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen KSP configuration includes more than one robot kinematic system at the robot &apos;{0}&apos;. Please expand the robot to address the machines configured in the connected KSP configuration for this robot at the individual controllers.
        /// </summary>
        internal static string MultiNodesMessage {
            get {
                return ResourceManager.GetString("MultiNodesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple parameter sources found. Expected only one parameter source..
        /// </summary>
        internal static string MultipleParameterSources {
            get {
                return ResourceManager.GetString("MultipleParameterSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen KSP configuration includes robot kinematic systems at {0}.
        /// </summary>
        internal static string MultiRobotsMessage {
            get {
                return ResourceManager.GetString("MultiRobotsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot configure not extra kinematics for the selected controller version.
        /// </summary>
        internal static string MultiTrafoNotKinematicNotSupportedForControllerVersion {
            get {
                return ResourceManager.GetString("MultiTrafoNotKinematicNotSupportedForControllerVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot configure not extra kinematics for the selected controller version.
        /// </summary>
        internal static string MultiTrafoNotKinematicsNotSupportedForControllerVersion {
            get {
                return ResourceManager.GetString("MultiTrafoNotKinematicsNotSupportedForControllerVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No access rights are defined.
        /// </summary>
        internal static string NoAccessRightsDefined {
            get {
                return ResourceManager.GetString("NoAccessRightsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulated axes are ignored by the routine $BRAKE_TEST. Do not choose an axis simulation.
        /// </summary>
        internal static string NoBrakeTestForSimulatedAxesExceptionMessage {
            get {
                return ResourceManager.GetString("NoBrakeTestForSimulatedAxesExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axes connected to a mechanical coupling are not considered by the routine $BRAKE_TEST. Do not use this option or extract the Axes from a mechanical coupling.
        /// </summary>
        internal static string NoBrakeTestForUncouplingEnabledAxesExceptionMessage {
            get {
                return ResourceManager.GetString("NoBrakeTestForUncouplingEnabledAxesExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No custom inline form found for code.
        /// </summary>
        internal static string NoCibFound {
            get {
                return ResourceManager.GetString("NoCibFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No couplings available.
        /// </summary>
        internal static string NoCouplingsAvailable {
            get {
                return ResourceManager.GetString("NoCouplingsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No current information for servo component {0}.
        /// </summary>
        internal static string NoCurrentInfoForServoComponent {
            get {
                return ResourceManager.GetString("NoCurrentInfoForServoComponent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nodes.
        /// </summary>
        internal static string NodeViewTitle {
            get {
                return ResourceManager.GetString("NodeViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None Main Kinematic defined..
        /// </summary>
        internal static string NoMainKinematicFound {
            get {
                return ResourceManager.GetString("NoMainKinematicFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured for the drive {0}.
        /// </summary>
        internal static string NoServoForDrive {
            get {
                return ResourceManager.GetString("NoServoForDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid ballast resistor pack power found for the supply {0}.
        /// </summary>
        internal static string NoSupplyServoParametersForBallastResistorPackPower {
            get {
                return ResourceManager.GetString("NoSupplyServoParametersForBallastResistorPackPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The KML contains the element {0} in version {1}. This version is not supported. Supported are in version {2} or superior..
        /// </summary>
        internal static string NotSuportedCatalogElementVersion {
            get {
                return ResourceManager.GetString("NotSuportedCatalogElementVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only 6 axis supported. Controller {0} has drives defined for at least 7 axes.
        /// </summary>
        internal static string OnlySixAxisSupported {
            get {
                return ResourceManager.GetString("OnlySixAxisSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or.
        /// </summary>
        internal static string OrCombine {
            get {
                return ResourceManager.GetString("OrCombine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configured by default configuration.
        /// </summary>
        internal static string Proposal {
            get {
                return ResourceManager.GetString("Proposal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ramp-stop approved.
        /// </summary>
        internal static string RampStopApproved {
            get {
                return ResourceManager.GetString("RampStopApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this setting is activated you certify to assess the approvals supplied with this robot to be sufficient to approve your use of the robot.
        ///If this option is activated, you certify to carry out acceptance tests for your specific robot application according to EN ISO 10218-1 and, in doing so, to examine your robot application in its entirety..
        /// </summary>
        internal static string RampStopApprovedInfo {
            get {
                return ResourceManager.GetString("RampStopApprovedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ramp-stop customer approved.
        /// </summary>
        internal static string RampStopCustomerApproved {
            get {
                return ResourceManager.GetString("RampStopCustomerApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If this option is activated, you approve the user the possibility to use the selected ramp-stop option.
        ///If this option is not activated, the user is not permitted to use the selected ramp-stop option..
        /// </summary>
        internal static string RampStopCustomerApprovedInfo {
            get {
                return ResourceManager.GetString("RampStopCustomerApprovedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear filter.
        /// </summary>
        internal static string ResetFilter {
            get {
                return ResourceManager.GetString("ResetFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restorable.
        /// </summary>
        internal static string Restorable {
            get {
                return ResourceManager.GetString("Restorable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        internal static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rights.
        /// </summary>
        internal static string Rights {
            get {
                return ResourceManager.GetString("Rights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to !warning! {0} has a root point that is different from the root point at RobRoot.set. Please check the root point configuration..
        /// </summary>
        internal static string RootPointsOfRobotAndRobRootAreNotPlausible {
            get {
                return ResourceManager.GetString("RootPointsOfRobotAndRobRootAreNotPlausible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allows the screwdriver device via the Smart HMI/SmartPad screwfunctions to get connected..
        /// </summary>
        internal static string SAppServicesHelpText {
            get {
                return ResourceManager.GetString("SAppServicesHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another servo with higher current is needed for the coupling group &apos;{0}&apos;.
        /// </summary>
        internal static string ServoWithHigherCurrentForCouplingGroup {
            get {
                return ResourceManager.GetString("ServoWithHigherCurrentForCouplingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured with matching voltage level and nominal current of {0}{1} found on the supply.
        /// </summary>
        internal static string ServoWithLesserCurrent {
            get {
                return ResourceManager.GetString("ServoWithLesserCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another servo with lesser current is needed for the coupling group &apos;{0}&apos;.
        /// </summary>
        internal static string ServoWithLesserCurrentForCouplingGroup {
            get {
                return ResourceManager.GetString("ServoWithLesserCurrentForCouplingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No servo configured on the connected supply with a ballast resistor for the drive {0}.
        /// </summary>
        internal static string ServoWithNoBallastResistor {
            get {
                return ResourceManager.GetString("ServoWithNoBallastResistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servo with wrong ballast resistor {0}.
        /// </summary>
        internal static string ServoWithWrongBallastResistor {
            get {
                return ResourceManager.GetString("ServoWithWrongBallastResistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No slavetype specified for servo{0}..
        /// </summary>
        internal static string SlaveTypeNoneNotAllowed {
            get {
                return ResourceManager.GetString("SlaveTypeNoneNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller {0} with controller version {1} cannot be configured with a servo in size {2}. Please change controller version or drives..
        /// </summary>
        internal static string SmallSize2ControllerVersionIncompatible {
            get {
                return ResourceManager.GetString("SmallSize2ControllerVersionIncompatible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No supply data for device.
        /// </summary>
        internal static string SupplyDataNotAvailable {
            get {
                return ResourceManager.GetString("SupplyDataNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test cycle time has too many decimal places. The specified Test cycle time has to much decimal places for the current PLC cycle time setting..
        /// </summary>
        internal static string TestCycleTimeMaxDecimalPlacesCountExceeded {
            get {
                return ResourceManager.GetString("TestCycleTimeMaxDecimalPlacesCountExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test cycle time is out of valid range. The test cycle time has to be between 10 and 50..
        /// </summary>
        internal static string TestCycleTimeOutOfValidRange {
            get {
                return ResourceManager.GetString("TestCycleTimeOutOfValidRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        internal static string ToolRadius {
            get {
                return ResourceManager.GetString("ToolRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple parameter sources found. Expected only one parameter source for {0} on {1}..
        /// </summary>
        internal static string TwoParameterSources {
            get {
                return ResourceManager.GetString("TwoParameterSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis.
        /// </summary>
        internal static string TxtAxis {
            get {
                return ResourceManager.GetString("TxtAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown generate error..
        /// </summary>
        internal static string UnknownGenerateError {
            get {
                return ResourceManager.GetString("UnknownGenerateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drive {0} doesn&apos;t support the supply voltage {1}.
        /// </summary>
        internal static string UnsupportedSupplyVoltageForDrive {
            get {
                return ResourceManager.GetString("UnsupportedSupplyVoltageForDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        internal static string Visible {
            get {
                return ResourceManager.GetString("Visible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note that non-writable and non-restorable parameters may hide parameters with the same name in other classes..
        /// </summary>
        internal static string VisibleHidesParameterWarning {
            get {
                return ResourceManager.GetString("VisibleHidesParameterWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waggon driver variables name updated..
        /// </summary>
        internal static string WaggonDriverVariablesNameUpdated {
            get {
                return ResourceManager.GetString("WaggonDriverVariablesNameUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writable.
        /// </summary>
        internal static string Writable {
            get {
                return ResourceManager.GetString("Writable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to and.
        /// </summary>
        internal static string XmlAndWarning {
            get {
                return ResourceManager.GetString("XmlAndWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Char.
        /// </summary>
        internal static string XmlCharacter {
            get {
                return ResourceManager.GetString("XmlCharacter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one check on the input files detect that the xml files are not in correct format/structure and/or not well written.
        ///This may result in an exception while parsing or crash on KRC. Please check the following lines of the file {0}..
        /// </summary>
        internal static string XmlError {
            get {
                return ResourceManager.GetString("XmlError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        internal static string XmlLine {
            get {
                return ResourceManager.GetString("XmlLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robot kinematic systems are expected to be configured within the KSP and not the KSS configuration. Please adjust your configuration..
        /// </summary>
        internal static string XmlNoExtKin1 {
            get {
                return ResourceManager.GetString("XmlNoExtKin1", resourceCulture);
            }
        }
    }
}
