/*
 * Builds a lazily loaded catalogue of motor and servo XML files for the file-loader interface. The
 * motor and servo directories come from the explicit paths when given, otherwise from fixed
 * subpaths under the first ancestor of the root path named INTERNAT. On the first GetFile or
 * GetFiles call, LoadFiles scans both directories for *.xml files, keeps only those whose root
 * element is Motor or ServoFile, and caches the parsed file objects. A Default.xml in either
 * directory is loaded once per SupplyVoltage value, each copy with its own voltage. The AddFile
 * overloads throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class MotorServoFileLoader : IMadaFileLoader
    {
        private static readonly IMadaLogger Logger = MadaLogger.GetInstance();

        private readonly IEnvironmentContext context;

        private readonly string rootPath;

        /// <summary>
        /// Null means not loaded yet; LoadFiles fills it and sets it back to null when loading
        /// fails, so the next access tries again.
        /// </summary>
        private IList<MadaFile> files;
        /// <summary>
        /// Caches the result of the upward search for INTERNAT, shared by the motor and servo
        /// directory lookups.
        /// </summary>
        private DirectoryInfo internatDirectory;
        private DirectoryInfo motorFilesDirectory;
        private DirectoryInfo servoFilesDirectory;

        /// <summary>
        /// Passes null for both explicit paths, so both directories are computed from the INTERNAT
        /// ancestor of rootPath.
        /// </summary>
        public MotorServoFileLoader([NotNull] string rootPath, [NotNull]  IEnvironmentContext context)
            : this(rootPath, null, null, context)
        {
        }

        public MotorServoFileLoader([NotNull] string rootPath, string motorFilesPath, string servoFilesPath, [NotNull]  IEnvironmentContext context)
        {
            MotorFilesPath = motorFilesPath;
            ServoFilesPath = servoFilesPath;

            if (rootPath == null)
            {
                throw new ArgumentNullException("rootPath");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            this.context = context;
            this.rootPath = rootPath;

            files = null;
        }

        public IEnvironmentContext Context
        {
            get
            {
                return context;
            }
        }

        public T AddFile<T>(string relativePath) where T : MadaFile
        {
            throw new NotSupportedException();
        }

        public T AddFile<T>(string relativePath, bool required) where T : MadaFile
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matches on a case-insensitive suffix of FileName and returns the first hit in load
        /// order, with motor files before servo files. Because Default.xml is loaded once per
        /// supply voltage, a name ending in "Default.xml" returns only the first copy added.
        /// </summary>
        public T GetFile<T>(string name) where T : MadaFile
        {
            return Files.OfType<T>().FirstOrDefault(x => x.FileName.EndsWith(name, StringComparison.InvariantCultureIgnoreCase));
        }

        public IEnumerable<T> GetFiles<T>() where T : MadaFile
        {
            return Files.OfType<T>();
        }

        public string MotorDirectory { get; set; }

        public string MotorFilesPath { get; private set; }

        public string RootPath
        {
            get { return rootPath; }
        }

        public string ServoFilesPath { get; private set; }

        protected DirectoryInfo MotorFilesDirectory
        {
            get
            {
                if (motorFilesDirectory != null)
                {
                    return motorFilesDirectory;
                }

                string absoluteDirectoryPath;

                // A non-empty explicit path takes precedence, and INTERNAT is only searched when
                // it is missing.
                if (!string.IsNullOrEmpty(MotorFilesPath))
                {
                    absoluteDirectoryPath = MotorFilesPath;
                    motorFilesDirectory = new DirectoryInfo(absoluteDirectoryPath);

                    Logger.Info("Using motor files form given path {0}", absoluteDirectoryPath);
                }
                else
                {
                    DirectoryInfo internat = GetInternatDirectory("MotorFilesPath");
                    // For example, rootPath C:\Cd\INTERNAT\KRC gives
                    // C:\Cd\INTERNAT\KRCSETUP\KRC\ROBOTER\Config\System\Common\Motor.
                    absoluteDirectoryPath = Path.Combine(internat.FullName, @"KRCSETUP\KRC\ROBOTER\Config\System\Common\Motor");
                    motorFilesDirectory = new DirectoryInfo(absoluteDirectoryPath);

                    Logger.Info("Using motor files from computed motor file path {0}", absoluteDirectoryPath);
                }

                if (!motorFilesDirectory.Exists)
                {
                    throw new MadaConfigException(string.Format("Invalid motor files directory! Directory \"{0}\" was not found", absoluteDirectoryPath));
                }

                return motorFilesDirectory;
            }
        }

        protected DirectoryInfo ServoFilesDirectory
        {
            get
            {
                if (servoFilesDirectory != null)
                {
                    return servoFilesDirectory;
                }

                string absoluteDirectoryPath;

                // Follows the same precedence as MotorFilesDirectory, with the Servofile subpath
                // in place of Motor.
                if (!string.IsNullOrEmpty(ServoFilesPath))
                {
                    absoluteDirectoryPath = ServoFilesPath;
                    servoFilesDirectory = new DirectoryInfo(absoluteDirectoryPath);

                    Logger.Info("Using servo files form given path {0}", absoluteDirectoryPath);
                }
                else
                {
                    DirectoryInfo internat = GetInternatDirectory("ServoFilesPath");
                    absoluteDirectoryPath = Path.Combine(internat.FullName, @"KRCSETUP\KRC\ROBOTER\Config\System\Common\Servofile");
                    servoFilesDirectory = new DirectoryInfo(absoluteDirectoryPath);

                    Logger.Info("Using servo files from computed servo file path {0}", absoluteDirectoryPath);
                }

                if (!servoFilesDirectory.Exists)
                {
                    throw new MadaConfigException(string.Format("Invalid servo files directory! Directory \"{0}\" was not found", absoluteDirectoryPath));
                }

                return servoFilesDirectory;
            }
        }

        private IEnumerable<MadaFile> Files
        {
            get
            {
                if (files == null)
                {
                    LoadFiles();
                }

                return files;
            }
        }

        /// <summary>
        /// Climbs from rootPath through Parent until a directory name equals "INTERNAT" by ordinal,
        /// case-sensitive comparison. For example, D:\Cd\INTERNAT\KRC\Mada checks Mada, then KRC,
        /// then stops at INTERNAT. Above the drive root, Parent becomes null, and the exception
        /// names the parameter the caller can supply instead.
        /// </summary>
        protected DirectoryInfo GetInternatDirectory(string motorOrServoFileDirectory)
        {
            if (internatDirectory == null)
            {
                internatDirectory = new DirectoryInfo(rootPath);
                while (internatDirectory != null && !internatDirectory.Name.Equals("INTERNAT"))
                {
                    internatDirectory = internatDirectory.Parent;
                }
            }

            if (internatDirectory == null)
            {
                throw new MadaConfigException(
                    string.Format(
                        "INTRENAT was not found. Make sure that the parameter MadaRootPath has the structure of a cd, or provide the parameter \"{0}\"",
                        motorOrServoFileDirectory));
            }

            return internatDirectory;
        }

        /// <summary>
        /// Adds 400 to the enum value, so a value of 200 yields 600, the form that
        /// MotorFile.Voltage holds. The servo loop below computes the same sum inline.
        /// </summary>
        private static int GetIntegerVoltage(int supplyVoltage)
        {
            const int conversionVoltageToInteger = 400;
            return supplyVoltage + conversionVoltageToInteger;
        }

        private void LoadFiles()
        {
            // The root must exist even when both explicit directory paths are given.
            if (!Directory.Exists(rootPath))
            {
                throw new MadaConfigException(string.Format("Mada root directory \"{0}\" not found!", rootPath));
            }

            // Set before scanning; if a later step throws, files is reset to null so that
            // LoadFiles runs again on the next access.
            files = new List<MadaFile>();

            try
            {

            Logger.Info("Read motors from '{0}'", MotorFilesDirectory.FullName);

            // The Where filter is deferred, so each file is opened and parsed by IsMotorFile only
            // as the foreach reaches it. A malformed XML file throws there, and the catch block
            // clears the list.
            var motorFiles = Directory.GetFiles(MotorFilesDirectory.FullName, "*.xml").Where(IsMotorFile);

            foreach (string filepath in motorFiles)
            {
                Logger.Debug("Parse motor file '{0}'", filepath);

                if (FileExtended.GetName(filepath).Equals("Default.xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The internal MotorFile constructor accepts only a file named Default.xml and
                    // sets the voltage from this argument, producing one motor entry per supply
                    // voltage.
                    foreach (int supplyVoltage in Enum.GetValues(typeof(SupplyVoltage)))
                    {
                        files.Add(new MotorFile(filepath, this, GetIntegerVoltage(supplyVoltage)));
                    }
                }
                else
                {
                    // Version, current, voltage and special case key are parsed from the file
                    // name, except for the special file 00-117-606_G1_48_V0.xml, which MotorFile
                    // maps to motor id G1.
                    files.Add(new MotorFile(filepath, this));
                }
            }

            Logger.Info("Read servos from '{0}'", ServoFilesDirectory.FullName);

            var servceFiles = Directory.GetFiles(ServoFilesDirectory.FullName, "*.xml").Where(IsServoFile);

            foreach (string filepath in servceFiles)
            {
                Logger.Debug("Parse servo file '{0}'", filepath);

                if (FileExtended.GetName(filepath).Equals("Default.xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (int supplyVoltage in Enum.GetValues(typeof(SupplyVoltage)))
                    {
                        files.Add(new ServoFile(filepath, this, supplyVoltage + 400));
                    }
                }
                else
                {
                    files.Add(new ServoFile(filepath, this));
                }
            }
            }
            catch
            {
                // Discards the partly filled list before rethrowing, so callers never see a
                // half-loaded catalogue.
                files = null;
                throw;
            }
        }

        private bool IsMotorFile(string path)
        {
            // Loads the whole document only to test whether the root element is Motor; files with
            // other roots are skipped.
            var document = new XPathDocument(path);
            XPathNavigator navigator = document.CreateNavigator();
            return navigator.SelectSingleNode("/Motor") != null;
        }

        private bool IsServoFile(string path)
        {
            // Works like IsMotorFile but keeps only documents whose root element is ServoFile.
            var document = new XPathDocument(path);
            XPathNavigator navigator = document.CreateNavigator();
            return navigator.SelectSingleNode("/ServoFile") != null;
        }
    }
}
