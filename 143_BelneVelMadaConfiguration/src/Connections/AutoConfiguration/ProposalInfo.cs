/*
 * Holds one candidate configuration: a drive package combination together with the position and
 * force sensors chosen for it. CompareTo ranks candidates so that sorting in ascending order puts
 * the better one first. The ranking goes through a chain of tie-breakers, starting with external
 * sensor coverage and the robot-match flags and continuing through sizes and current sums. The
 * ranking counters are computed lazily and cached. ToConfigurationProposal converts the winner
 * into read-only proposal collections, pairing each package with its minimum ballast resistor
 * power.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using Atoms.Device;

    internal class ProposalInfo : IComparable<ProposalInfo>
    {
        private int? driveComponentsCount;
        private int? externalPositionSensorChannels;
        private int? positionSensorOrder;

        public ProposalInfo(FullDrivePackageCombinationInfo drivePackage, IEnumerable<ComponentInfo> positionSensors, IEnumerable<ComponentInfo> forceSensors, int preferredExternalPositionSensorsChannelCount)
        {
            DrivePackage = drivePackage;
            // Both sensor lists are sorted by ascending channel count once, here in the
            // constructor.
            PositionSensors = positionSensors.OrderBy(p => p.PositionSensorChannels).ToList();
            ForceSensors = forceSensors.OrderBy(p => p.ForceSensorChannels).ToList();
            RequiredExternalSensorChannels = preferredExternalPositionSensorsChannelCount;
        }

        /// <summary>
        /// A negative result ranks this proposal ahead of other. For example, if only this proposal
        /// has IsRobotExactMatchPackage, true.CompareTo(false) gives 1 and the negation returns -1.
        /// Once the flags tie, smaller values win, in this order: package count, component count,
        /// position sensor count, supply channel count, supply current sum, servo current sum, and
        /// finally PositionSensorOrder.
        /// </summary>
        public int CompareTo(ProposalInfo other)
        {
            if (RequiredExternalSensorChannels > 0)
            {
                // This only decides the order when exactly one of the two proposals meets the
                // requirement. For example, with 4 required, this proposal at 4 and the other at 2
                // gives 2.CompareTo(4) = -1, so this one ranks first. When both meet the
                // requirement or both miss it, the comparison falls through to the next check.
                if ((ExternalPositionSensorChannels >= RequiredExternalSensorChannels) != (other.ExternalPositionSensorChannels >= RequiredExternalSensorChannels))
                {
                    return other.ExternalPositionSensorChannels.CompareTo(ExternalPositionSensorChannels);
                }
            }

            int power = DrivePackage.IsRobotExactMatchPackage.CompareTo(other.DrivePackage.IsRobotExactMatchPackage);
            if (power != 0)
            {
                return -power;
            }

            power = DrivePackage.IsRobotPreferedPackage.CompareTo(other.DrivePackage.IsRobotPreferedPackage);
            if (power != 0)
            {
                return -power;
            }

            var x = DrivePackage.DrivePackages;
            var y = other.DrivePackage.DrivePackages;
            power = x.Count.CompareTo(y.Count);
            if (power != 0)
            {
                return power;
            }

            power = DriveComponentsCount.CompareTo(other.DriveComponentsCount);
            if (power != 0)
            {
                return power;
            }

            power = PositionSensors.Count.CompareTo(other.PositionSensors.Count);
            if (power != 0)
            {
                return power;
            }

            power = x.Select(p => p.Supply).Sum(s => s.Currents.Length).CompareTo(y.Select(p => p.Supply).Sum(s => s.Currents.Length));
            if (power != 0)
            {
                return power;
            }

            power = x.Select(p => p.Supply).Sum(s => s.CurrentsSum).CompareTo(y.Select(p => p.Supply).Sum(s => s.CurrentsSum));
            if (power != 0)
            {
                return power;
            }

            power = x.Sum(p => p.ServoCurrentsSum).CompareTo(y.Sum(p => p.ServoCurrentsSum));
            if (power != 0)
            {
                return power;
            }

            return PositionSensorOrder.CompareTo(other.PositionSensorOrder);
        }

        /// <summary>
        /// The component counts of all packages are summed, and the total is cached after the first
        /// read.
        /// </summary>
        public int DriveComponentsCount
        {
            get
            {
                if (!driveComponentsCount.HasValue)
                {
                    driveComponentsCount = 0;
                    foreach (var x in DrivePackage.DrivePackages)
                    {
                        driveComponentsCount += x.AllComponents.Count;
                    }
                }

                return driveComponentsCount.Value;
            }
        }

        public FullDrivePackageCombinationInfo DrivePackage { get; }

        public IReadOnlyList<ComponentInfo> PositionSensors { get; }

        public IReadOnlyList<ComponentInfo> ForceSensors { get; }

        public int RequiredExternalSensorChannels { get; }

        /// <summary>
        /// Only sensors of type PositionSensorExternal contribute, and they add their channel
        /// counts.
        /// </summary>
        private int ExternalPositionSensorChannels
        {
            get
            {
                if (!externalPositionSensorChannels.HasValue)
                {
                    externalPositionSensorChannels = 0;
                    foreach (var x in PositionSensors.Where(s => s.Type == DriveComponentType.PositionSensorExternal))
                    {
                        externalPositionSensorChannels += x.PositionSensorChannels;
                    }
                }

                return externalPositionSensorChannels.Value;
            }
        }

        /// <summary>
        /// Standard sensors add 6, micro sensors add 8, and any other sensor adds its channel
        /// count. For example, one standard sensor plus a two-channel external sensor gives 8.
        /// </summary>
        private int PositionSensorOrder
        {
            get
            {
                if (!positionSensorOrder.HasValue)
                {
                    positionSensorOrder = 0;
                    foreach (var sensor in PositionSensors)
                    {
                        if (sensor.Type == DriveComponentType.PositionSensorStandard)
                        {
                            positionSensorOrder += 6;
                        }
                        else if (sensor.Type == DriveComponentType.PositionSensorMicro)
                        {
                            positionSensorOrder += 8;
                        }
                        else
                        {
                            positionSensorOrder += sensor.PositionSensorChannels;
                        }
                    }
                }

                return positionSensorOrder.Value;
            }
        }

        public ConfigurationProposal ToConfigurationProposal()
        {
            var drivePackages = new List<DrivePackageProposal>(DrivePackage.DrivePackages.Count);
            for (int i = 0; i < DrivePackage.DrivePackages.Count; i++)
            {
                var drivePackage = DrivePackage.DrivePackages[i];
                // Index i refers to the same package in both DrivePackages and
                // MinRequiredBallastResistor, because the ballast list was built per package in
                // the same order.
                int ballastResistor = DrivePackage.MinRequiredBallastResistor[i].Power;
                var servoList = new List<IControllerComponent>(drivePackage.Servos.Count);
                servoList.AddRange(drivePackage.Servos.Select(s => s.Component));
                drivePackages.Add(new DrivePackageProposal(
                    drivePackage.Supply.Component,
                    ballastResistor,
                    new ReadOnlyCollection<IControllerComponent>(servoList)));
            }

            var positionList = new List<IControllerComponent>(PositionSensors.Count);
            positionList.AddRange(PositionSensors.Select(p => p.Component));
            var forceList = new List<IControllerComponent>(ForceSensors.Count);
            forceList.AddRange(ForceSensors.Select(f => f.Component));
            return new ConfigurationProposal(
                new ReadOnlyCollection<DrivePackageProposal>(drivePackages),
                new ReadOnlyCollection<IControllerComponent>(positionList),
                new ReadOnlyCollection<IControllerComponent>(forceList));
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(DrivePackage);

            foreach (var x in PositionSensors)
            {
                // DrivePackage's text is appended first, so a ", " separator comes before every
                // sensor name whenever that text is non-empty.
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }

                builder.Append(x.Component.DisplayName);
            }

            return builder.ToString();
        }
    }
}
