/*
 * Pairs a machine folder path with a trafo name and works out the mounting orientation from how
 * the path ends. GetVariantsInfo folds a set of variants into one MachineMontageVariantsInfo,
 * keeping one trafo name each for floor, ceiling and wall. SelectVariantsInformationForRobot keeps
 * the machine paths whose parent directory equals a robot base path and maps each one through a
 * function the caller supplies.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MadaConfiguration.KrcTypes;

    internal class MachineVariant
    {
        public string MachinePath { get; private set; }

        // Name of the kinematic variant (e.g. KR6_R700_sixx)
        public string TrafoName { get; private set; }

        internal MachineVariant(string machinePath, string trafoName)
        {
            this.MachinePath = machinePath;
            this.TrafoName = trafoName;
        }

        internal MachineOrientation Orientation
        {
            get
            {
                // The suffix test ignores case after uppercasing: "...\KR6\wall" gives Wall. Any
                // other ending gives Floor, including a path with a trailing separator such as
                // "...\Ceiling\".
                string machinePathUpperCase = this.MachinePath.ToUpper();
                if (machinePathUpperCase.EndsWith("WALL"))
                {
                    return MachineOrientation.Wall;
                }
                if (machinePathUpperCase.EndsWith("CEILING"))
                {
                    return MachineOrientation.Ceiling;
                }
                return MachineOrientation.Floor;
            }
        }

        internal static string GetRobotPath(string variantFolder)
        {
            // Returns the parent folder, e.g. "C:\Robots\KR6\Wall" gives "C:\Robots\KR6".
            return Path.GetDirectoryName(variantFolder);
        }

        internal static MachineMontageVariantsInfo GetVariantsInfo(IEnumerable<MachineVariant> variants)
        {
            MachineMontageVariantsInfo variantsInfo = new MachineMontageVariantsInfo();
            foreach (MachineVariant variant in variants)
            {
                // When several variants share an orientation, the last one in the sequence wins.
                switch (variant.Orientation)
                {
                    case MachineOrientation.Floor:
                        variantsInfo.Floor = variant.TrafoName;
                        break;
                    case MachineOrientation.Ceiling:
                        variantsInfo.Ceiling = variant.TrafoName;
                        break;
                    case MachineOrientation.Wall:
                        variantsInfo.Wall = variant.TrafoName;
                        break;
                    default:
                        // Do nothing
                        break;
                }
            }
            return variantsInfo;
        }

        internal static Dictionary<string, T> SelectVariantsInformationForRobot<T>(string robotBasePath, IEnumerable<string> allMachinesPath, Func<string, T> getFileForVariant)
        {
            Dictionary<string, T> result = new Dictionary<string, T>();
            if (allMachinesPath != null)
            {
                // The comparison is ordinal and case-sensitive, so the base path must match
                // GetRobotPath's output exactly, separators included.
                var machinesPath =
                    allMachinesPath.Where(
                        file => string.Equals(robotBasePath, MachineVariant.GetRobotPath(file))).ToList();
                foreach (var machinePath in machinesPath)
                {
                    // Assigning through the indexer lets a repeated path overwrite its entry
                    // instead of throwing. The callback runs once per path, repeats included.
                    result[machinePath] = getFileForVariant(machinePath);
                }
            }

            return result;
        }
    }
}
