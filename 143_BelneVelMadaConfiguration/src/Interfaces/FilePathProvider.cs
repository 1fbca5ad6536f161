/*
 * Builds path strings for configuration files under the logical roots Config:\User\Common\,
 * Config:\User\Cabinet\, KRC:\R1\ and KRC:\Steu\, mostly by string concatenation and partly by
 * Path.Combine. The class holds no state beyond constants, so its methods can be called in any
 * order. Axis helpers produce the names E<index>.xml, CtrlE<index>.xml and Ctrl<id>AddFct.xml in
 * the NGAxis folder, and GetAxisIdentifierFromFunctionFilePath reverses the AddFct naming. The
 * relative variants return paths meant to be appended to Config:\User\Common\.
 */
using System;
using System.IO;
using System.Linq;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>Implements <see cref="IFilePathProvider" />.</summary>
    public class FilePathProvider : IFilePathProvider
    {
        #region Constants and Fields

        private const string CfCore = "CFCore.xml";

        private const string Motiondrivers = "MotionDrivers";

        private const string MotionDrvIni = "motiondrv.ini";

        private const string MdrBrakeTestini = "mdrBrakeTest.ini";

        private const string CtrlGainTabBin = "CtrlGainTab.bin";

        /// <summary>
        /// The trailing backslash is needed because callers append file names directly without a
        /// separator.
        /// </summary>
        private const string ConfigUserCommonMadaNgAxisPath = @"Config:\User\Common\Mada\NGAxis\";

        private const string ConfigUserCommonMadaPath = @"Config:\User\Common\Mada\";

        private const string ConfigUserCommonPath = @"Config:\User\Common\";

        private const string ConfigUserCabinetPath = @"Config:\User\Cabinet\";

        private const string KrcAxis = "KRCAxes.xml";

        private const string NextgenDriveTech = "NextGenDriveTech.xml";

        private const string RelativeConfigUserCommonMadaNgAxisPath = @"Mada\NGAxis\";

        private const string RobotPath = @"KRC:\R1\";

        private const string SimuAxis = "SimuAxes.xml";

        private const string SimuAxisKrc = "SimuAxesKrc.xml";

        private const string SteuPath = @"KRC:\Steu\";

        #endregion

        #region Implementation of IFilePathProvider

        /// <seealso cref="IFilePathProvider.GetAdditionalFunctionFilePath" />
        public string GetAdditionalFunctionFilePath(string axisIdentifier)
        {
            // Example: axisIdentifier "E3" gives Config:\User\Common\Mada\NGAxis\CtrlE3AddFct.xml,
            // which GetAxisIdentifierFromFunctionFilePath turns back into "E3".
            return ConfigUserCommonMadaNgAxisPath + "Ctrl" + axisIdentifier + "AddFct.xml";
        }

        /// <seealso cref="IFilePathProvider.GetAxisIdentifierFromFunctionFilePath" />
        public string GetAxisIdentifierFromFunctionFilePath(string functionFilePath)
        {
            var filename = Path.GetFileNameWithoutExtension(functionFilePath);

            // Both the "Ctrl" prefix and the "AddFct" suffix are matched case-insensitively; any
            // other name yields null instead of an exception.
            if ((filename == null) || !filename.StartsWith("Ctrl", StringComparison.CurrentCultureIgnoreCase)
                || !filename.EndsWith("AddFct", StringComparison.CurrentCultureIgnoreCase))
            {
                return null;
            }

            // Takes the text before the first "AddFct" and drops the four characters of "Ctrl".
            // Example: "CtrlE3AddFct" has "AddFct" at index 6, giving "CtrlE3" and then "E3";
            // "CtrlAddFct" gives an empty string.
            var identifier = filename.Substring(0, filename.IndexOf("AddFct", StringComparison.InvariantCultureIgnoreCase)).Substring(4);

            return identifier;
        }

        /// <seealso cref="IFilePathProvider.GetFunctionParameterFilePath" />
        public string GetFunctionParameterFilePath(string relativeParameterFilePath)
        {
            // Normalizing first turns forward slashes into backslashes and strips a leading
            // backslash, so the result never contains a doubled separator after "Common\".
            return ConfigUserCommonPath + NormalizeRelativePath(relativeParameterFilePath);
        }

        /// <seealso cref="IFilePathProvider.GetRelativeFunctionParameterFilePath" />
        public string GetRelativeFunctionParameterFilePath(string relativeParameterFilePath, string axisIdentifier)
        {
            // Normalizing before calling GetFileName and GetDirectoryName makes both methods split
            // on backslashes, whatever separator the caller used.
            relativeParameterFilePath = NormalizeRelativePath(relativeParameterFilePath);

            var filename = Path.GetFileName(relativeParameterFilePath);

            // The axis identifier is prefixed only when it is missing. Example: "Params/Gain.xml"
            // with "E1" gives "Params\E1Gain.xml", while "E1Gain.xml" stays unchanged.
            if (!filename.StartsWith(axisIdentifier, StringComparison.InvariantCultureIgnoreCase))
            {
                filename = axisIdentifier + filename;
            }

            var directory = Path.GetDirectoryName(relativeParameterFilePath);

            // For a bare file name, GetDirectoryName returns an empty string, so the prefixed file
            // name is returned on its own.
            if ((directory == null) || string.IsNullOrEmpty(directory))
            {
                return filename;
            }

            // The combined path is normalized again so that the result uses backslashes and has no
            // leading separator.
            return NormalizeRelativePath(Path.Combine(directory, filename));
        }

        /// <seealso cref="IFilePathProvider.NormalizeRelativePath" />
        public string NormalizeRelativePath(string relativePath)
        {
            // Only the separators change; only one leading backslash is removed, so "\\a" becomes
            // "\a".
            relativePath = relativePath.Replace('/', '\\');

            if (relativePath.StartsWith(@"\"))
            {
                relativePath = relativePath.Substring(1);
            }

            return relativePath;
        }

        public string GetAxisFilePath(int index)
        {
            // Example: index 2 gives Config:\User\Common\Mada\NGAxis\E2.xml.
            return ConfigUserCommonMadaNgAxisPath + "E" + index + ".xml";
        }

        public string GetAxisFilePath()
        {
            // Returns the NGAxis directory itself, with its trailing backslash, so a file name can
            // be appended directly.
            return ConfigUserCommonMadaNgAxisPath;
        }

        public string GetCtrAddFuncFilePath(int index)
        {
            return ConfigUserCommonMadaNgAxisPath + "CtrlE" + index + "AddFct.xml";
        }

        public string GetCtrlFilePath(int index)
        {
            return ConfigUserCommonMadaNgAxisPath + "CtrlE" + index + ".xml";
        }

        /// <seealso cref="IFilePathProvider.GetPath" />
        public string GetPath(ConfigFiles file)
        {
            // Each ConfigFiles value maps to a fixed absolute path; a value without a case throws
            // ArgumentOutOfRangeException.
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
                case ConfigFiles.MachineDat:
                    // The R1 $machine.dat is a different file from the Steu one returned for
                    // SteuMachineDat.
                    return RobotPath + @"Mada\$machine.dat";
                case ConfigFiles.ConfigDat:
                    return RobotPath + @"System\$config.dat";
                case ConfigFiles.NextgenDriveTech:
                    return ConfigUserCommonMadaPath + NextgenDriveTech;
                case ConfigFiles.CustomDat:
                    return SteuPath + @"Mada\$custom.dat";
                case ConfigFiles.EaWaggonDriver:
                    return ConfigUserCommonMadaPath + "EAWaggonDriverConfig.xml";
                case ConfigFiles.CfCoreWaggonDriver:
                    return ConfigUserCommonMadaPath + "CFCoreWaggonDriverConfig.xml";
                case ConfigFiles.ModulesSimu:
                    return ConfigUserCommonPath + "Modules_Simu.xml";
                case ConfigFiles.CabCtrl:
                    return ConfigUserCommonPath + "CabCtrl.xml";
                case ConfigFiles.SAppServices:
                    return ConfigUserCommonPath + "SAppServices.xml";
                case ConfigFiles.RobCorDat:
                    return RobotPath + @"Mada\$robcor.dat";
                case ConfigFiles.NGSharedO:
                    return ConfigUserCabinetPath + "NGSharedO.xml";
                case ConfigFiles.MotionDrvIni:
                    // Path.Combine adds no extra separator after the trailing backslash of the
                    // root, giving Config:\User\Common\Mada\MotionDrivers\motiondrv.ini.
                    return CombinePaths(ConfigUserCommonMadaPath, Motiondrivers, MotionDrvIni);
                case ConfigFiles.MotionDrvIniCommon:
                    return CombinePaths(ConfigUserCommonPath, Motiondrivers, MotionDrvIni);
                case ConfigFiles.MdrBrakeTestIni:
                    return CombinePaths(ConfigUserCommonMadaPath, Motiondrivers, MdrBrakeTestini);
                case ConfigFiles.CtrlGainTabBin:
                    return CombinePaths(ConfigUserCommonMadaPath, CtrlGainTabBin);
                case ConfigFiles.OptionDat:
                    return SteuPath + @"Mada\$option.dat";
                case ConfigFiles.SteuMachineDat:
                    return SteuPath + @"Mada\$machine.dat";
                case ConfigFiles.StiffTabBin:
                    return CombinePaths(ConfigUserCommonMadaPath, "StiffTab.bin");
                case ConfigFiles.DampTabBin:
                    return CombinePaths(ConfigUserCommonMadaPath, "DampTab.bin");
                default:
                    throw new ArgumentOutOfRangeException("file");
            }
        }

        public string GetRelativeAddFuncFilePath(string axisIdentifier)
        {
            return RelativeConfigUserCommonMadaNgAxisPath + "Ctrl" + axisIdentifier + "AddFct.xml";
        }

        /// <summary>
        /// SimuAxis, SimuAxisKrc and NextgenDriveTech all give "Mada/NGAxis/E&lt;index&gt;.xml"
        /// with forward slashes, unlike the backslash form of the Ctrl variants below.
        /// </summary>
        public string GetRelativeAxisFilePath(int index, ConfigFiles relativeTo)
        {
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    throw new NotImplementedException();
                case ConfigFiles.KrcAxis:
                    throw new NotImplementedException();
                case ConfigFiles.SimuAxis:
                    return "Mada/NGAxis/E" + index + ".xml";
                case ConfigFiles.SimuAxisKrc:
                    return "Mada/NGAxis/E" + index + ".xml";
                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();
                case ConfigFiles.NextgenDriveTech:
                    return "Mada/NGAxis/E" + index + ".xml";
                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        /// <summary>
        /// Every target that returns a value gives the same backslash path
        /// Mada\NGAxis\CtrlE&lt;index&gt;AddFct.xml; appended to Config:\User\Common\, it matches
        /// GetCtrAddFuncFilePath for the same index.
        /// </summary>
        public string GetRelativeCtrlAddFuncFilePath(int index, ConfigFiles relativeTo)
        {
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    return @"Mada\NGAxis\CtrlE" + index + "AddFct.xml";
                case ConfigFiles.KrcAxis:
                    return @"Mada\NGAxis\CtrlE" + index + "AddFct.xml";
                case ConfigFiles.SimuAxis:
                    return @"Mada\NGAxis\CtrlE" + index + "AddFct.xml";
                case ConfigFiles.SimuAxisKrc:
                    return @"Mada\NGAxis\CtrlE" + index + "AddFct.xml";
                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();
                case ConfigFiles.NextgenDriveTech:
                    return @"Mada\NGAxis\CtrlE" + index + "AddFct.xml";
                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        /// <summary>
        /// As with the AddFct variant, every target that returns a value gives the same path, which
        /// matches GetCtrlFilePath once appended to Config:\User\Common\.
        /// </summary>
        public string GetRelativeCtrlFilePath(int index, ConfigFiles relativeTo)
        {
            switch (relativeTo)
            {
                case ConfigFiles.CfCore:
                    return @"Mada\NGAxis\CtrlE" + index + ".xml";
                case ConfigFiles.KrcAxis:
                    return @"Mada\NGAxis\CtrlE" + index + ".xml";
                case ConfigFiles.SimuAxis:
                    return @"Mada\NGAxis\CtrlE" + index + ".xml";
                case ConfigFiles.SimuAxisKrc:
                    return @"Mada\NGAxis\CtrlE" + index + ".xml";
                case ConfigFiles.MachineDat:
                    throw new NotImplementedException();
                case ConfigFiles.NextgenDriveTech:
                    return @"Mada\NGAxis\CtrlE" + index + ".xml";
                default:
                    throw new ArgumentOutOfRangeException("relativeTo");
            }
        }

        public string GetRobotPath()
        {
            return RobotPath;
        }

        public string GetTechPath()
        {
            // Equals RobotPath followed by "TP\", written as a literal.
            return @"KRC:\R1\TP\";
        }

        public string GetUserCommonPath()
        {
            return ConfigUserCommonPath;
        }

        private static string CombinePaths(params string[] paths)
        {
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }

            // Aggregate folds the segments pairwise, e.g. Path.Combine(Path.Combine(a, b), c); an
            // empty array makes Aggregate throw InvalidOperationException because no seed is
            // given.
            return paths.Aggregate(Path.Combine);
        }

        #endregion
    }
}
