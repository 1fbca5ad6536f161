using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelveVo.Create3D;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
using LanviTix.ProgrammingCore.Online;

#nullable enable

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// Provides extension methods for <see cref="IProgramManager"/>.
    /// </summary>
    public static class ProgramManagerExtensions
    {
        /// <summary>
        /// Gets all the executors from all the program managers
        /// </summary>
        /// <param name="programManagerProvider">The programManagerProvider.</param>
        /// <remarks>
        /// This function exists since a RobotExecutor can exist on multiple program managers (If a robot is placed on a Gripper, the RobotExecutor will get added to the Gripper Program manager also),
        /// in which case a call to GetAllExecutors would trigger the execution of the same Robot Program multiple times.
        /// </remarks>
        public static IEnumerable<IExecutor> GetAllExecutors(this IProgramManagerProvider programManagerProvider)
        {
            // The set stops an executor shared by several managers from being yielded twice;
            // executors come out in first-seen order of GetAllManagers, so offline managers come
            // before online ones.
            var handled = new HashSet<IExecutor>(15); //15 is just an arbitrary initial capacity
            // Managers whose executor is null or not valid are dropped here, so such an executor
            // is never yielded.
            foreach (var executor in programManagerProvider.GetAllManagers()
                .Where(m => m.Executor != null && m.Executor.IsValid)
                .Select(m => m.Executor))
            {
                if (!handled.Contains(executor))
                {
                    handled.Add(executor);
                    yield return executor;
                }
            }
        }

        /// <summary>
        /// Gets all programs.
        /// </summary>
        /// <returns>An enumeration of all programs and subprograms.</returns>
        public static IEnumerable<IManagedProgram> GetAllPrograms(this IProgramManager manager)
        {
            // Order is the root folder's own programs first, then each sub-folder depth-first.
            return GetAllPrograms(manager.Root);
        }

        /// <summary>
        /// Gets all programs from the specified directory and all of its sub-directories.
        /// </summary>
        public static IEnumerable<IManagedProgram> GetAllPrograms(this IManagedDirectory directory)
        {
            // First programs in this folder.
            foreach (var program in directory.Programs)
                yield return program;

            // Second, programs in sub-folders.
            foreach (var subDir in directory.Directories)
            {
                // Depth-first: a sub-folder's whole subtree is yielded before its next sibling
                // folder.
                foreach (var program in GetAllPrograms(subDir))
                    yield return program;
            }
        }

        /// <summary>
        /// Gets the file paths of the KRL and DAT files of an enumeration of programs.
        /// </summary>
        public static IEnumerable<string> GetFilePaths(this IEnumerable<IManagedProgram> programs)
        {
            foreach (var program in programs)
            {
                // Either file may be missing, so each program yields zero, one or two paths, SRC
                // before DAT.
                if (program.KrlSourceFile != null)
                    yield return program.KrlSourceFile.FullPath;

                if (program.KrlDatFile != null)
                    yield return program.KrlDatFile.FullPath;
            }
        }

        /// <summary>
        /// Gets all directories.
        /// </summary>
        /// <returns>An enumeration of the root directory and all sub-directories.</returns>
        public static IEnumerable<IManagedDirectory> GetAllDirectories(this IProgramManager manager)
        {
            // The root comes first here; the directory overload below never yields the directory
            // it is called on.
            yield return manager.Root;
            foreach (var directory in GetAllDirectories(manager.Root))
                yield return directory;
        }

        /// <summary>
        /// Gets all sub-directories of the specified directory, recursively.
        /// </summary>
        public static IEnumerable<IManagedDirectory> GetAllDirectories(this IManagedDirectory directory)
        {
            foreach (var subDir in directory.Directories)
            {
                // Pre-order: a folder is yielded before its own sub-folders.
                yield return subDir;
                foreach (var program in GetAllDirectories(subDir))
                    yield return program;
            }
        }

        /// <summary>
        /// <para>Creates a new programs with the specified name, but neither a SRC nor a DAT.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">Full path of the program.</param>
        /// <returns>The new program.</returns>
        /// <exception cref="ArgumentException">name contained an invalid character, or name is null.</exception>
        /// <exception cref="InvalidOperationException">DSRC is not running.</exception>
        /// <exception cref="IOException">A program with this name already exists.</exception>
        public static IManagedProgram CreateProgram(this IProgramManager manager, string fullPath)
        {
            // A bare name goes into the default program folder, e.g. "Weld" becomes
            // "KRC:\R1\Program\Weld". Any name holding "/" or "\" is passed on unchanged, relative
            // or not.
            if (!fullPath.Contains("/") && !fullPath.Contains("\\"))
                fullPath = "KRC:\\R1\\Program\\" + fullPath;
            return manager.Root.CreateProgram(fullPath);
        }

        /// <summary>
        /// <para>Creates a new programs with the specified name and SRC and DAT content.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">Full path of the program.</param>
        /// <param name="krlSourceContent">Content of the SRC file. May be <c>null</c>.</param>
        /// <param name="krlDatContent">Content of the DAT file. May be <c>null</c>.</param>
        /// <returns>The new program.</returns>
        /// <exception cref="ArgumentException">name contained an invalid character, or name is null.</exception>
        /// <exception cref="InvalidOperationException">DSRC is not running.</exception>
        /// <exception cref="IOException">A program with this name already exists.</exception>
        public static IManagedProgram CreateProgram(this IProgramManager manager, string fullPath,
            string krlSourceContent, string krlDatContent)
        {
            // Same bare-name rule as the overload above.
            if (!fullPath.Contains("/") && !fullPath.Contains("\\"))
                fullPath = "KRC:\\R1\\Program\\" + fullPath;
            return manager.Root.CreateProgram(fullPath, krlSourceContent, krlDatContent);
        }

        /// <summary>
        /// <para>Creates a new submit program with the specified name, but no SRC content.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">Full path of the program.</param>
        /// <returns>The new program.</returns>
        /// <exception cref="ArgumentException">name contained an invalid character, or name is null.</exception>
        /// <exception cref="InvalidOperationException">DSRC is not running.</exception>
        /// <exception cref="IOException">A program with this name already exists.</exception>
        public static IManagedProgram CreateSubmit(this IProgramManager manager, string fullPath)
        {
            // Same bare-name rule as CreateProgram.
            if (!fullPath.Contains("/") && !fullPath.Contains("\\"))
                fullPath = "KRC:\\R1\\Program\\" + fullPath;
            return manager.Root.CreateSubmit(fullPath);
        }

        /// <summary>
        /// <para>Creates a new submit program with the specified name and SRC content.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">Full path of the program.</param>
        /// <param name="krlSourceContent">Content of the SRC file. May be <c>null</c>.</param>
        /// <returns>The new program.</returns>
        /// <exception cref="ArgumentException">name contained an invalid character, or name is null.</exception>
        /// <exception cref="InvalidOperationException">DSRC is not running.</exception>
        /// <exception cref="IOException">A program with this name already exists.</exception>
        public static IManagedProgram CreateSubmit(this IProgramManager manager, string fullPath, string krlSourceContent)
        {
            // Same bare-name rule as CreateProgram.
            if (!fullPath.Contains("/") && !fullPath.Contains("\\"))
                fullPath = "KRC:\\R1\\Program\\" + fullPath;
            return manager.Root.CreateSubmit(fullPath, krlSourceContent);
        }

        /// <summary>
        /// <para>Gets a existing program with the specified name or null.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="name">Full path or name of the program.</param>
        public static IManagedProgram? GetProgram(this IProgramManager manager, string name)
        {
            // Null or empty names return null instead of throwing.
            if (string.IsNullOrEmpty(name))
                return null;

            // First, check the path as it is.
            var prog = manager.Root.GetProgram(name);
            if (prog != null)
                return prog;

            // We didn't find the program, let's treat it as if it was only a program name and search case insensitive.
            if (name.Contains("/") || name.Contains("\\"))
                return null;

            // The fallback strips any extension and ignores case, so "weld.src" finds a program
            // named "Weld" in any folder.
            var programName = Path.GetFileNameWithoutExtension(name);
            // The whole tree is scanned on every fallback lookup. Two programs named "Weld" in
            // different folders make the name ambiguous.
            var candidates = GetAllPrograms(manager).Where(p => p.Name.Equals(programName, StringComparison.InvariantCultureIgnoreCase)).ToArray();
            
            // Program was not found or there is more than one possible candidate
            return candidates.Length == 1 ? candidates[0] : null;
        }

        /// <summary>
        /// <para>Gets a existing program with the original program instance or null.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="program">The original program instance.</param>
        public static IManagedProgram? GetProgram(this IProgramManager manager, IProgram program)
        {
            // Matches by reference only, and the first hit in tree order wins.
            return GetAllPrograms(manager.Root).FirstOrDefault(p => ReferenceEquals(p.OriginalProgram, program));
        }

        /// <summary>
        /// <para>Gets a existing program with the specific module instance or null.</para>
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="module">The module instance.</param>
        public static IManagedProgram? GetProgram(this IProgramManager manager, IKrlModule module)
        {
            // Matches by module reference; every call walks the whole tree.
            return GetAllPrograms(manager.Root).FirstOrDefault(p => ReferenceEquals(p.GetKrlModule(false), module));
        }

        /// <summary>
        /// Gets the managed program based of the specified KrlFile.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="krlFile">The krl file.</param>
        /// <returns>The managed program based of the specified KrlFile., otherwise <c>null</c>.</returns>
        public static IManagedProgram? GetProgram(this IProgramManager manager, IKrlFile krlFile)
        {
            // Exact-path lookup only, without the bare-name fallback of the string overload.
            return manager.Root.GetProgram(krlFile.FullPath);
        }

        /// <summary>
        /// Gets the program by ModelManagerPath.
        /// </summary>
        /// <param name="programManagerProvider">The targeted <see cref="IProgramManagerProvider"/>.</param>
        /// <param name="modelManagerPath">The model manager path.</param>
        /// <returns>The <see cref="IManagedProgram"/> with the specified model manager path.</returns>
        public static IManagedProgram? GetProgramByModelManagerPath(this IProgramManagerProvider programManagerProvider, string modelManagerPath)
        {
            foreach (var programManager in programManagerProvider.GetAllManagers())
            {
                var model = programManager.GetLazyKrlModel();
                // The first manager whose model path is a prefix decides. If its model manager has
                // no such module, null is returned without trying other managers.
                if (modelManagerPath.StartsWith(model.Path))
                {
                    var module = programManager.KrlModelManager.GetModule(modelManagerPath, false);
                    if (module == null)
                        return null;

                    // The module is mapped back to a program of that same manager.
                    var program = GetProgram(programManager, module);
                    return program;
                }
            }

            return null;
        }

        /// <summary>
        /// Deletes the program at the specified path.
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="name">Full path or name of the program.</param>
        /// <exception cref="IOException">Program does not exist.</exception>
        public static void DeleteProgram(this IProgramManager manager, string name)
        {
            // Resolution follows GetProgram, so an ambiguous bare name is reported as not found.
            var program = GetProgram(manager, name);
            if (program == null)
                throw new IOException("Program " + name + " not found.");

            program.Delete();
        }

        /// <summary>
        /// Moves the program at the specified path to a new name (or path).
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="name">Full path or name of the program.</param>
        /// <param name="newFullPath">The new name or path.</param>
        /// <exception cref="IOException">Program does not exist or specified new name or path is no available.</exception>
        public static void MoveProgram(this IProgramManager manager, string name, string newFullPath)
        {
            // Same resolution rules as DeleteProgram; a bare name moves the program only when it
            // is unique.
            var program = GetProgram(manager, name);
            if (program == null)
                throw new IOException("Program " + name + " not found.");

            program.Move(newFullPath);
        }

        /// <summary>
        /// Creates a directory.
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">The full path or name of the directory to create.</param>
        /// <exception cref="IOException">Directory already exists.</exception>
        /// <returns>The created directory.</returns>
        public static IManagedDirectory CreateDirectory(this IProgramManager manager, string fullPath)
        {
            return manager.Root.CreateDirectory(fullPath);
        }

        /// <summary>
        /// Gets the managed folder of the root directory with the specified name or null.
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">The name of the folder.</param>
        /// <returns>The managed folder with the specified name or null.</returns>
        public static IManagedDirectory? GetDirectory(this IProgramManager manager, string fullPath)
        {
            return manager.Root.GetDirectory(fullPath);
        }

        /// <summary>
        /// Deletes the directory at the specified path.
        /// </summary>
        /// <param name="manager">The extension method target.</param>
        /// <param name="fullPath">Full path or name of the directory.</param>
        /// <exception cref="IOException">Directory does not exist.</exception>
        public static void DeleteDirectory(this IProgramManager manager, string fullPath)
        {
            // Lookup is relative to the root only; there is no bare-name search for folders.
            var directory = GetDirectory(manager, fullPath);
            if (directory == null)
                throw new IOException("Directory " + fullPath + " not found.");

            directory.Delete();
        }

        /// <summary>
        /// Moves the directory with all subprograms and sub-directories at the specified path to a new path.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="destinationPath">The destination path.</param>
        public static void Move(this IManagedDirectory directory, string destinationPath)
        {
            // Check for existing directory.
            if (GetDirectory(directory.Manager, destinationPath) != null)
                throw new IOException("Specified destination directory " + destinationPath + " already exists.");

            // The destination is created before anything moves and the source is deleted last, so
            // a failure midway leaves items split between both folders.
            var destination = CreateDirectory(directory.Manager, destinationPath);
            // Both collections are snapshotted, since each move takes an item out of this folder
            // while it is being walked.
            foreach (var program in directory.Programs.ToArray())
                program.Move(destination.FullPath + "\\" + program.Name);

            // Sub-folders recurse with the same name under the new path, e.g. "A\X" goes to "B\X"
            // when "A" moves to "B". Each level checks that its destination does not exist yet.
            foreach (var subFolder in directory.Directories.ToArray())
                Move(subFolder, destination.FullPath + "\\" + subFolder.Name);

            // Delete directory after everything was moved
            directory.Delete();
        }

        /// <summary>
        /// Makes sure there is an active program.
        /// </summary>
        /// <param name="manager">The targeted manager.</param>
        public static void EnsureActiveProgram(this IProgramManager manager)
        {
            // An already active program is always kept. If no candidate exists, nothing is
            // activated.
            if (manager.ActiveProgram != null)
                return;

            GetBestActiveProgram(manager)?.Activate();
        }

        /// <summary>
        /// Gets the best starting program.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <returns>The best start program.</returns>
        private static IManagedProgram? GetBestActiveProgram(IProgramManager manager)
        {
            // 1. Try to find one with the associated module name.
            var program = GetProgram(manager, manager.SimulationConfiguration.ProgramModuleName);
            // The configured name goes through GetProgram, so it may be a full path or a unique
            // bare name. An invalid match falls through to the search below.
            if (program != null && program.IsValid)
                return program;

            // 2. Make sure we have a valid and not volatile program as the active program
            var programs = GetAllPrograms(manager.Root).Where( p => p.IsValid && p.OriginalProgram.IsValid && !p.OriginalProgram.IsVolatileProgram()).ToArray();

            // 3. First priority: a system program.
            var firstProg = programs.FirstOrDefault(f => f.OriginalProgram.IsSystem);
            // Within each priority the first program in tree order wins: root folder first, then
            // sub-folders depth-first.
            if (firstProg != null)
                return firstProg;

            // 4. Second priority: not a default program.
            firstProg = programs.FirstOrDefault(f => !f.IsDefaultProgram);
            if (firstProg != null)
                return firstProg;

            // 5. Last resort: take the first one.
            return programs.FirstOrDefault();
        }
    }
}
