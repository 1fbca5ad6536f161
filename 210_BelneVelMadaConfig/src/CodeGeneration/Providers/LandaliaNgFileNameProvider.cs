namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    using System;

    using BelneVel.MadaConfig.CodeGeneration.Interfaces;

    /// <summary>
    ///     In this class, the filenames of related XML configuration files are assigned (NextGen LANDALIA Mada structure)
    /// </summary>
    public class LandaliaNgFileNameProvider : IFilePathProvider
    {
        /// <summary>
        ///     The cf core file name
        /// </summary>
        private const string CfCore = "CFCore.xml";

        /// <summary>
        ///     The krc axis file name
        /// </summary>
        private const string KrcAxis = "KRCAxes.xml";

        /// <summary>
        ///     The simulation axis file name
        /// </summary>
        private const string SimuAxis = "SimuAxes.xml";

        /// <summary>
        ///     The simulation axis file name
        /// </summary>
        private const string SimuAxisKrc = "SimuAxesKrc.xml";

        /// <summary>
        ///     The nextgen drive technology file name
        /// </summary>
        private const string NextgenDriveTech = "NextGenDriveTech.xml";

        /// <summary>
        ///     Path to Config\User\Common
        /// </summary>
        private const string ConfigUserCommonPath = @"Config:\User\Common\";

        /// <summary>
        ///     Path to Config\User\Common\Mada
        /// </summary>
        private const string ConfigUserCommonMadaPath = @"Config:\User\Common\Mada\";

        /// <summary>
        ///     Path to Config\User\Common\Mada\NGAxis
        /// </summary>
        private const string ConfigUserCommonMadaNgAxisPath = @"Config:\User\Common\Mada\NGAxis\";

        /// <summary>
        ///     Path to Mada\NGAxis (-> Additional driver functions)
        /// </summary>
        private const string RelativeConfigUserCommonMadaNgAxisPath = @"Mada/NGAxis/";

        /// <summary>
        ///     Path to KRC\R1\
        /// </summary>
        private const string RobotPath = @"KRC:\R1\";

        /// <summary>
        ///     Path to KRC\Steu\
        /// </summary>
        private const string SteuPath = @"KRC:\Steu\";

        /// <summary>
        ///     Returns the specific file path
        /// </summary>
        /// <param name="file">file</param>
        /// <returns>path</returns>
        public string GetPath(ConfigFiles file)
        {
            // Only the values listed here map to a path; any other member of ConfigFiles,
            // including one added later, ends in the ArgumentOutOfRangeException below, so a new
            // file kind needs its own case.
            switch (file)
            {
                case ConfigFiles.CfCore:
                    return ConfigUserCommonMadaPath + CfCore;

                case ConfigFiles.KrcAxis:
                    return ConfigUserCommonMadaPath + KrcAxis;

                case ConfigFiles.SimuAxis:
                    return ConfigUserCommonMadaPath + SimuAxis;

                case ConfigFiles.SimuAxisKrc:
                    return ConfigUserCommonMadaPath + SimuAxisKrc;

                // The machine data file sits under the robot root, e.g. KRC:\R1\Mada\$machine.dat,
                // not under the Config:\User\Common tree used by the XML files.
                case ConfigFiles.MachineDat:
                    return RobotPath + @"Mada\$machine.dat";

                case ConfigFiles.NextgenDriveTech:
                    return ConfigUserCommonMadaPath + NextgenDriveTech;

                // The custom data file lives under the KRC:\Steu\ root, giving
                // KRC:\Steu\Mada\$custom.dat.
                case ConfigFiles.CustomDat:
                    return SteuPath + @"Mada\$custom.dat";

                case ConfigFiles.EaWaggonDriver:
                    return ConfigUserCommonMadaPath + "EAWaggonDriverConfig.xml";

                case ConfigFiles.CfCoreWaggonDriver:
                    return ConfigUserCommonMadaPath + "CFCoreWaggonDriverConfig.xml";

                // These two files sit directly in Config:\User\Common\, one level above the Mada
                // folder.
                case ConfigFiles.ModulesSimu:
                    return ConfigUserCommonPath + "Modules_Simu.xml";

                case ConfigFiles.CabCtrl:
                    return ConfigUserCommonPath + "CabCtrl.xml";

                default:
                    throw new ArgumentOutOfRangeException("file");
            }
        }

        /// <summary>
        ///     Returns the specific axis file path
        /// </summary>
        /// <param name="index">axis index</param>
        /// <returns>path</returns>
        public virtual string GetAxisFilePath(int index)
        {
            // The index is written as is, with no padding or range check, so index 3 gives
            // Config:\User\Common\Mada\NGAxis\E3.xml and index 12 gives ...\E12.xml.
            // SimuFileNameProvider overrides this to point at the SimuAxis folder.
            return ConfigUserCommonMadaNgAxisPath + "E" + index
                   + ".xml";
        }

        /// <summary>
        ///     Returns the axis file path
        /// </summary>
        /// <returns>path</returns>
        public string GetAxisFilePath()
        {
            // Returns the folder only, with its trailing backslash, so callers can append a file
            // name directly.
            return ConfigUserCommonMadaNgAxisPath;
        }

        /// <summary>
        ///     Returns the relative axis file path, that can be used in a configuration file at a different location
        /// </summary>
        /// <param name="index">axis index</param>
        /// <param name="relativeTo">relative to</param>
        /// <returns>path</returns>
        public virtual string GetRelativeAxisFilePath(int index, ConfigFiles relativeTo)
        {
            // The relative form uses forward slashes and no drive prefix, e.g. Mada/NGAxis/E3.xml,
            // so it can be written into another configuration file. Only the SimuAxis, SimuAxisKrc
            // and NextgenDriveTech targets produce a path here.
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    throw new NotImplementedException();

                case ConfigFiles.KrcAxis:
                    throw new NotImplementedException();

                case ConfigFiles.SimuAxis:
                    return RelativeConfigUserCommonMadaNgAxisPath + "E" + index
                           + ".xml";

                case ConfigFiles.SimuAxisKrc:
                    return RelativeConfigUserCommonMadaNgAxisPath + "E" + index
                           + ".xml";

                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();

                case ConfigFiles.NextgenDriveTech:
                    return RelativeConfigUserCommonMadaNgAxisPath + "E" + index
                           + ".xml";

                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        /// <summary>
        ///     Returns the controller file path
        /// </summary>
        /// <param name="index">axis index</param>
        /// <returns>path</returns>
        public string GetCtrlFilePath(int index)
        {
            // Controller files share the NGAxis folder with the axis files but carry a "CtrlE"
            // prefix, e.g. index 2 gives ...\NGAxis\CtrlE2.xml.
            return ConfigUserCommonMadaNgAxisPath + "CtrlE" + index
                   + ".xml";
        }

        /// <summary>
        /// Gets the relative ctrl file path.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="relativeTo">The relative to.</param>
        /// <returns>relative path</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">if relativeTo is not defined</exception>
        public string GetRelativeCtrlFilePath(int index, ConfigFiles relativeTo)
        {
            // Every listed target except MachineDat gets the same relative path, e.g.
            // Mada/NGAxis/CtrlE2.xml, so the result does not depend on which file refers to it.
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + ".xml";

                case ConfigFiles.KrcAxis:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + ".xml";

                case ConfigFiles.SimuAxis:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + ".xml";

                case ConfigFiles.SimuAxisKrc:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + ".xml";

                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();

                case ConfigFiles.NextgenDriveTech:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + ".xml";

                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        /// <summary>
        /// Gets the ctr add function file path.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>path</returns>
        public string GetCtrAddFuncFilePath(int index)
        {
            // Index 2 gives Config:\User\Common\Mada\NGAxis\CtrlE2AddFct.xml, with no separator
            // between the index and "AddFct".
            return ConfigUserCommonMadaNgAxisPath + "CtrlE" + index
                   + "AddFct.xml";
        }

        /// <summary>
        /// Gets the relative add func file path.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="relativeTo">The relative to.</param>
        /// <returns>The added function file path</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">relativeTo</exception>
        public string GetRelativeCtrlAddFuncFilePath(int index, ConfigFiles relativeTo)
        {
            // As with the controller file, every listed target except MachineDat gives the same
            // path, e.g. Mada/NGAxis/CtrlE2AddFct.xml.
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + "AddFct.xml";

                case ConfigFiles.KrcAxis:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + "AddFct.xml";

                case ConfigFiles.SimuAxis:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + "AddFct.xml";

                case ConfigFiles.SimuAxisKrc:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + "AddFct.xml";

                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();

                case ConfigFiles.NextgenDriveTech:
                    return RelativeConfigUserCommonMadaNgAxisPath
                           + "CtrlE" + index + "AddFct.xml";

                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        /// <summary>
        /// Gets the additional function file path.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="fileName">The file name.</param>
        /// <returns>path</returns>
        public string GetAdditionalFunctionFilePath(int index, string fileName)
        {
            // A dash separates the index from the caller's name, so index 2 with "Brake" gives
            // ...\NGAxis\CtrlE2-Brake.xml. The file name is inserted as given, without any check.
            return ConfigUserCommonMadaNgAxisPath + "CtrlE" + index + '-'
                   + fileName + ".xml";
        }

        /// <summary>
        /// Gets the relative additional function file path.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="fileName">The file name.</param>
        /// <returns>path</returns>
        public string GetRelativeAddFuncFilePath(int index, string fileName)
        {
            // This is the relative form of the path above, e.g. Mada/NGAxis/CtrlE2-Brake.xml.
            return RelativeConfigUserCommonMadaNgAxisPath + "CtrlE" + index
                   + '-' + fileName + ".xml";
        }

        /// <summary>
        /// Gets the user common path.
        /// </summary>
        /// <returns>path</returns>
        public string GetUserCommonPath()
        {
            return ConfigUserCommonPath;
        }

        /// <summary>
        /// Gets the robot path.
        /// </summary>
        /// <returns>path</returns>
        public string GetRobotPath()
        {
            return RobotPath;
        }

        /// <summary>
        /// Gets the tech path.
        /// </summary>
        /// <returns>path</returns>
        public string GetTechPath()
        {
            // Built from the robot root, giving KRC:\R1\TP\.
            return RobotPath + @"TP\";
        }
    }
}
