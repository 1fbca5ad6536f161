/*
 * Builds the list of machines whose dynamic data is generated: the robot always comes first with
 * chain number 1, then each external kinematic that either carries the robot on its flange or has
 * an enabled transformation and axis dynamic data, in ExternalKinematics order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    internal class DynamicDataMachine
    {
        public DynamicDataMachine(MachineVariant machine, bool isRobot, bool isRobRoot, int chainNumber)
        {
            Machine = machine;
            IsRobot = isRobot;
            IsRobRoot = isRobRoot;
            ChainNumber = chainNumber;
        }

        public MachineVariant Machine { get; }

        public bool IsRobot { get; }

        public bool IsRobRoot { get; }

        public int ChainNumber { get; }

        #region Static Methods

        public static IList<DynamicDataMachine> GetDynamicDataMachines(IControllerGenerationContext generationContext)
        {
            var result = new List<DynamicDataMachine>(generationContext.ExternalKinematics.Count + 1);
            result.Add(new DynamicDataMachine(generationContext.Robot, true, false, 1));
            // Numbers stay dense because skipped machines take none; with externals A (no data)
            // and B (robot's root), B gets 2.
            var chainNumber = 2;
            foreach (var machine in generationContext.ExternalKinematics)
            {
                // GetRootMachine returns null when the robot sits on no flange, so this is then
                // false for every machine.
                var isRootMachineOfRobot = machine.Equals(generationContext.GetRootMachine(generationContext.Robot));
                if (!isRootMachineOfRobot && !ContainsDynamicData(machine))
                {
                    continue;
                }

                result.Add(new DynamicDataMachine(machine, false, isRootMachineOfRobot, chainNumber));
                chainNumber++;
            }

            return result;
        }

        private static bool ContainsDynamicData(MachineVariant machine)
        {
            // An unset TrafoDisabled counts as disabled, so only an explicit false lets axis
            // dynamic data count.
            if (machine.ExternalKinematicProperties == null || machine.ExternalKinematicProperties.TrafoDisabled.GetValueOrDefault(true))
            {
                return false;
            }

            return machine.Axes.Any(axis => axis.DynamicData != null);
        }

        #endregion
    }
}
