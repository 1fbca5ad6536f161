using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// Provides access to the file system on a virtual or real <see cref="IKrcFileSystem"/>.
    /// If there is no virtual or real file stored at the requested path it will search for
    /// the file in the search paths.
    /// </summary>
    public class MadaTreeFileSystem : IKrcFileSystem
    {
        /// <summary>
        /// When true, the first .dat file in the R1 folder is returned for KRC:/R1/$machine.dat,
        /// but only if no real or special file was found for that path.
        /// </summary>
        private readonly bool forceMachineDat;
        private readonly List<IDirectoryInfo> configDirectories;
        private readonly List<IDirectoryInfo> krcDirectories;
        /// <summary>
        /// Keys are Config-type paths. A requested path is routed here when its full path starts
        /// with a key's full path, ignoring case.
        /// </summary>
        private readonly Dictionary<KrcPath, IDirectoryInfo> specialDirectories;
        private readonly KrcPath machineDatPath;

        /// <summary>
        /// Constructs a localFileSystem with the specified directories of a KRC file system.
        /// </summary>
        /// <param name="machineDataDirectory">The virtual directory which represents its robot controllers machine data directory (C:/Machine)</param>
        /// <param name="motorDirectory">The virtual directory which represents its robot controllers virtual motor directory (C:/MyFile/MADA)</param>
        /// <param name="servoDirectory">The virtual directory which represents its robot controllers virtual servo-file directory (C:/ServoFile)</param>
        /// <param name="supplyDirectory">The virtual directory which represents its robot controllers virtual supply directory (C:/ProgramData/LANDALIA/Supply)</param>
        /// <param name="forceMachineDat">Force <code>$machine.dat</code> in the R1 folder instead of the file from the ControllerFiles folder.</param>
        public MadaTreeFileSystem(string machineDataDirectory, string motorDirectory, string servoDirectory, string supplyDirectory, bool forceMachineDat)
            : this(GetDirectoryInfo(machineDataDirectory), GetDirectoryInfo(motorDirectory),
                GetDirectoryInfo(servoDirectory), GetDirectoryInfo(supplyDirectory), forceMachineDat)
        {
        }

        /// <summary>
        /// Constructs a localFileSystem with the specified directories of a KRC file system.
        /// </summary>
        /// <param name="machineDataDirectory">The virtual directory which represents its robot controllers machine data directory (C:/Machine)</param>
        /// <param name="motorDirectory">The virtual directory which represents its robot controllers virtual motor directory (C:/MyFile/MADA)</param>
        /// <param name="servoDirectory">The virtual directory which represents its robot controllers virtual servo-file directory (C:/ServoFile)</param>
        /// <param name="supplyDirectory">The virtual directory which represents its robot controllers virtual supply directory (C:/ProgramData/LANDALIA/Supply)</param>
        /// <param name="forceMachineDat">Force <code>$machine.dat</code> in the R1 folder instead of the file from the ControllerFiles folder.</param>
        public MadaTreeFileSystem(IDirectoryInfo machineDataDirectory, IDirectoryInfo motorDirectory, IDirectoryInfo servoDirectory, IDirectoryInfo supplyDirectory, bool forceMachineDat)
        {
            this.forceMachineDat = forceMachineDat;
            RootPath = machineDataDirectory.FullName;
            // The order sets priority: a file in Config\User\Common shadows the same file in
            // Config\System\Common. User\Common also gives the location reported for missing
            // config files. machineDataDirectory is dereferenced here, so it must not be null.
            configDirectories = new List<IDirectoryInfo>(new[] { machineDataDirectory.GetDirectory("Config\\User\\Common"), machineDataDirectory.GetDirectory("Config\\System\\Common") });
            krcDirectories = new List<IDirectoryInfo>(new[] { machineDataDirectory });
            specialDirectories = new Dictionary<KrcPath, IDirectoryInfo>();
            // Optional directories. A null one is not registered, so its prefix never counts as a
            // special directory.
            if (motorDirectory != null)
            {
                specialDirectories.Add(new KrcPath(KrcPathType.Config, "Motor"), motorDirectory);
            }
            if (servoDirectory != null)
            {
                specialDirectories.Add(new KrcPath(KrcPathType.Config, "ServoFile"), servoDirectory);
            }
            if (supplyDirectory != null)
            {
                specialDirectories.Add(new KrcPath(KrcPathType.Config, "Supply"), supplyDirectory);
            }
            machineDatPath = new KrcPath("KRC:/R1/$machine.dat");
            // Virtual files are consulted last, so a real file at the same path always wins.
            AdditionalVirtualFiles = new Dictionary<KrcPath, Func<Stream>>();
        }

        #region Implementation of IKrcFileSystem

        /// <summary>
        /// Gets the path of the root directory.
        /// </summary>
        public string RootPath { get; }

        /// <summary>
        /// Provides access for the file at the specified path.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>Returns the file at the specified path.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="path"/> ist empty.</exception>
        /// <exception cref="IOException">The <paramref name="path"/> could not be evaluated.</exception>
        public IFileInfo GetFile(string path)
        {
            return GetFile(new KrcPath(path));
        }

        /// <summary>
        /// Provides access for the file at the specified path.
        /// </summary>
        /// <param name="path">The path to the file</param>
        /// <returns>Returns the file at the specified path.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="path"/> ist empty.</exception>
        /// <exception cref="IOException">The <paramref name="path"/> could not be evaluated.</exception>
        public IFileInfo GetFile(KrcPath path)
        {
            // Lookup order: search paths, special directories, forced machine data file, virtual
            // files. The first hit that exists is returned.
            IFileInfo file = GetFromSearchPathes(path);
            if (file.Exists)
            {
                return file;
            }
            if (IsSpecialDirectory(path))
            {
                file = GetFromSpecialDirectories(path);
                if (file.Exists)
                {
                    return file;
                }
            }
            // Only reached when the real KRC:/R1/$machine.dat was not found in the search paths.
            if (forceMachineDat && machineDatPath == path)
            {
                if (TryGetForcedMachineDat(out var dat))
                {
                    return dat;
                }
            }
            if (TryGetVirtualFile(path, out var virtualFile))
            {
                return virtualFile;
            }
            // Nothing exists. The caller gets a non-existing file rather than null. For special
            // paths it comes from the special lookup, otherwise from the search paths.
            return file;
        }

        public IDictionary<KrcPath, Func<Stream>> AdditionalVirtualFiles { get; }

        /// <summary>
        /// Returns the root path of the cluster.
        /// </summary>
        /// <returns>The root path of the cluster.</returns>
        public override string ToString()
        {
            return RootPath;
        }
        #endregion

        /// <summary>
        /// A null or empty path yields null, which leaves the optional directories unregistered.
        /// </summary>
        private static IDirectoryInfo GetDirectoryInfo(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return new DirectoryInfoProxy(path);
        }

        private IFileInfo GetFromSearchPathes(KrcPath krcPath)
        {
            // Krc paths resolve against the machine data root only. Every other path type resolves
            // against the two config directories.
            List<IDirectoryInfo> directories = krcPath.Type == KrcPathType.Krc ? krcDirectories : configDirectories;
            foreach (IDirectoryInfo directoryInfo in directories)
            {
                IFileInfo file = directoryInfo.GetFile(krcPath.PartialPath);
                if (file.Exists)
                {
                    return new KrcFileInfo(file, krcPath);
                }
            }

            // Not found anywhere, so the missing file is reported under the first directory. The
            // list is never empty as constructed.
            return new KrcFileInfo(directories[0].GetFile(krcPath.PartialPath), krcPath);
        }

        private bool IsSpecialDirectory(KrcPath krcPath)
        {
            foreach (KeyValuePair<KrcPath, IDirectoryInfo> pair in specialDirectories)
            {
                if (krcPath.FullPath.StartsWith(pair.Key.FullPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private IFileInfo GetFromSpecialDirectories(KrcPath krcPath)
        {
            IFileInfo notFoundFile = null;
            foreach (KeyValuePair<KrcPath, IDirectoryInfo> pair in specialDirectories)
            {
                if (krcPath.FullPath.StartsWith(pair.Key.FullPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The key prefix and any leading slashes are removed. For example, the Motor
                    // key's full path followed by "/a/b.xml" leaves "a/b.xml".
                    string remainingPath = krcPath.FullPath.Substring(pair.Key.FullPath.Length).TrimStart('/');
                    IFileInfo file = pair.Value.GetFile(remainingPath);
                    if (file.Exists)
                    {
                        return new KrcFileInfo(file, krcPath);
                    }
                    // The first matching directory's missing file is kept, so a not-found result
                    // points into that directory.
                    if (notFoundFile == null)
                    {
                        notFoundFile = file;
                    }
                }
            }
            if (notFoundFile != null)
            {
                return new KrcFileInfo(notFoundFile, krcPath);
            }
            return new KrcFileInfo(null, krcPath);
        }

        private bool TryGetForcedMachineDat(out IFileInfo fileInfo)
        {
            foreach (IDirectoryInfo directoryInfo in krcDirectories)
            {
                // Any .dat file counts, not just $machine.dat. The first one in the order returned
                // by GetFiles is used and reported under machineDatPath.
                IFileInfo[] datFiles = directoryInfo.GetDirectory("R1").GetFiles().Where(f => f.Name.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase)).ToArray();
                if (datFiles.Length != 0)
                {
                    fileInfo = new KrcFileInfo(datFiles[0], machineDatPath);
                    return true;
                }
            }
            fileInfo = null;
            return false;
        }

        private bool TryGetVirtualFile(KrcPath krcPath, out IFileInfo file)
        {
            // The lookup needs a key equal to krcPath. Only registered paths are found.
            if (AdditionalVirtualFiles.TryGetValue(krcPath, out var openRead))
            {
                // The file name is the last segment of the full path.
                file = new VirtualFileInfo(openRead, Path.GetFileName(krcPath.FullPath), krcPath.FullPath);
                return true;
            }

            file = null;
            return false;
        }
    }
}
