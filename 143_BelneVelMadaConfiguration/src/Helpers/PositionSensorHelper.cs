namespace BelneVel.MadaConfiguration.Helpers
{
	using BelneVel.Atoms;
	using BelneVel.Atoms.Device;
	using BelneVel.Atoms.KinematicMachine;
    using BelneVel.MadaConfiguration.Interfaces;
    using System;
    using System.Linq;

    /// <summary>
    /// Helper-Class for PositionSensor. Used in View.
    /// </summary>
    public static class PositionSensorHelper
    {
        #region Constants

        /// <summary>
        /// Default value of 'Available'-parameter.
        /// </summary>
        public const bool DefaultAvailableValue = true;

        /// <summary>
        /// Default value of 'IsLinear'-parameter.
        /// </summary>
        public const bool DefaultIsLinearValue = false;

        /// <summary>
        /// Default value of 'Offset'-parameter.
        /// </summary>
        public const double DefaultOffsetValue = 0f;

        /// <summary>
        /// Default value of 'RatioMotorEncoder'-parameter.
        /// </summary>
        public const string DefaultRatioMotorEncoderValue = "[4/1]";

        /// <summary>
        /// Default value of 'SensorSimulation'-parameter.
        /// </summary>
        public const string DefaultSensorSimulationValue = "Off";

        /// <summary>
        /// Default value of 'GearRatio'-parameter.
        /// </summary>
        public const string DefaultSensorGearRatioValue = "[1/1]";

        /// <summary>
        /// Default value of 'MaxSpeed'-parameter.
        /// </summary>
        public const double DefaultSensorMaxSpeedValue = 1000f;

        /// <summary>
        /// Default value of 'PosEncPolePairNumber'-parameter.
        /// </summary>
        public const int DefaultSensorPosEncPolePairNumberValue = 1;

        /// <summary>
        /// Default value of 'Type'-parameter.
        /// </summary>
        public const SensorType DefaultSensorTypeValue = SensorType.Rotator;

        /// <summary>
        /// Path to EncoderData available-parameter.
        /// </summary>
        public const string EncoderDataAvailablePath = @"Mada/Krc/EncoderData/Available";

        /// <summary>
        /// Path to EncoderData offset-parameter.
        /// </summary>
        public const string EncoderDataOffsetPath = @"Mada/Krc/EncoderData/Offset";

        /// <summary>
        /// Path to EncoderData ratioMotorEncoder-parameter.
        /// </summary>
        public const string EncoderDataRatioMotorEncoderPath = @"Mada/Krc/EncoderData/RatioMotorEncoder";

        /// <summary>
        /// Path to EncoderData IsLinear-parameter.
        /// </summary>
        public const string EncoderDataIsLinearPath = @"Mada/Krc/EncoderData/IsLinear";

        /// <summary>
        /// Path to SensorData SensorSimulation-parameter.
        /// </summary>
        public const string SensorSimulationPath = @"Mada/Krc/SensorSimulation";

        /// <summary>
        /// Path to SensorData gearRatio-parameter.
        /// </summary>
        public const string SensorGearRatioPath = @"Mada/Krc/GearRatio";

        /// <summary>
        /// Path to SensorData maxSpeed-parameter.
        /// </summary>
        public const string SensorMaxSpeedPath = @"Mada/Krc/MaxSpeedLag";

        /// <summary>
        /// Path to SensorData polePairNumber-parameter.
        /// </summary>
        public const string SensorPosEncPolePairNumberPath = @"Mada/Krc/PosEncPolePairNumber";

        /// <summary>
        /// Path to SensorData type-parameter.
        /// </summary>
        public const string SensorTypePath = @"Mada/Krc/Type";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether [is force controlled] [the specified kinematic node].
        /// </summary>
        /// <param name="positionTracker">
        /// Checked <see cref="IControllerComponent"/>.
        /// </param>
        /// <param name="path">
        /// Checked <see cref="IPropertyDescription"/>.
        /// </param>
        /// <param name="defaultValue">
        /// Are the initial values for the PropertyDescriptions <see cref="T:System.Double"/>
        /// </param>
        /// <returns>
        /// Property Parameter.
        /// </returns>
        public static T Getter<T>(IControllerComponent positionTracker, string path, T defaultValue)
        {
            // Lookup order is the tracker's own properties first. A tracker linked to a conveyor
            // then gets the default. Otherwise the node of the linked drive is tried, then that
            // node's master drive, and finally the default.
            if (positionTracker.PropertiesRoot.ContainsProperty(path))
            {
                return GetPropertyValue(positionTracker.PropertiesRoot.GetProperty(path), defaultValue);
            }

            // A tracker linked from a kinematic machine over ResolverMotorLink never looks at
            // drive properties.
            if (IsConnectedToConveyor(positionTracker))
            {
                return defaultValue;
            }

            IKinematicNode node;
            if (IsConnectedToDrive(positionTracker, out node))
            {
                if (node != null)
                {
                    if (node.PropertiesRoot.ContainsProperty(path))
                    {
                        return GetPropertyValue(node.PropertiesRoot.GetProperty(path), defaultValue);
                    }

                    // Reached only when the node itself lacks the property.
                    if (node.MasterDrive.PropertiesRoot.ContainsProperty(path))
                    {
                        return GetPropertyValue(node.MasterDrive.PropertiesRoot.GetProperty(path), defaultValue);
                    }
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Determines whether [is position tracker required] [the specified node].
        /// </summary>
        /// <param name="node">
        /// The <see cref="node"/>.
        /// </param>
        /// <returns>
        /// Is PositionTracker Required Boolean.
        /// </returns>
        public static bool NeedsPositionTracker(IKinematicNode node)
        {
            // For a node, a missing property means no tracker is required.
            return node.PropertiesRoot.ContainsProperty("Mada/PositionTrackerRequired") && node.PropertiesRoot.GetValue<bool>("Mada/PositionTrackerRequired");
        }

        public static bool NeedsPositionTracker(IKinematicMachine machine)
        {
            // For a machine the rule is reversed: a missing property means a tracker is required.
            return !machine.PropertiesRoot.ContainsProperty("Mada/PositionTrackerRequired") || machine.PropertiesRoot.GetValue<bool>("Mada/PositionTrackerRequired");
        }

        /// <summary>
        /// Returns the amount of position trackers needed.
        /// </summary>
        /// <param name="kinematicMachine">The machine configuration whose position tracker amount should be returned.</param>
        /// <param name="madaServices">Madaservices instance.</param>
        /// <returns>Position tracker amount.</returns>
        public static int GetPositionTrackerCount(IKinematicMachine kinematicMachine, IMadaServices madaServices)
        {
            // A conveyor needs at most one tracker, decided by its machine-level flag. Any other
            // machine needs one per flagged node; two flagged nodes out of six give 2.
            if (madaServices.IsConveyor(kinematicMachine))
            {
                return NeedsPositionTracker(kinematicMachine)? 1 : 0;
            }
            return kinematicMachine.KinematicNodes.Count(NeedsPositionTracker);
        }
        #endregion

        #region Methods

        private static TParameter GetPropertyValue<TParameter>(IPropertyDescription propertyDescription, TParameter defaultValue)
        {
            // The default is returned only when conversion yields null. ChangeType gives null for
            // a null value with a reference type, and throws for a value type or an inconvertible
            // value.
            object convertedValue = Convert.ChangeType(propertyDescription.Value, typeof(TParameter));

            if (convertedValue == null)
            {
                return defaultValue;
            }

            return (TParameter)convertedValue;
        }

        private static bool IsConnectedToConveyor(IControllerComponent positionTracker)
        {
            return positionTracker.GetConnectionSources<IKinematicMachine, IInterfaceConnection>("ResolverMotorLink")
                .FirstOrDefault() != null;
        }

        private static bool IsConnectedToDrive(IControllerComponent positionTracker, out IKinematicNode nodeOfTheDrive)
        {
            // Only the first drive on the link is used.
            IDrive masterDrive = positionTracker.GetConnectionSources<IDrive, IInterfaceConnection>("ResolverMotorLink")
                .FirstOrDefault();

            if (masterDrive != null)
            {
                nodeOfTheDrive = masterDrive.GetNode();
                return true;
            }

            nodeOfTheDrive = null;
            return false;
        }

        #endregion
    }
}
