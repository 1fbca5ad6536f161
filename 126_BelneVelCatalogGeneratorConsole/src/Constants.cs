/*
 * Collects the shared constants of the catalog generator: file extensions, icon names, mada and
 * config file and directory names, and the names of the data and image files for robots and
 * external kinematics. It also holds a table that maps icon file names to lists of indicator
 * strings.
 */
using System.Collections.Generic;

namespace BelneVel.CatalogGeneratorConsole
{
    public static class Constants
    {
        public const string CatalogExtension = ".afc";
        public const string CompressedProjectExtension = ".asz";
        public const string ProjectExtension = ".wvs";

        /// <summary>
        /// The fallback icon name; MotorAsMachineIconName below also appears as a key in
        /// ExtKinImageIndicators.
        /// </summary>
        public const string DefaultIconName = "DefaultMachine.ico";
        public const string MotorAsMachineIconName = "MotorAsMachine.ico";

        /// <summary>
        /// Names of subdirectories and .dat files within a mada directory structure.
        /// </summary>
        public static readonly string RobotMadaSubDirectory = "R1";
        public static readonly string MachineDatFileName = "$machine.dat";
        public static readonly string RobcorDatFileName = "$robcor.dat";
        public static readonly string RobotConfigSubDirectory = "Config";

        public static readonly string KnownRobotsFile = "KRC4_robots.xml";
        public static readonly string RobotsImagesFile = "KRC4_robot_images.zip";

        //external kinematics
        public static readonly string KnownExtKinFile = "KRC4_extkin.xml";
        public static readonly string ExtKinImagesFile = "KRC4_extkin_images.zip";

        /// <summary>
        /// Keys are icon file names, and each value lists the strings linked to that icon; how
        /// callers match them is decided outside this class.
        /// </summary>
        public static readonly Dictionary<string, IList<string>> ExtKinImageIndicators = new Dictionary<string, IList<string>>
        {
            {"KL.ico",         new List<string> { "Linear_Units" }},
            {"TurnTable.ico",  new List<string> { "Positioners", "1-axis", "KP" }},
            {"DKP.ico",        new List<string> { "Positioners", "2-axis", "DKP" }},
            {"PosiFlex.ico",   new List<string> { "Positioners", "3-axis", "KP3" }},
            {"MGU.ico",        new List<string> { "Motor-Gear_Units", "MGU" }},
            {"MotorAsMachine.ico",         new List<string> { "Motors" }}
        };
    }
}
