/*
 * Turns a MADA folder tree into loaded MadaFile objects. InitializeKnownMadaFiles builds the
 * search-path lists from RootPath and the table of expected files, AddTreeSearchPaths appends the
 * configured motor, servo and supply directories and the KRCSETUP folders, and LoadFiles passes
 * each table entry to AddFile. AddFile picks a search list by file extension, or a single
 * configured directory for servo, motor and supply XML types, and hands the absolute path to
 * CreateMadaFileInstance, which builds the typed file by reflection and appends it to MadaFiles.
 * GetFile and GetFiles then query MadaFiles by type and file-name suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BelneVel.MadaConfiguration.Generated.CFCore;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;
using System.Text.RegularExpressions;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Represents a base class used for loading MADA files by reference.
    /// </summary>
    public abstract class MadaLoaderBase : IMadaFileLoader
    {
        /// <summary>
        /// Cache for KrcSetupPath. It stays null while no KRCSETUP location can be derived from
        /// RootPath, so the derivation runs again on every read until one is found.
        /// </summary>
        private string krcSetupPath;

        /// <summary>
        /// Gets the motor files path.
        /// </summary>
        /// <value>The motor files path.</value>
        public string MotorFilesPath { get; protected set; }

        /// <summary>
        /// Gets the servo files path.
        /// </summary>
        /// <value>The servo files path.</value>
        public string ServoFilesPath { get; protected set; }

        /// <summary>
        /// Gets the supply files path.
        /// </summary>
        /// <value>The supply files path.</value>
        public string SupplyFilesPath { get; protected set; }

        /// <summary>
        /// Gets bin search paths.
        /// </summary>
        /// <value>Enumeration of paths used for searching a bin file.</value>
        public IList<string> BinSearchPaths { get; set; }

        /// <summary>
        /// Gets or sets the environment context.
        /// </summary>
        public IEnvironmentContext Context { get; set; }

        /// <summary>
        /// Gets or sets ini search paths.
        /// </summary>
        /// <value>Enumeration of paths used for searching an ini file.</value>
        public IList<string> IniSearchPaths { get; set; }

        /// <summary>
        /// Gets or sets krl search paths.
        /// </summary>
        /// <value>Enumeration of paths used for searching a krl includes.</value>
        public IList<string> KrlSearchPaths { get; set; }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        public IMadaLogger Logger { get; set; }

        /// <summary>
        /// Gets the MADA files.
        /// </summary>
        /// <value>The MADA files.</value>
        public IList<MadaFile> MadaFiles { get; set; }

        /// <summary>
        /// Gets or sets the path to the root of the MADA file.
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// Gets xml search paths.
        /// </summary>
        /// <value>Enumeration of paths used for searching an xml file.</value>
        public IList<string> XmlSearchPaths { get; set; }

        /// <summary>
        /// Built by InitializeKnownMadaFiles. LoadFiles walks it in list order, so a required file
        /// that cannot be found throws and the entries after it are never loaded.
        /// </summary>
        internal List<KnownMadaFile> KnownMadaFiles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaLoaderBase"/> class.
        /// </summary>
        /// <param name="motorFilesPath">The motor files path.</param>
        /// <param name="servoFilesPath">The servo files path.</param>
        /// <param name="supplyFilesPath">The supply files path.</param>
        protected MadaLoaderBase(string motorFilesPath, string servoFilesPath, string supplyFilesPath)
        {
            // Any of these directories may be null. A null directory is skipped both by the
            // type-directed lookup in AddFile and by AddTreeSearchPaths.
            this.SupplyFilesPath = supplyFilesPath;
            this.MotorFilesPath = motorFilesPath;
            this.ServoFilesPath = servoFilesPath;
        }

        private string KrcSetupPath
        {
            get
            {
                if (this.krcSetupPath != null)
                {
                    return this.krcSetupPath;
                }

                // RootPath must be set before this is read. The search is case-insensitive and
                // matches a substring, not a whole folder name, and a match at index 0 is ignored.
                // Example: C:\Robot\INTERNAT\MADA gives C:\Robot\INTERNAT and then
                // C:\Robot\INTERNAT\KRCSETUP. An INTERNAT match wins over a MADA match.
                var internatIndex = this.RootPath.IndexOf("INTERNAT", StringComparison.InvariantCultureIgnoreCase);
                if (internatIndex > 0)
                {
                    var internatPath = this.RootPath.Substring(0, internatIndex + "INTERNAT".Length);
                    this.krcSetupPath = Path.Combine(internatPath, "KRCSETUP");

                    return this.krcSetupPath;
                }

                // Fallback that places KRCSETUP beside the MADA folder. Example: D:\Robot\MADA
                // cuts to D:\Robot\, whose directory name is D:\Robot, giving D:\Robot\KRCSETUP.
                var madaIndex = this.RootPath.IndexOf("MADA", StringComparison.InvariantCultureIgnoreCase);
                if (madaIndex > 0)
                {
                    var parentPath = Path.GetDirectoryName(this.RootPath.Substring(0, madaIndex));
                    if (parentPath != null)
                    {
                        this.krcSetupPath = Path.Combine(parentPath, "KRCSETUP");
                        Directory.Exists(this.krcSetupPath);

                        return this.krcSetupPath;
                    }
                }

                return this.krcSetupPath;
            }
        }

        /// <summary>
        /// Adds a file of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the file to load.</typeparam>
        /// <param name="relativePath">The path to the file, relative to the root.</param>
        /// <returns>The known MADA file.</returns>
        public T AddFile<T>(string relativePath) where T : MadaFile
        {
            // Required is true here, so a missing file throws instead of returning null.
            return (T)this.AddFile(relativePath, true, typeof(T));
        }

        /// <summary>
        /// Adds a file of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the file to load.</typeparam>
        /// <param name="relativePath">The path to the file, relative to the root.</param>
        /// <param name="required">True if the file is required to be loaded.</param>
        /// <returns>The known MADA file.</returns>
        public T AddFile<T>(string relativePath, bool required) where T : MadaFile
        {
            // With required false, a file that cannot be located gives null. A file that does
            // resolve is still checked by ThrowOnErrors when it is created.
            return (T)this.AddFile(relativePath, required, typeof(T));
        }

        /// <summary>
        /// Gets a known MADA file.
        /// </summary>
        /// <typeparam name="T">The loaded file type.</typeparam>
        /// <param name="name">The name of the file.</param>
        /// <returns>The known MADA file.</returns>
        public T GetFile<T>(string name) where T : MadaFile
        {
            // Matching is a case-insensitive suffix test on FileName, and the first loaded file of
            // type T wins. A name that is a suffix of several loaded names therefore returns
            // whichever was added first.
            var file = this.MadaFiles.OfType<T>().FirstOrDefault(x => x.FileName.EndsWith(name, StringComparison.InvariantCultureIgnoreCase));

            if (file == null)
            {
                // Second try with every '$' removed from the name, for example $machine.dat
                // becomes machine.dat. This pairs with the dollar stripping that
                // NormalizeDatFilePath applies during loading.
                file = this.MadaFiles.OfType<T>().FirstOrDefault(x => x.FileName.EndsWith(Regex.Replace(name, @"[$]", string.Empty), StringComparison.InvariantCultureIgnoreCase));
            }

            return file;
        }

        /// <summary>
        /// Enumeration with the existing files of the specified MadaType.
        /// </summary>
        /// <typeparam name="T">The type of MadaFile.</typeparam>
        /// <returns> Enumeration of known MadaFiles part of the type.</returns>
        public IEnumerable<T> GetFiles<T>() where T : MadaFile
        {
            // Lazily filtered view over MadaFiles. It sees files added after the call if it is
            // enumerated later.
            return this.MadaFiles.OfType<T>();
        }

        internal MadaFile AddFile(string relativePath, bool required, Type madaFileType)
        {
            // Backslashes are used so that Path.Combine and the later file-name split treat the
            // path alike. For example, Mada/CFCore.xml becomes Mada\CFCore.xml.
            relativePath = relativePath.Replace('/', '\\');
            this.Logger.Info("Trying to load the file {0}", relativePath);

            string absolutePath = null;

            // The extension tests are case-insensitive, and a path can end with only one of these
            // extensions, so at most one branch assigns absolutePath. Any other extension leaves
            // it null.
            if (relativePath.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                // A configured directory replaces the search list for these types. ResolvePath
                // throws when the file is missing, even when required is false.
                if (!string.IsNullOrEmpty(this.ServoFilesPath) && (madaFileType == typeof(ServoFile) || madaFileType == typeof(SupplyServoFile)))
                {
                    absolutePath = this.ResolvePath("ServoFilesPath", this.ServoFilesPath, relativePath);
                }
                else if (!string.IsNullOrEmpty(this.MotorFilesPath) && madaFileType == typeof(MotorFile))
                {
                    absolutePath = this.ResolvePath("MotorFilesPath", this.MotorFilesPath, relativePath);
                }
                else if (!string.IsNullOrEmpty(this.SupplyFilesPath) && madaFileType == typeof(SupplyFile))
                {
                    absolutePath = this.ResolvePath("SupplyFilesPath", this.SupplyFilesPath, relativePath);
                }
                else
                {
                    // Takes the first search path, in list order, where FileExists accepts the
                    // combined path. The result is null when none does.
                    absolutePath = this.XmlSearchPaths.Select(part => Path.Combine(part, relativePath)).FirstOrDefault(this.FileExists);
                }
            }

            if (relativePath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
            {
                // Tries the name as given first. If that fails, it retries with a leading $
                // removed from the file name, so $machine.dat can also be found as machine.dat.
                absolutePath = this.KrlSearchPaths.Select(part => Path.Combine(part, relativePath)).FirstOrDefault(this.FileExists);

                if (absolutePath == null)
                {
                    absolutePath = this.KrlSearchPaths.Select(part => Path.Combine(part, this.NormalizeDatFilePath(relativePath))).FirstOrDefault(this.FileExists);
                }
            }

            if (relativePath.EndsWith(".ini", StringComparison.InvariantCultureIgnoreCase))
            {
                absolutePath = this.IniSearchPaths.Select(part => Path.Combine(part, relativePath)).FirstOrDefault(this.FileExists);
            }

            if (relativePath.EndsWith(".bin", StringComparison.InvariantCultureIgnoreCase))
            {
                absolutePath = this.BinSearchPaths.Select(part => Path.Combine(part, relativePath)).FirstOrDefault(this.FileExists);
            }

            // Reached for unresolved files and for unsupported extensions alike.
            if (absolutePath == null)
            {
                if (!required)
                {
                    return null;
                }

                // Names the setting the user could pass for this file type. Any type outside the
                // servo, motor and supply types reports Unknown.
                var missingFileType = this.GetMissingFileType(madaFileType);

                var messageString =
                    string.Format(
                        "Could not resolve the absolute path for the file: {0}. To avoid this error use madas in cd structure or set {1} path as command line parameter",
                        relativePath,
                        missingFileType);

                this.Logger.Error(messageString);

                throw new FileNotFoundException(messageString);
            }

            return this.CreateMadaFileInstance(madaFileType, absolutePath);
        }

        private string GetMissingFileType(Type madaFileType)
        {
            if (madaFileType == typeof(ServoFile) || madaFileType == typeof(SupplyServoFile))
            {
                return "ServoFilesPath";
            }
            else if (madaFileType == typeof(MotorFile))
            {
                return "MotorFilesPath";
            }
            else if (madaFileType == typeof(SupplyFile))
            {
                return "SupplyFilesPath";
            }

            return "Unknown";
        }

        /// <summary>
        /// Uses only the file name from relativePath and drops its folders, so Mada\Drive.xml is
        /// looked up as directory\Drive.xml. It either returns an existing path or throws
        /// FileNotFoundException after logging.
        /// </summary>
        private string ResolvePath(string configuredDirectoryName, string directory, string relativePath)
        {
            var fileName = Path.GetFileName(relativePath);

            if (fileName != null)
            {
                var absolutePath = Path.Combine(directory, fileName);

                if (File.Exists(absolutePath))
                {
                    return absolutePath;
                }
            }

            this.Logger.Error(
                "The {0} directory ({1}) does not contain a file with the name {2}",
                configuredDirectoryName,
                directory,
                fileName);

            throw new FileNotFoundException(relativePath);
        }

        /// <summary>
        /// XmlSearchPaths and IniSearchPaths must already exist, which InitializeKnownMadaFiles
        /// ensures. Calling InitializeKnownMadaFiles again replaces the lists and discards these
        /// additions. Entries are appended, so RootPath folders are still searched first.
        /// </summary>
        internal void AddTreeSearchPaths()
        {
            if (this.MotorFilesPath != null)
            {
                this.XmlSearchPaths.Add(this.MotorFilesPath);
            }

            if (this.ServoFilesPath != null)
            {
                this.XmlSearchPaths.Add(this.ServoFilesPath);
            }

            if (this.SupplyFilesPath != null)
            {
                this.XmlSearchPaths.Add(this.SupplyFilesPath);
            }


            // Reading KrcSetupPath here also requires RootPath to be set.
            if (this.KrcSetupPath != null)
            {
                this.XmlSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\User\Common"));
                this.XmlSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\System\Common"));

                this.IniSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\User\Common\Mada"));
                this.IniSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\User\Common"));
                this.IniSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\System\Common\Mada"));
                this.IniSearchPaths.Add(
                    Path.Combine(this.KrcSetupPath, @"KRC\ROBOTER\Config\System\Common"));
            }
        }

        internal virtual MadaFile CreateMadaFileInstance(Type madaFileType, string path, string fileName = null)
        {
            // The type needs a public constructor that accepts the path string and this loader. If
            // the created object is not a MadaFile, as yields null and FileLoadException follows.
            var instance = Activator.CreateInstance(madaFileType, new object[] { path, this }) as MadaFile;

            if (instance != null)
            {
                if (fileName != null)
                {
                    instance.FileName = fileName;
                }

                // This runs before the file is added, so if it throws, the file never enters
                // MadaFiles.
                instance.ThrowOnErrors();
                this.MadaFiles.Add(instance);
                this.Logger.Info("Created a {0} type for the file {1}", madaFileType, path);
                this.Logger.Info(string.Empty);

                return instance;
            }

            throw new FileLoadException("Could not load the file : ", path);
        }

        /// <summary>
        /// Every search-list lookup in AddFile goes through this overridable check. ResolvePath
        /// instead calls File.Exists directly.
        /// </summary>
        internal virtual bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Strips one leading $ from a .dat file name and keeps the folder. For example,
        /// R1\$machine.dat becomes R1\machine.dat. Other paths are returned unchanged.
        /// </summary>
        private string NormalizeDatFilePath(string path)
        {
            if (Path.GetExtension(path) != ".dat")
            {
                return path;
            }

            var fileName = Path.GetFileName(path);

            if (fileName == null || !fileName.StartsWith("$"))
            {
                return path;
            }

            var dir = Path.GetDirectoryName(path);

            return fileName != null && dir != null ? Path.Combine(dir, fileName.Substring(1)) : path;
        }

        internal virtual void InitializeKnownMadaFiles(bool isExternalKinematic)
        {
            // Each call builds fresh lists from RootPath, so earlier additions, including those
            // from AddTreeSearchPaths, are lost.
            this.XmlSearchPaths = new List<string>
            {
                Path.Combine(this.RootPath, @"Config\User\COMMON"),
                Path.Combine(this.RootPath, @"Config\System\COMMON"),
            };

            this.KrlSearchPaths = new List<string>()
            {
                Path.Combine(this.RootPath, "R1"),
                Path.Combine(this.RootPath, @"KRC\R1\Mada"),
            };

            this.IniSearchPaths = new List<string>
            {
                Path.Combine(this.RootPath, @"Config\User\COMMON\Mada"),
                Path.Combine(this.RootPath, @"Config\User\COMMON"),
                Path.Combine(this.RootPath, @"Config\System\COMMON\Mada"),
                Path.Combine(this.RootPath, @"Config\System\COMMON"),
            };

            this.BinSearchPaths = new List<string>()
            {
                Path.Combine(this.RootPath, @"Config\User\COMMON"),
                Path.Combine(this.RootPath, @"Config\System\COMMON"),
            };

            // Only controller types whose name starts with KRC or VKRC get a file table. Any other
            // type throws, and Context must be set beforehand.
            if (this.Context.KrcType.StartsWith("KRC") || this.Context.KrcType.StartsWith("VKRC"))
            {
                // mdrBrakeTest.ini is required only when KrcVersion is below 8.4 and the kinematic
                // is not external; for example, 8.3 makes it required and 8.4 does not. CFCore.xml
                // is required whenever the kinematic is not external.
                this.KnownMadaFiles = new List<KnownMadaFile>
                {
                    new KnownMadaFile("$machine.dat", typeof(KrlMadaFile), true),
                    new KnownMadaFile("$robcor.dat", typeof(UntouchedMadaFile), true),
                    new KnownMadaFile(Path.Combine("MotionDrivers", "motiondrv.ini"), typeof(UntouchedMadaFile), false),
                    new KnownMadaFile(Path.Combine("MotionDrivers", "MdlCtlDataDrv.ini"), typeof(UntouchedMadaFile), false),
                    new KnownMadaFile(Path.Combine("MotionDrivers", "mdrBrakeTest.ini"), typeof(MdrBrakeTestIniFile), !(this.Context.KrcVersion >= new Version(8, 4)) && !isExternalKinematic),
                    new KnownMadaFile(Path.Combine("Mada", "Properties.xml"), typeof(XmlFile), false),
                    new KnownMadaFile(Path.Combine("Mada", "MetaData.xml"), typeof(XmlFile), false),
                    new KnownMadaFile(Path.Combine("Mada", "KRCAxes.xml"), typeof(KrcAxesFile), true),
                    new KnownMadaFile(Path.Combine("Mada", "NextGenDriveTech.xml"), typeof(NextGenDriveTechFile), true),
                    new KnownMadaFile(Path.Combine("Mada", "LDP.xml"), typeof(UntouchedMadaFile), false),
                    new KnownMadaFile(Path.Combine("Mada", "CFCore.xml"), typeof(CFCoreFile), !isExternalKinematic),
                    new KnownMadaFile(Path.Combine("Mada", "MMAxisAdapter.xml"), typeof(MMAxisAdapterFile), false),
                    new KnownMadaFile(Path.Combine("Mada", "CtrlGainTab.bin"), typeof(BlobFile), false),
                    new KnownMadaFile(Path.Combine("Mada", "AxisData.xml"), typeof(AxisDataFile), false)
                };
            }
            else
            {
                throw new ArgumentException("Not supported KRCVersion : " + this.Context.KrcVersion?.ToString());
            }
        }

        internal virtual void LoadFiles()
        {
            foreach (var knownMadaFile in this.KnownMadaFiles)
            {
                // Each entry is resolved and created in turn and added to MadaFiles. Optional
                // files that cannot be found are skipped.
                this.AddFile(knownMadaFile.Path, knownMadaFile.Required, knownMadaFile.Type);
            }
        }

        /// <summary>
        /// Immutable entry giving a relative path, the MadaFile type to create and whether a
        /// missing file must throw.
        /// </summary>
        internal class KnownMadaFile
        {
            public KnownMadaFile(string path, Type type, bool required)
            {
                this.Path = path;
                this.Type = type;
                this.Required = required;
            }

            public string Path { get; private set; }

            public bool Required { get; private set; }

            public Type Type { get; private set; }
        }
    }
}
