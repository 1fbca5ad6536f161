/*
 * Reads, validates and writes the brake test setup of a device controller, and publishes a
 * checksum of it as a critical parameter. Global settings live in the controller's
 * BrakeTestSettings properties node, while each axis carries its own Mada/Krc/BrakeTestActivated
 * flag. The mapping built by GetBrakeTestActivatedNodesMappings links those per-axis flags to bit
 * positions in ActivatedAxesBitMask, so reading and writing the mask both depend on its
 * enumeration order. SetBrakeTestConfiguration raises CriticalParameterChanged after writing,
 * whereas SetInitialBrakeTestConfiguration writes without raising it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Misc;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.OperationContracts;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.Contracts.CriticalParameters;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.MadaConfiguration.BrakeTest
{
    public class BrakeTestConfigurator : IBrakeTestConfigurationAccessor, ICriticalParameterProvider
    {
        public BrakeTestConfiguration GetBrakeTestConfiguration(
            IDeviceController deviceController,
            bool throwExceptionIfAxisSimulatedAndBrakeTestActive = true,
            bool throwExceptionIfBrakeTestCycleTimeIsInvalidDouble = true)
        {
            // The simulated-axis check runs before the settings node is read, so it can throw even
            // on a controller that has no BrakeTestSettings node.
            Dictionary<IKinematicNode, bool> brakeTestActivatedNodesMappings = GetBrakeTestActivatedNodesMappings(deviceController.ActiveDevices);
            if (throwExceptionIfAxisSimulatedAndBrakeTestActive)
                ThrowExceptionIfAxisIsSimulatedAndBrakeTestActivated(brakeTestActivatedNodesMappings);

            double brakeTestCycleTime;
            bool brakeTestEnabled;
            // Without a settings node the test counts as disabled with the default cycle time;
            // with the node present, a missing individual value falls back to the same defaults.
            if (!deviceController.PropertiesRoot.Nodes.Contains("BrakeTestSettings"))
            {
                brakeTestCycleTime = BrakeTestConfigurationDefaults.BrakeTestCycleTime;
                brakeTestEnabled = false;
            }
            else
            {
                IPropertiesNode node = deviceController.PropertiesRoot.Nodes["BrakeTestSettings"];
                brakeTestCycleTime = node.GetValue<double>("TestCycleTime", BrakeTestConfigurationDefaults.BrakeTestCycleTime);
                brakeTestEnabled = node.GetValue("BrakeTestEnabled", false);
            }
            if (throwExceptionIfBrakeTestCycleTimeIsInvalidDouble)
                ThrowExceptionIfBrakeTestCycleTimeIsInvalidDouble(brakeTestCycleTime);

            // The result carries the mask but leaves AxesBrakeTestActivated unset.
            return new BrakeTestConfiguration
            {
                ActivatedAxesBitMask = BrakeTestConfigurator.CalculateActivatedAxesValue(brakeTestActivatedNodesMappings),
                BrakeTestEnabled = brakeTestEnabled,
                BrakeTestCycleTime = brakeTestCycleTime
            };
        }

        public bool IsAxisSimulated(IKinematicNode kinematicNode)
        {
            // An axis counts as simulated when it has no master drive, when its Mada/Interpolator
            // value is present and not KRC, or when the master drive's MotionDriverSimulation
            // parses, ignoring case, to SimulatedDriveSystem.
            if (kinematicNode.MasterDrive == null)
                return true;

            if (kinematicNode.PropertiesRoot.Nodes.Contains("Mada") && kinematicNode.PropertiesRoot.Nodes["Mada"].Properties.Contains("Interpolator") && kinematicNode.PropertiesRoot.GetValue<string>("Mada/Interpolator") != "KRC")
                return true;

            DriveSimulationMode result;
            if (kinematicNode.MasterDrive.PropertiesRoot.Nodes["Mada"].Properties.Contains("MotionDriverSimulation") && Enum.TryParse(kinematicNode.MasterDrive.PropertiesRoot.GetValue<string>("Mada/MotionDriverSimulation"), true, out result) && result == DriveSimulationMode.SimulatedDriveSystem)
                return true;

            return false;
        }

        public void SetBrakeTestConfiguration(IDeviceController deviceController, BrakeTestConfiguration brakeTestConfiguration)
        {
            SetBrakeTestConfigurationInternal(deviceController, brakeTestConfiguration);
            CriticalParameterChanged?.Invoke(this);
        }

        public void SetInitialBrakeTestConfiguration(IDeviceController deviceController, int activatedAxesBitMask, double brakeTestCycleTime, bool brakeTestEnabled)
        {
            // Only valid on an unconfigured controller; existing settings must go through
            // SetBrakeTestConfiguration.
            if (deviceController.PropertiesRoot.Nodes.Contains("BrakeTestSettings"))
                throw new InvalidOperationException("Braketest already has been configured, use method SetBrakeTestConfiguraton");

            var config = new BrakeTestConfiguration();
            config.BrakeTestCycleTime = brakeTestCycleTime;
            config.BrakeTestEnabled = brakeTestEnabled;
            config.ActivatedAxesBitMask = activatedAxesBitMask;

            Dictionary<IKinematicNode, bool> brakeTestActivatedNodesMappings = GetBrakeTestActivatedNodesMappings(deviceController.ActiveDevices);
            // Bit i of the mask goes to the i-th node of the mapping, so a mask of 6 activates the
            // second and third axes; a single int yields a 32-bit BitArray.
            BitArray bitArray = new BitArray(new[] { activatedAxesBitMask });
            var axesMappings = new Dictionary<IKinematicNode, bool>();
            for (int i = 0; i < brakeTestActivatedNodesMappings.Count; i++)
            {
                IKinematicNode key = brakeTestActivatedNodesMappings.Keys.ElementAt(i);
                axesMappings.Add(key, bitArray[i]);
            }
            config.AxesBrakeTestActivated = axesMappings;
            // Goes straight to the internal writer, so CriticalParameterChanged is not raised
            // here.
            SetBrakeTestConfigurationInternal(deviceController, config);
        }

        private static void SetBrakeTestConfigurationInternal(
            IDeviceController deviceController,
            BrakeTestConfiguration brakeTestConfiguration)
        {
            // The settings node is created on first write, which is what makes IsConfigured return
            // true afterwards.
            if (!deviceController.PropertiesRoot.ContainsNode("BrakeTestSettings"))
                deviceController.PropertiesRoot.CreateNode("BrakeTestSettings");

            IPropertiesNode node = deviceController.PropertiesRoot.Nodes["BrakeTestSettings"];
            node.SetValue("BrakeTestEnabled", brakeTestConfiguration.BrakeTestEnabled);
            node.SetValue("TestCycleTime", brakeTestConfiguration.BrakeTestCycleTime);
            // Per-axis flags are written only when a dictionary is supplied; a null dictionary
            // leaves every axis flag as it was.
            if (brakeTestConfiguration.AxesBrakeTestActivated != null)
            {
                foreach (KeyValuePair<IKinematicNode, bool> keyValuePair in brakeTestConfiguration.AxesBrakeTestActivated)
                    keyValuePair.Key.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", keyValuePair.Value);
            }
        }

        public bool IsConfigured(IDeviceController deviceController)
        {
            return deviceController.PropertiesRoot.Nodes.Contains("BrakeTestSettings");
        }

        public event CriticalParameterChangedHandler CriticalParameterChanged;

        public IEnumerable<NamedChecksum> GetCriticalParameters(IDeviceController deviceController)
        {
            // Both validation checks are enabled here, and because this is an iterator, any
            // validation exception surfaces when the sequence is enumerated, not when the method
            // is called.
            BrakeTestConfiguration config = GetBrakeTestConfiguration(deviceController);
            if (config == null)
                yield break;

            string checksum = CalculateBrakeTestChecksum(config.BrakeTestEnabled, config.ActivatedAxesBitMask, config.BrakeTestCycleTime);

            yield return new NamedChecksum
            {
                Name = "BrakeTestConfiguration",
                Checksum = checksum
            };
        }

        /// <summary>
        /// Sums 2^index for each set bit; bits {0,2} give 1+4=5. Bit 31 maps to the sign bit,
        /// matching the int layout used by SetInitialBrakeTestConfiguration.
        /// </summary>
        private static int CalculateActivatedAxesValue(BitArray bitArray)
        {
            int activatedAxesValue = 0;
            for (int index = 0; index < bitArray.Count; ++index)
            {
                if (bitArray[index])
                    activatedAxesValue |= 1 << index;
            }
            return activatedAxesValue;
        }

        /// <summary>
        /// Copies the flags into bits by position in the dictionary's enumeration order, e.g. true,
        /// true, false becomes 3.
        /// </summary>
        private static int CalculateActivatedAxesValue(
          IDictionary<IKinematicNode, bool> brakeTestActivatedMappings)
        {
            var bitArray = new BitArray(brakeTestActivatedMappings.Count);
            for (int i = 0; i < brakeTestActivatedMappings.Count; i++)
            {
                KeyValuePair<IKinematicNode, bool> pair = brakeTestActivatedMappings.ElementAt(i);
                bitArray[i] = pair.Value;
            }
            return CalculateActivatedAxesValue(bitArray);
        }

        private static string CalculateBrakeTestChecksum(
          bool isBrakeTestActive,
          int axesActivatedValue,
          double brakeTestCycleTime)
        {
            // The three values go in a fixed order: enabled as 1 or 0, then the mask, then the
            // cycle time. Changing that order or any value changes the CRC, which is formatted as
            // eight uppercase hexadecimal digits.
            var crC32Builder = new Crc32Builder();
            crC32Builder.CalcCrc32(isBrakeTestActive ? 1 : 0);
            crC32Builder.CalcCrc32(axesActivatedValue);
            crC32Builder.CalcCrc32(Convert.ToDouble(brakeTestCycleTime));
            return crC32Builder.ActualCrc32.ToString("X8");
        }

        private static Dictionary<IKinematicNode, bool> GetBrakeTestActivatedNodesMappings(
          IEnumerable<IActiveDevice> activeDevices)
        {
            // Only kinematic machines meeting the minimal Mada version contribute, and their nodes
            // are flattened machine by machine in the order the sequences yield them.
            IEnumerable<IKinematicNode> allActiveKinematicNodes = from machine in activeDevices.OfType<IKinematicMachine>().Where(machine => ElementVersionCheck.HasMinimalMadaVersion(machine, false))
                                                                  from n in machine.KinematicNodes
                                                                  select n;
            var nodeMapping = new Dictionary<IKinematicNode, bool>();
            foreach (IKinematicNode kinematicNode in allActiveKinematicNodes)
            {
                IKinematicNode node = kinematicNode;
                // Add throws ArgumentException if the same node appears twice.
                nodeMapping.Add(node, node.PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"));
            }
            return nodeMapping;
        }


        private IEnumerable<IKinematicNode> GetSimulatedAxesWithActivatedBrakeTest(
          IDictionary<IKinematicNode, bool> brakeTestActivatedNodesMappings)
        {
            foreach (IKinematicNode key in brakeTestActivatedNodesMappings.Keys)
            {
                bool isBrakeTestActivated = brakeTestActivatedNodesMappings[key];
                // The non-short-circuit & calls IsAxisSimulated for every node, including nodes
                // whose flag is false.
                if (this.IsAxisSimulated(key) & isBrakeTestActivated)
                    yield return key;
            }
        }

        private void ThrowExceptionIfAxisIsSimulatedAndBrakeTestActivated(
          IDictionary<IKinematicNode, bool> brakeTestActivatedNodesMappings)
        {
            // All offending axes are collected first, so the exception can report them together.
            List<IKinematicNode> simulatedAxes = this.GetSimulatedAxesWithActivatedBrakeTest(brakeTestActivatedNodesMappings).ToList();
            if (simulatedAxes.Any())
                throw new SimulatedAxesWithActivatedBrakeTestException(simulatedAxes);
        }

        private void ThrowExceptionIfBrakeTestCycleTimeIsInvalidDouble(
          double brakeTestCycleTime)
        {
            // Bounds are inclusive, and the range is checked before the decimal-place count, so an
            // out-of-range value reports only the range error.
            if (brakeTestCycleTime < BrakeTestConfiguration.MinTestCycleTime || brakeTestCycleTime > BrakeTestConfiguration.MaxTestCycleTime)
                throw new TestCycleTimeOutOfValidRangeException(brakeTestCycleTime.ToString(CultureInfo.InvariantCulture));
            if (NumberValidator.HasMoreThanSpecifiedDecimals(Convert.ToDecimal(brakeTestCycleTime), BrakeTestConfiguration.TestCycleTimeMaxDecimalPlaces))
                throw new TestCycleTimeInvalidDecimalPlacesException(brakeTestCycleTime.ToString(CultureInfo.InvariantCulture));
        }
    }
}
