using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides calculations of the mass of the linear unit assembly configuration.
    /// </summary>
    internal class LinearUnitDynamicWeightCalculator
    {
        private readonly IControllerGenerationContext generationContext;
        private readonly LinearUnitMetadata linearUnitMetadata;

        /// <summary>
        /// ConnectedRobot is the first robot among the machines mounted on this machine's flange,
        /// or null if there is none.
        /// </summary>
        public LinearUnitDynamicWeightCalculator(IControllerGenerationContext generationContext, MachineVariant machine)
        {
            this.generationContext = generationContext;
            this.Machine = machine;

            // May be null; check HasLinearUnitMetadata before GetTotalGeometryMass, which reads
            // CarriageWeight from it.
            linearUnitMetadata = machine.ExternalKinematicProperties?.LinearUnitMetadata;
            ConnectedRobot = generationContext.GetAttachedMachines(machine).FirstOrDefault(m => m.IsRobot());
        }

        /// <summary>
        /// Linear axis machine.
        /// </summary>
        public MachineVariant Machine { get; }

        /// <summary>
        /// Connected robot.
        /// </summary>
        public MachineVariant ConnectedRobot { get; }

        /// <summary>
        /// Gets the mass of the linear unit assembly configuration excluding
        /// additional load brought by the robot and other load (tender) aspects.
        /// </summary>
        /// <returns>The configuration mass.</returns>
        public double GetTotalGeometryMass()
        {
            // Sum of carriage, tender weights, robot base frame weight (firmware below 8.5 only)
            // and pedestal weight. Example: carriage 500, tenders 40 and 60, robot 300, pedestal
            // 150 give 1050, or 750 from 8.5 on.
            double result = 0;
            var currentConfiguration = GetCurrentConfiguration();

            // Throws MadaGenerationMissingDataException when the carriage weight is unset, before
            // any other part is added.
            result += GetCarriageWeight();

            if (currentConfiguration != null)
            {
                // Tenders without a weight add nothing.
                result += currentConfiguration.Tenders
                    .Where(t => t.Weight.HasValue)
                    .Sum(t => t.Weight.Value);
            }

            if (!IsDeviceControllerWithAutomaticBaseFrameWeightCalculation())
            {
                // May throw when the robot lacks RobCor data or its file; no robot adds 0.
                result += GetWeightOfConnectedRobot();
            }

            if (currentConfiguration != null)
            {
                if (currentConfiguration.PedestalWeight.HasValue)
                {
                    result += currentConfiguration.PedestalWeight.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the weight of the connected robot.
        /// </summary>
        /// <returns>The weight, or 0 if no robot is connected.</returns>
        public double GetWeightOfConnectedRobot()
        {
            if (ConnectedRobot == null)
            {
                return 0;
            }

            return GetBaseFrameWeight(ConnectedRobot);
        }

        /// <summary>
        /// Gets the configuration currently assigned to <see cref="Machine"/>.
        /// </summary>
        /// <returns>The assembly configuration, or null if not present.</returns>
        public LinearUnitConfiguration GetCurrentConfiguration()
        {
            return Machine.ExternalKinematicProperties?.LinearUnitConfiguration;
        }

        /// <summary>
        /// Gets the mass of the current configuration's tenders that define
        /// a load value brought by the tender.
        /// </summary>
        /// <returns>The load mass.</returns>
        public double GetTotalAdditionalLoadMass()
        {
            var configuration = GetCurrentConfiguration();
            if (configuration == null)
            {
                return 0;
            }

            // Only LoadWeight counts here, not Weight, and unset values add 0. Example: tender
            // loads 20 and 30 plus a robot load of 10 give 60.
            var tenderLoadWeights = configuration.Tenders
                .Where(t => t.LoadWeight.HasValue)
                .Sum(t => t.LoadWeight.Value);
            var robotLoadWeight = configuration.RobotLoadWeight.HasValue ? configuration.RobotLoadWeight.Value : 0;
            return tenderLoadWeights + robotLoadWeight;
        }

        /// <summary>
        /// Checks whether the machine contains machine metadata necessary for weight calculations.
        /// </summary>
        /// <returns>True if the machine is loaded with the necessary metadata.</returns>
        public bool HasLinearUnitMetadata()
        {
            return linearUnitMetadata?.CarriageWeight != null;
        }

        /// <summary>
        /// Checks if controller version is equal or above 8.5.
        /// If it is true, in mada weight calculation, robot weight is not included since
        /// controller can calculate it on its own.
        /// </summary>
        public bool IsDeviceControllerWithAutomaticBaseFrameWeightCalculation()
        {
            // Version(8, 5) has no build part, so "8.5" and "8.5.0" both qualify while "8.4.9"
            // does not.
            return generationContext.FirmwareVersion >= new Version(8, 5);
        }

        private static float GetBaseFrameWeight(string robcorContent)
        {
            // Matches an assignment like "$DYN_DAT[106] = 245.5", ignoring case and surrounding
            // whitespace; the first match in the content wins.
            var regex = new Regex(@"\s*\$DYN_DAT\s*\[\s*" + 106 + @"\s*\]\s*=\s*(?<Value>\d+(.\d+)?)\s*", RegexOptions.IgnoreCase);
            var match = regex.Match(robcorContent);
            // Parsing uses the invariant culture and allows only digits and a decimal point, so a
            // sign or exponent fails; no match or an unparsable value throws
            // InvalidOperationException.
            if (match.Success && float.TryParse(match.Groups["Value"].Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }

            throw new InvalidOperationException("Base frame could not be computed");
        }

        private double GetCarriageWeight()
        {
            if (!linearUnitMetadata.CarriageWeight.HasValue)
            {
                throw new MadaGenerationMissingDataException("Linear unit carriage weight data is missing.");
            }

            return linearUnitMetadata.CarriageWeight.Value;
        }

        private double GetBaseFrameWeight(MachineVariant robot)
        {
            if (robot == null)
            {
                throw new ArgumentNullException(nameof(robot));
            }

            if (!robot.IsRobot())
            {
                throw new ArgumentException("Machine must be a robot");
            }

            // RobCor must be set and present in the robot's files catalog; either gap throws
            // MadaGenerationMissingDataException.
            if (robot.RobotProperties?.RobCor == null)
            {
                throw new MadaGenerationMissingDataException("RobCorr data is missing.");
            }

            var filesCatalog = robot.Resources.GetFilesCatalog();
            if (!filesCatalog.Exists(robot.RobotProperties.RobCor.Id))
            {
                throw new MadaGenerationMissingDataException("RobCorr data file is missing.");
            }

            string robcorContent;
            // Disposing the reader also closes the stream opened from the catalog.
            using (var reader = new StreamReader(filesCatalog.Open(robot.RobotProperties.RobCor.Id)))
            {
                robcorContent = reader.ReadToEnd();
            }

            return GetBaseFrameWeight(robcorContent);
        }
    }

}
