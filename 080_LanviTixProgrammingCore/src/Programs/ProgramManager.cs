/*
 * Keeps a tree of managed directories and programs that mirrors one robot's KRL file system, and
 * pairs each managed program with a program of the robot executor so that edits on either side can
 * be tracked and synchronized. The constructor first reconciles executor programs with the files
 * by checksums, missing files and programs for files that have none. It then builds the tree,
 * starts the watchers and may copy default controller files. After that, the Krl* handlers react
 * to file notifications, the Program* handlers react to executor notifications, and the public
 * create, move and delete methods change both sides at once. Changes run inside
 * updatingContext.Update(), and the notification handlers return early while IsUpdating is set, so
 * the events a change causes itself are not handled a second time. Every change raises the
 * matching event and marks the layout modified unless a layout save is running.
 */
namespace LanviTix.ProgrammingCore.Programs
{
    using TelveVo.Create3D;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Execution;
    using BelneVel.Krl2.Io;
    using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
    using LanviTix.ProgrammingCore.Programs.Synchronization;
    using LanviTix.ProgrammingCore.Statements;
    using Landalia.Logging;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using Transformation;

    /// <summary>
    /// Class that manages the programs of a robot in the SiMPro ProgrammingCore.
    /// </summary>
    internal sealed class ProgramManager : IProgramActionHandler, IProgramManager, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProgramManager>();

        /// <summary>
        /// Full paths without extension. ExcludeSystemFilesFromControllerSync resolves each one
        /// through Root.GetProgram and flags the program it finds as ignored on controller sync; a
        /// path with no program is skipped.
        /// </summary>
        private static readonly string[] ProgramsToIgnoreOnControllerSync =
        {
            // Do not synchronize:
            // Robcor.tec contains tweaks for the robot simulation, no time to adopt that to real robot configured
            // programs until production day.
            @"KRC:\R1\Mada\$machine",
            @"KRC:\R1\Mada\$robcor",

            // Dito for custom.dat: error on loading at the robot! Possibly need to adopt the program typ="cyclic" to
            // match controller
            @"KRC:\STEU\Mada\$custom",
        };

        /// <summary>
        /// Tree root standing for the KRC: folder. It is built in the constructor after
        /// InitialSynchronize has given every valid KRL file a matching executor program.
        /// </summary>
        private readonly ManagedDirectory root;
        private readonly TelveVo.Create3D.IApplication application;
        private readonly IDefaultProgramProvider defaultProgramProvider;
        private readonly ISimulationControl simulationControl;

        /// <summary>
        /// Both watchers receive this instance and are disposed in Dispose(bool). programWatcher is
        /// created only after root and updatingContext are set, because this instance's handlers
        /// read both.
        /// </summary>
        private readonly KrlModelManagerSourceWatcher krlModelManagerSourceWatcher;
        private readonly ProgramWatcher programWatcher;
        /// <summary>
        /// Shared re-entrancy guard: Update() returns a scope that sets IsUpdating, the
        /// notification handlers return early while it is set, and SetModified reads IsSavingLayout
        /// from it.
        /// </summary>
        private readonly ProgramManagerUpdatingContext updatingContext;

        /// <summary>
        /// Managed counterpart of Executor.ActiveProgram, kept so that ActiveProgramChanged can
        /// clear the IsActive flag of the previous program.
        /// </summary>
        private ManagedProgram activeProgram;
        /// <summary>
        /// True only while AddDefaultKrlFiles copies files. KrlFileCreated passes it to
        /// SetKrlDefaultFile, so programs created for files that appear during that copy are marked
        /// as default files.
        /// </summary>
        private bool addingDefaultFiles;
        private bool disposed;

        /// <summary>
        /// Only raises Deleted; no tree state is changed here.
        /// </summary>
        void IProgramActionHandler.SetDeleted()
        {
            Deleted?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        void IProgramActionHandler.DeleteDirectory(ManagedDirectory directory)
        {
            // Children are deleted first, each through its own Delete. The loops run over ToArray
            // snapshots so that they stay valid if a Delete removes entries from these
            // dictionaries.
            foreach (var d in directory.DirectoriesDictionary.Values.ToArray())
            {
                d.Delete();
            }

            foreach (var p in directory.ProgramsDictionary.Values.ToArray())
            {
                p.Delete();
            }

            // The root only has its contents cleared and is not removed itself, since it has no
            // parent dictionary to leave.
            if (directory.Parent == null)
            {
                return;
            }

            // At this point the directory is empty: this removes its KRL directory and its managed
            // entry, then raises DirectoryDeleted.
            DeleteDirectory(directory);
        }

        /// <inheritdoc />
        void IProgramActionHandler.DeleteDirectory(ManagedDirectory parent, string nameOrPath)
        {
            // parent.Parent == null means parent is the root, so a leading KRC: or KRC segment is
            // accepted and dropped. If the directory does not exist, the call does nothing.
            SplitDirectory(nameOrPath, parent.Parent == null, out var directoryParts);
            var managedDirectory = GetManagedDirectory(parent, directoryParts);
            managedDirectory?.Delete();
        }

        /// <inheritdoc />
        void IProgramActionHandler.DeleteProgram(ManagedDirectory parent, string nameOrPath)
        {
            // Example: with the root as parent, "KRC:\R1\Foo.src" gives directoryParts [R1] and
            // programName Foo, so the extension plays no part in the lookup.
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            var directory = GetManagedDirectory(parent, directoryParts);
            if (directory == null || !directory.ProgramsDictionary.ContainsKey(programName))
            {
                // A missing directory or program throws IOException here, whereas MoveProgram
                // throws FileNotFoundException.
                throw new IOException("Program " + parent.FullPath + "\\" + nameOrPath + " not found.");
            }

            DeleteProgram(directory.ProgramsDictionary[programName]);
        }

        /// <inheritdoc />
        ManagedDirectory IProgramActionHandler.CreateDirectory(ManagedDirectory parent, string nameOrPath)
        {
            SplitDirectory(nameOrPath, parent.Parent == null, out var directoryParts);
            // Creates every missing directory on the path, both on disk and in the tree, and
            // returns the last one. Existing directories are reused, so a path that already exists
            // just returns its directory.
            return CreateManagedDirectoryAndKrlDirectory(parent, directoryParts);
        }

        /// <inheritdoc />
        ManagedProgram IProgramActionHandler.CreateProgram(ManagedDirectory parent, string nameOrPath)
        {
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            // Intermediate directories are created before the program, so "Sub\Foo" works even
            // when Sub does not exist yet. The last segment, without extension, becomes the
            // program name.
            var finalDirectory = CreateManagedDirectoryAndKrlDirectory(parent, directoryParts);
            // Not a submit and no content given, so CreateProgram writes the provider's default
            // source and dat files.
            return CreateProgram(finalDirectory, programName, false, null, null);
        }

        /// <inheritdoc />
        ManagedProgram IProgramActionHandler.CreateProgram(
            ManagedDirectory parent,
            string nameOrPath,
            string krlSourceContent,
            string krlDatContent)
        {
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            var finalDirectory = CreateManagedDirectoryAndKrlDirectory(parent, directoryParts);
            // Non-empty content is written to the files as given, and the program is marked
            // KrlIsNewer with manual synchronization required. If both strings are null or empty,
            // default files are written instead.
            return CreateProgram(finalDirectory, programName, false, krlSourceContent, krlDatContent);
        }

        /// <inheritdoc />
        ManagedProgram IProgramActionHandler.CreateSubmit(ManagedDirectory parent, string nameOrPath)
        {
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            var finalDirectory = CreateManagedDirectoryAndKrlDirectory(parent, directoryParts);
            // Same path handling as CreateProgram, but flagged as submit, which makes
            // CreateDefaultKrlFilesForNewProgram write only a default source file.
            return this.CreateProgram(finalDirectory, programName, true, null, null);
        }

        /// <inheritdoc />
        ManagedProgram IProgramActionHandler.CreateSubmit(ManagedDirectory parent, string nameOrPath, string krlSourceContent)
        {
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            var finalDirectory = CreateManagedDirectoryAndKrlDirectory(parent, directoryParts);
            // A submit takes source content only. A null or empty string falls back to the default
            // submit file.
            return CreateProgram(finalDirectory, programName, true, krlSourceContent, null);
        }

        /// <inheritdoc />
        void IProgramActionHandler.MoveProgram(ManagedDirectory parent, string nameOrPath, string newFullPath)
        {
            // The program to move is looked up relative to parent, but the destination is looked
            // up below the root. newFullPath must therefore be a full path, with or without the
            // KRC: prefix.
            var program = ((IProgramActionHandler)this).GetProgram(parent, nameOrPath);
            if (program == null)
            {
                var fullPath = parent.FullPath + "/" + nameOrPath.TrimStart('/', '\\');
                throw new FileNotFoundException("Program \"" + fullPath + "\" not found.", fullPath);
            }

            // The move never overwrites: any program already at the destination path makes it
            // fail.
            var existingProgram = ((IProgramActionHandler)this).GetProgram(root, newFullPath);
            if (existingProgram != null)
            {
                throw new IOException("Program \"" + existingProgram.FullPath + "\" already exists.");
            }

            // Destination directories are created before the code checks whether anything changes.
            SplitProgramPath(newFullPath, true, out var directoryParts, out var newProgramName);
            var newDir = CreateManagedDirectoryAndKrlDirectory(root, directoryParts);
            // Within the same directory the move is a rename and is skipped when the name is
            // unchanged. Across directories it always runs, even when the name stays the same.
            if (program.Parent == newDir)
            {
                if (program.Name != newProgramName)
                {
                    MoveProgram(program, newDir, newProgramName);
                }
            }
            else
            {
                this.MoveProgram(program, newDir, newProgramName);
            }
        }

        /// <inheritdoc />
        ManagedProgram IProgramActionHandler.GetProgram(ManagedDirectory parent, string nameOrPath)
        {
            // Returns null instead of throwing when any directory on the path, or the program
            // itself, is missing.
            SplitProgramPath(nameOrPath, parent.Parent == null, out var directoryParts, out var programName);
            var directory = GetManagedDirectory(parent, directoryParts);
            if (directory == null)
            {
                return null;
            }

            return directory.ProgramsDictionary.TryGetValue(programName, out var managedProgram) ? managedProgram : null;
        }

        /// <inheritdoc />
        ManagedDirectory IProgramActionHandler.GetDirectory(ManagedDirectory parent, string nameOrPath)
        {
            // Returns null for a missing directory. From the root, an empty path or "KRC:" alone
            // yields no parts and so returns the root itself.
            SplitDirectory(nameOrPath, parent.Parent == null, out var directoryParts);
            return GetManagedDirectory(parent, directoryParts);
        }

        /// <summary>
        /// Synchronizes the specified programs to the KRL source code representation handled by SiMPro.
        /// </summary>
        /// <param name="managedPrograms">The managed programs.</param>
        public void Synchronize(IEnumerable<ManagedProgram> managedPrograms)
        {
            // The run is built from a snapshot list, and its callback marks the layout modified
            // whenever the run invokes it. The early return is decided by the run's Programs
            // rather than by the input list, and IsSynchronizing is not touched when that list is
            // empty.
            using (var synchronizationRun = SynchronizationRun.CreateFor(managedPrograms.ToList(), Transformer, _ => this.SetModified()))
            {
                if (synchronizationRun.Programs.Count == 0)
                {
                    return;
                }

                // The update scope makes the handlers ignore the file and program notifications
                // caused by the run. IsSynchronizing is reset in finally, so a failing run does
                // not leave it set.
                using (this.updatingContext.Update())
                {
                    try
                    {
                        this.IsSynchronizing = true;
                        synchronizationRun.Execute();
                    }
                    finally
                    {
                        this.IsSynchronizing = false;
                    }
                }
            }
        }

        /// <inheritdoc />
        void IProgramActionHandler.ActivateProgram(ManagedProgram managedProgram)
        {
            // Only sets the executor side. The managed activeProgram field is updated by
            // ActiveProgramChanged, not here.
            this.Executor.ActiveProgram = managedProgram.OriginalProgram;
        }

        /// <inheritdoc />
        void IProgramActionHandler.ResolveConflict(ManagedProgram managedProgram, ConflictResolution conflictResolution)
        {
            if (this.updatingContext.IsUpdating)
            {
                return;
            }

            using (this.updatingContext.Update())
            {
                // Choosing the KRL side replaces the stored synchronization checksums with
                // "Forced" plus the current ticks instead of a file checksum, so they differ from
                // what was recorded at the last synchronization. A missing file stores null.
                if (conflictResolution == ConflictResolution.UseKrl)
                {
                    managedProgram.OriginalProgram.SetKrlSynchronizationSourceChecksum(
                        managedProgram.KrlSourceFile != null
                            ? $"Forced{DateTime.Now.Ticks}"
                            : null);
                    managedProgram.OriginalProgram.SetKrlSynchronizationDatChecksum(
                        managedProgram.KrlDatFile != null
                            ? $"Forced{DateTime.Now.Ticks}"
                            : null);
                }

                // Any resolution other than UseKrl is treated as keeping the program side.
                managedProgram.OriginalProgram.SetKrlSynchronizationState(
                    conflictResolution == ConflictResolution.UseKrl
                        ? SynchronizationState.KrlIsNewer
                        : SynchronizationState.ProgramIsNewer);
            }
        }

        /// <inheritdoc />
        void IProgramActionHandler.SynchronizationStateChanged(
            ManagedProgram managedProgram,
            SynchronizationState oldState)
        {
            // Only forwards the notification as an event; no state is changed here.
            this.ProgramSynchronizationStateChanged?.Invoke(
                this,
                new ManagedProgramSynchronizationStateChangedEventArgs(managedProgram, oldState));
        }

        /// <summary>
        /// Adds a managed directory for a KRL directory created elsewhere. If the path is already
        /// in the tree, for example because CreateManagedDirectoryAndKrlDirectory added it, nothing
        /// happens. The parent is looked up by path and must already be in the tree.
        /// </summary>
        void IProgramActionHandler.KrlDirectoryCreated(IKrlDirectory directory)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                var managedDirectory = (ManagedDirectory) root.GetDirectory(directory.FullPath);
                if (managedDirectory != null)
                {
                    return;
                }

                var parent = (ManagedDirectory) root.GetDirectory(directory.Parent.FullPath);
                managedDirectory = new ManagedDirectory(this, parent, directory);
                parent.DirectoriesDictionary.Add(managedDirectory.Name, managedDirectory);
                DirectoryAdded?.Invoke(this, new ManagedDirectoryEventArgs(managedDirectory));
                SetModified();
            }
        }

        /// <summary>
        /// Removes the managed directory of a KRL directory deleted elsewhere. The directory leaves
        /// its parent's dictionary and is flagged deleted; its programs and subdirectories are not
        /// visited one by one.
        /// </summary>
        void IProgramActionHandler.KrlDirectoryDeleted(IKrlDirectory directory)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                var managedDirectory = (ManagedDirectory) root.GetDirectory(directory.FullPath);
                if (managedDirectory == null)
                {
                    return;
                }

                managedDirectory.Parent.DirectoriesDictionary.Remove(managedDirectory.Name);
                managedDirectory.SetDeletedFlag();
                DirectoryDeleted?.Invoke(this, new ManagedDirectoryEventArgs(managedDirectory));
                SetModified();
            }
        }

        /// <summary>
        /// Handles a KRL file that was moved or renamed. The file can join a program that already
        /// exists at the target path, split off from a program that had both files, or carry a
        /// single-file program along with it.
        /// </summary>
        void IProgramActionHandler.KrlFileMoved(IKrlFile file, string oldPath)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                // Both lookups use paths. oldProgram is used without a null check. newProgram is
                // non-null when a program already owns the target path, for example the other half
                // of a source and dat pair.
                var oldProgram = (ManagedProgram) root.GetProgram(oldPath);
                var newProgram = (ManagedProgram) root.GetProgram(file.FullPath);
                var isDatFile = file.Name.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase);
                // Case 1, a program already exists at the target: moving a .dat file drops the old
                // program and lets the target re-read its files, while any other file hands the
                // old executor program over to the target.
                if (newProgram != null)
                {
                    if (isDatFile)
                    {
                        MoveDatPartToExistingProgram(oldProgram, newProgram);
                    }
                    else
                    {
                        MoveSourcePartToExistingProgram(oldProgram, newProgram);
                    }
                }
                else
                {
                    var directory = (ManagedDirectory) root.GetDirectory(file.Parent.FullPath);
                    // Case 2, the old program had both files: only the moved half leaves, into a
                    // new program, and the old program keeps the other half. Case 3, the old
                    // program had a single file: the whole program is renamed and re-parented.
                    if (oldProgram.KrlDatFile != null && oldProgram.KrlSourceFile != null)
                    {
                        if (isDatFile)
                        {
                            MoveDatPartOfAKrlFileToNewProgram(oldProgram, file, directory);
                        }
                        else
                        {
                            MoveSourcePartOfAKrlFileToNewProgram(oldProgram, file, directory);
                        }
                    }
                    else
                    {
                        MoveSingleKrlFileToNewProgram(oldProgram, file, directory);
                    }
                }

                SetModified();
            }
        }

        void IProgramActionHandler.KrlFileChanged(IKrlFile file)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                // The program is looked up by the file's full path and dereferenced without a null
                // check. UpdateFromKrl then rebuilds it from its files.
                var managedProgram = (ManagedProgram) root.GetProgram(file.FullPath);
                managedProgram.UpdateFromKrl();
                ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        void IProgramActionHandler.KrlFileDeleted(IKrlFile file)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                // The whole program leaves the tree and the executor even if its other KRL file
                // still exists on disk; that file is not deleted here.
                var managedProgram = (ManagedProgram) Root.GetProgram(file.FullPath);
                if (managedProgram == null)
                {
                    return;
                }

                // ManagedProgram is no longer the owner of the VC program, so delete the VC program
                managedProgram.SetDeletedFlag();
                // The flag is set and the active program switched before the executor deletion, so
                // the executor does not keep the deleted program as its active one.
                ChangeActiveProgramBeforeItIsDeleted(managedProgram);

                if (managedProgram.OriginalProgram.IsSystem == true)
                {
                    // Cannot delete System Program, they are "magic": VC forces creation of these always in the executor's Programs collection
                    // Hacking a bit so there is no need to keep a list of synchronized programs in the executor as long as there is no
                    // synchronized state restored from a previous start with this now removed program...
                    managedProgram.OriginalProgram.Name = string.Empty;
                    managedProgram.OriginalProgram.SetKrlSynchronizationState(SynchronizationState.ProgramIsNewer);
                }
                else
                {
                    Executor.DeleteProgram(managedProgram.OriginalProgram);
                }

                managedProgram.Parent.ProgramsDictionary.Remove(managedProgram.Name);

                ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        /// <summary>
        /// A new KRL file either completes an existing program, such as the second file of a pair,
        /// or gets a new executor program created for it.
        /// </summary>
        void IProgramActionHandler.KrlFileCreated(IKrlFile file)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            using (updatingContext.Update())
            {
                var managedProgram = (ManagedProgram) root.GetProgram(file.FullPath);
                if (managedProgram != null)
                {
                    // The SHA-1 of the file that just appeared is stored as the default checksum
                    // for its kind, dat or source.
                    managedProgram.UpdateFromKrl();
                    if (file.Name.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
                    {
                        managedProgram.OriginalProgram.SetKrlDefaultDatChecksum(file.GetSha1());
                    }
                    else
                    {
                        managedProgram.OriginalProgram.SetKrlDefaultSourceChecksum(file.GetSha1());
                    }

                    ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                    return;
                }

                var name = Path.GetFileNameWithoutExtension(file.Name);
                // A program created from a file starts as KrlIsNewer with manual synchronization
                // required, so its content comes from the file in a later synchronization rather
                // than here.
                var program = Executor.CreateProgram(name);
                program.MainRoutine.Name = name;
                // Only a program named exactly Global_Points, compared case-sensitively, is made
                // public.
                program.IsPublic = program.Name == "Global_Points";
                program.SetKrlDirectory(file.Parent.FullPath);
                program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
                program.SetKrlManualSynchronizationRequired(true);
                program.SetKrlDefaultFile(this.addingDefaultFiles);
                // A .sub file marks a submit. Below, a .dat file stores its SHA-1 as the default
                // dat checksum, and any other file stores it as the default source checksum.
                if (file.Name != null && file.Name.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase))
                {
                    program.SetIsKrlSubmit(true);
                }

                if (file.Name != null && file.Name.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
                {
                    program.SetKrlDefaultDatChecksum(file.GetSha1());
                }
                else
                {
                    program.SetKrlDefaultSourceChecksum(file.GetSha1());
                }

                // The parent directory is looked up by path and is not created here.
                var directory = (ManagedDirectory) root.GetDirectory(file.Parent.FullPath);
                managedProgram = new ManagedProgram(this, directory, program);

                directory.ProgramsDictionary.Add(managedProgram.Name, managedProgram);
                ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        /// <summary>
        /// Changes to volatile programs are ignored, as are all changes during simulation
        /// initialization or reset. Otherwise the managed program must exist, or GetManagedProgram
        /// throws KeyNotFoundException, and it is refreshed from the executor program.
        /// </summary>
        void IProgramActionHandler.ProgramChanged(IProgram program)
        {
            if (updatingContext.IsUpdating || program.IsVolatileProgram())
            {
                return;
            }

            if (simulationControl.IsInitializingSimulation || simulationControl.IsResettingSimulation)
            {
                return;
            }

            using (updatingContext.Update())
            {
                var managedProgram = GetManagedProgram(program, true);
                managedProgram.UpdateFromProgram();
                ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        /// <summary>
        /// A renamed executor program has its managed program moved, within the same directory, to
        /// the new name. A non-volatile program with no managed entry is handled as newly created,
        /// and a program renamed to a volatile name as deleted. This handler opens no update scope
        /// of its own.
        /// </summary>
        void IProgramActionHandler.ProgramNameChanged(IProgram program)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            // The managed program is found by reference, not by name, because program.Name already
            // holds the new name.
            var managedProgram = (ManagedProgram) Root.GetAllPrograms().FirstOrDefault(p => p.OriginalProgram == program);
            if (program.IsVolatileProgram())
            {
                // Should not happen. But for the sake of completeness, handle the case that a program is renamed into a volatile name
                if (managedProgram != null)
                {
                    ((IProgramActionHandler) this).ProgramDeleted(program);
                }
            }
            else
            {
                if (managedProgram != null)
                {
                    managedProgram.Move(managedProgram.Parent.FullPath + "\\" + program.Name);
                }
                else
                {
                    // SubmitInterpreter creates programs with temporary names (Submit_111111111111) and then renames them,
                    // so there is no program created event raised
                    ((IProgramActionHandler) this).ProgramCreated(program);
                }
            }
        }

        /// <summary>
        /// Adds a managed program for a program created in the executor. Its KRL directory is
        /// created in the tree if missing, default KRL files are written for it, and ProgramCreated
        /// is raised.
        /// </summary>
        void IProgramActionHandler.ProgramCreated(IProgram program)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            // The directory is resolved before the update scope opens.
            var directory = (ManagedDirectory)root.CreateDirectory(program.GetKrlDirectory());
            using (updatingContext.Update())
            {
                // SubmitInterpreter creates programs with no krl files, and then sets the krl file directory.
                CreateDefaultKrlFilesForNewProgram(program);

                var managedProgram = new ManagedProgram(this, directory, program);

                directory.ProgramsDictionary.Add(managedProgram.Name, managedProgram);
                ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        /// <summary>
        /// A program deleted in the executor takes its KRL files with it. The files are deleted
        /// before the managed entry is removed and flagged.
        /// </summary>
        void IProgramActionHandler.ProgramDeleted(IProgram program)
        {
            if (updatingContext.IsUpdating)
            {
                return;
            }

            // Passing false means an unknown program is not an error; see the comment below.
            var managedProgram = GetManagedProgram(program, false);
            if (managedProgram == null)
            {
                // Programs that have temporary names (SubmitInterpreter creates programs with name Submit_111111111111 and then renames them)
                // are not in the managed programs
                return;
            }

            using (updatingContext.Update())
            {
                managedProgram.KrlSourceFile?.Delete();
                managedProgram.KrlDatFile?.Delete();
                managedProgram.Parent.ProgramsDictionary.Remove(managedProgram.Name);
                managedProgram.SetDeletedFlag();
                ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        /// <summary>
        /// Mirrors Executor.ActiveProgram into the tree; the new active program must be managed, or
        /// KeyNotFoundException is thrown. The old program is deactivated before the new one is
        /// activated, so a program that stays active ends with IsActive true. Selection flags are
        /// recomputed afterwards.
        /// </summary>
        void IProgramActionHandler.ActiveProgramChanged()
        {
            var oldActiveProgram = this.activeProgram;

            this.activeProgram = this.Executor.ActiveProgram != null
                ? this.GetManagedProgram(this.Executor.ActiveProgram, true)
                : null;

            oldActiveProgram?.SetIsActive(false);
            this.activeProgram?.SetIsActive(true);

            ActiveProgramChanged?.Invoke(this, new ActiveManagedProgramChangedEventArgs(this.ActiveProgram));
            UpdateSelectedPrograms();
        }

        /// <summary>
        /// Order matters. executor and transformer are required (ArgumentNullException).
        /// InitialSynchronize must finish before the tree is built, because tree building looks up
        /// the module path of every KRL file. Default files are copied only after programWatcher
        /// exists.
        /// </summary>
        public ProgramManager(
            TelveVo.Create3D.IApplication application,
            IProgramManagerProvider owner,
            Execution.IKrlRobotExecutor executor,
            ITransformer transformer,
            IDefaultProgramProvider defaultProgramProvider,
            IKrlFileSystem fileSystem,
            IKrlModelManager krlModelManager,
            ISimulationControl simulationControl)
        {
            this.application = application;
            this.ApplicationPrograms = owner;
            this.KrlExecutor = executor ?? throw new ArgumentNullException(nameof(executor));
            this.defaultProgramProvider = defaultProgramProvider;
            this.simulationControl = simulationControl;
            SimulationConfiguration = KrlExecutor.Configuration;
            Transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
            KrlFileSystem = fileSystem;
            KrlModelManager = krlModelManager;

            this.krlModelManagerSourceWatcher = new KrlModelManagerSourceWatcher(this);

            // The default controller files are built only on first use, either by system program
            // synchronization or when default files are required. They are disposed at the end
            // only if they were built.
            var defaultSystemFiles = new Lazy<IKrlFileSystem>(GetDefaultSystemFiles);
            // Keyed case-insensitively by module path, so two non-volatile programs whose paths
            // differ only in case make ToDictionary throw. CreateNotExistingProgramsFromKrlFiles
            // adds to this dictionary later.
            var programsByModulePath = executor.OriginalExecutor.Programs
                .Where(p => !p.IsVolatileProgram())
                .ToDictionary(
                    p => p.GetKrlModulePath(),
                    p => p,
                    StringComparer.InvariantCultureIgnoreCase);
            InitialSynchronize(programsByModulePath, defaultSystemFiles);
            this.root = InitializeRootFromKrlFileSystem(programsByModulePath);

            // One-shot subscription: OnLayoutLoaded removes itself when it runs.
            this.application.LayoutLoaded += OnLayoutLoaded;
            this.updatingContext = new ProgramManagerUpdatingContext();
            this.programWatcher = new ProgramWatcher(this, this.Executor, this.KrlFileSystem);

            SimulationConfiguration.PropertyChanged += OnSimulationConfigurationPropertyChanged;

            // Runs only for an executor with no programs, or a single one named Main, and only
            // when a component exists. The default files are then copied and the listed system
            // files excluded from controller sync.
            if (AreDefaultFilesRequired())
            {
                AddDefaultKrlFiles(defaultSystemFiles.Value);
                ExcludeSystemFilesFromControllerSync();
            }

            // Runs after the tree exists, because it looks up a program by name and maps the
            // executor's active program to a managed one.
            this.SetInitialActiveProgram();

            if (defaultSystemFiles.IsValueCreated)
            {
                defaultSystemFiles.Value.Dispose();
            }
        }

        /// <inheritdoc />
        public IProgramManagerProvider ApplicationPrograms { get; }

        /// <summary>
        /// Gets a managed directory that represents the "KRC:" of the according robot.
        /// </summary>
        public IManagedDirectory Root => root;

        /// <summary>
        /// Gets the simulation executor.
        /// </summary>
        public Execution.IKrlRobotExecutor KrlExecutor { get; }

        /// <summary>
        /// Gets the simulation executor.
        /// </summary>
        public TelveVo.Create3D.IRobotExecutor Executor => KrlExecutor?.OriginalExecutor;

        /// <summary>
        /// Gets the component for the executor.
        /// </summary>
        public ISimComponent Component => Executor.Node?.Component;

        public IKrlFileSystem KrlFileSystem { get; }

        /// <inheritdoc />
        public IKrlModelManager KrlModelManager { get; }

        /// <summary>
        /// Gets the active program of the simulation executor.
        /// <code>null</code> if there is no active program.
        /// </summary>
        public IManagedProgram ActiveProgram => this.activeProgram;

        /// <inheritdoc />
        public ISimulationConfiguration SimulationConfiguration { get; }

        /// <inheritdoc />
        public bool IsSynchronizing { get; private set; }

        /// <inheritdoc />
        public bool IsReadOnly => false;

        /// <inheritdoc />
        public bool IsReady => true;

        public event EventHandler Disposed;

        public event EventHandler Deleted;

        /// <inheritdoc />
        public event EventHandler<ManagedProgramEventArgs> ProgramCreated;

        /// <inheritdoc />
        public event EventHandler<ManagedProgramEventArgs> ProgramDeleted;

        /// <inheritdoc />
        public event EventHandler<ManagedProgramMovedEventArgs> ProgramMoved;

        /// <inheritdoc />
        public event EventHandler<ManagedProgramEventArgs> ProgramChanged;

        /// <inheritdoc />
        public event EventHandler<ManagedDirectoryEventArgs> DirectoryAdded;

        /// <inheritdoc />
        public event EventHandler<ManagedDirectoryEventArgs> DirectoryDeleted;

        /// <inheritdoc />
        public event EventHandler<ActiveManagedProgramChangedEventArgs> ActiveProgramChanged;

        /// <inheritdoc />
        public event EventHandler<ManagedProgramSynchronizationStateChangedEventArgs> ProgramSynchronizationStateChanged;

        /// <inheritdoc />
        public event EventHandler IsReadyChanged;

        /// <inheritdoc />
        public IKrlModel GetKrlModel()
        {
            // Blocks the calling thread until GetModelAsync completes. GetAwaiter().GetResult()
            // rethrows a failure as the original exception rather than an AggregateException.
            return KrlModelManager.GetModelAsync(KrlFileSystem).GetAwaiter().GetResult();
        }

        /// <inheritdoc />
        public ILazyLoadingModel GetLazyKrlModel()
        {
            // Returns the lazily loading model from the same manager and file system without
            // waiting.
            return KrlModelManager.GetModel(KrlFileSystem);
        }

        /// <inheritdoc />
        public void SynchronizeToKrl(bool throwException)
        {
            try
            {
                // Only programs whose executor side is newer (ProgramIsNewer) are pushed to KRL.
                Synchronize(
                    this.Root.GetAllPrograms()
                        .OfType<ManagedProgram>()
                        .Where(p => p.SynchronizationState == SynchronizationState.ProgramIsNewer));
            }
            catch (Exception e)
            {
                // With throwException false, every exception is logged as a warning and swallowed.
                if (throwException)
                {
                    throw;
                }

                // Catch all errors so that even an application wide exception handler won't effect the simulation to stop
                // and to show a message to the user. 
                Logger.Warn("Unhandled synchronize error.", e);
            }
        }

        /// <inheritdoc />
        public void SynchronizeToPrograms(bool throwException)
        {
            try
            {
                // KRL changes are pulled only for KrlIsNewer programs that
                // HasBeenSynchronizedBefore reports as synchronized at least once.
                var managedPrograms = this.Root.GetAllPrograms().OfType<ManagedProgram>()
                    .Where(
                        p => p.SynchronizationState == SynchronizationState.KrlIsNewer &&
                             p.OriginalProgram.HasBeenSynchronizedBefore());
                Synchronize(managedPrograms);
            }
            catch (Exception e)
            {
                if (throwException)
                {
                    throw;
                }

                // Catch all errors so that even an application wide exception handler won't effect the simulation to stop
                // and to show a message to the user. 
                Logger.Warn("Unhandled synchronize error.", e);
            }
        }

        /// <inheritdoc />
        public void Synchronize(bool throwException)
        {
            try
            {
                // Because && binds tighter than ||, this selects programs that are KrlIsNewer and
                // were synchronized before, or that are ProgramIsNewer. That is the union of the
                // two filters above; Conflict and InSync programs are left out.
                var managedPrograms = this.Root.GetAllPrograms().OfType<ManagedProgram>()
                    .Where(
                        p =>
                            p.SynchronizationState == SynchronizationState.KrlIsNewer &&
                            p.OriginalProgram.HasBeenSynchronizedBefore() ||
                            p.SynchronizationState == SynchronizationState.ProgramIsNewer);
                Synchronize(managedPrograms);
            }
            catch (Exception e)
            {
                if (throwException)
                {
                    throw;
                }

                // Catch all errors so that even an application wide exception handler won't effect the simulation to stop
                // and to show a message to the user. 
                Logger.Warn("Unhandled synchronize error.", e);
            }
        }

        /// <inheritdoc />
        public void ResetSystemPrograms()
        {
            // Deletes every default program together with its files, executor program and tree
            // entry. It then copies fresh default files and reapplies the controller sync
            // exclusions. ToList takes a snapshot because each Delete changes the tree.
            foreach (var systemProgram in this.GetAllPrograms().Where(p => p.IsDefaultProgram).ToList())
            {
                systemProgram.Delete();
            }

            // The in-memory copy is disposed right after it has been copied into the real file
            // system.
            using (var defaultFiles = GetDefaultSystemFiles())
            {
                this.AddDefaultKrlFiles(defaultFiles);
            }

            this.ExcludeSystemFilesFromControllerSync();
        }

        /// <summary>
        /// Gets the root directory of the Krl file system.
        /// The controller specific root folder is not part of the root directory.
        /// This represents the inner directory structure of the KRC: folder.
        /// </summary>
        public IKrlDirectory KrlRoot => KrlFileSystem.Root;

        public ITransformer Transformer { get; }

        /// <inheritdoc />
        public bool IsUpdating => updatingContext.IsUpdating;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Splits on both / and \ and drops empty segments, so from the root "KRC:\R1\" and
        /// "/KRC/R1" both give [R1]. Without isRootSearch, a leading KRC segment stays a directory
        /// name.
        /// </summary>
        private static void SplitDirectory(string path, bool isRootSearch, out IList<string> directoryParts)
        {
            var splitted = path.Trim().Split('/', '\\').Where(p => p.Length > 0).ToArray();
            if (isRootSearch && splitted.Length > 0)
            {
                if (splitted[0].Equals("KRC:", StringComparison.InvariantCultureIgnoreCase) ||
                    "KRC".Equals(splitted[0], StringComparison.InvariantCultureIgnoreCase))
                {
                    directoryParts = splitted.Skip(1).ToList();
                    return;
                }
            }

            directoryParts = splitted.ToList();
        }

        /// <summary>
        /// Like SplitDirectory, but the last segment becomes the program name with its extension
        /// removed. Examples: from the root, "KRC:\R1\Foo.src" gives [R1] and Foo; below a
        /// subdirectory, "Sub/Foo.dat" gives [Sub] and Foo; an empty or separator-only path gives
        /// no parts and an empty name.
        /// </summary>
        private static void SplitProgramPath(
            string path,
            bool isRootSearch,
            out IList<string> directoryParts,
            out string programName)
        {
            var splitted = path.Trim().Split('/', '\\').Where(p => p.Length > 0).ToArray();
            if (splitted.Length == 0)
            {
                directoryParts = new List<string>(0);
                programName = string.Empty;
                return;
            }

            if (isRootSearch && splitted.Length > 0)
            {
                if (splitted[0].Equals("KRC:", StringComparison.InvariantCultureIgnoreCase) ||
                    "KRC".Equals(splitted[0], StringComparison.InvariantCultureIgnoreCase))
                {
                    // Take drops the file segment first, then Skip drops the KRC prefix.
                    directoryParts = splitted.Take(splitted.Length - 1).Skip(1).ToList();
                }
                else
                {
                    directoryParts = splitted.Take(splitted.Length - 1).ToList();
                }
            }
            else
            {
                directoryParts = splitted.Take(splitted.Length - 1).ToList();
            }

            programName = Path.GetFileNameWithoutExtension(splitted[splitted.Length - 1]);
        }

        /// <summary>
        /// Walks directoryParts down from parent and returns null at the first name that is
        /// missing. With no parts it returns parent itself.
        /// </summary>
        private static ManagedDirectory GetManagedDirectory(
            ManagedDirectory parent,
            IEnumerable<string> directoryParts)
        {
            var managedDirectory = parent;
            foreach (var dirName in directoryParts)
            {
                if (managedDirectory.DirectoriesDictionary.TryGetValue(dirName, out var child))
                {
                    managedDirectory = child;
                }
                else
                {
                    return null;
                }
            }

            return managedDirectory;
        }

        /// <summary>
        /// Chooses the active program at construction: the program named by ProgramModuleName if
        /// the tree has it, otherwise GetDefaultActiveProgram. The mapping below passes false, so
        /// an active program with no managed entry leaves activeProgram null instead of throwing.
        /// </summary>
        private void SetInitialActiveProgram()
        {
            var newProgram = this.GetProgram(this.SimulationConfiguration.ProgramModuleName);
            if (newProgram != null)
            {
                // Set the active program, when the program could be found. The robot has already selected the
                // correct program because it was constructed with a program module name. This call only
                // has effect when the correct program was guessed.
                if (this.Executor.ActiveProgram != newProgram.OriginalProgram)
                {
                    this.Executor.ActiveProgram = newProgram.OriginalProgram;
                }
            }
            else
            {
                // The robot has guessed a program, if no program module name was given. We should do the same here.
                this.Executor.ActiveProgram = this.GetDefaultActiveProgram();
            }

            // Simply using @this.Executor.ActiveProgram to set the IsActive property of the ManagedProgram
            // is not sufficient, because this works only if this.ActiveProgram is not null. But the robot sets
            // an active program only if an OnInit() executes. The OnInit() executes depending on the simulation
            // state and the controller settings. This means that the correct way to determine the ManagedProgram
            // to select is to use the ActiveProgram property.
            this.activeProgram = this.Executor.ActiveProgram != null
                ? this.GetManagedProgram(this.Executor.ActiveProgram, false)
                : null;

            this.activeProgram?.SetIsActive(true);

            // Also set the selection flag of managed programs
            UpdateSelectedPrograms();
        }

        /// <summary>
        /// The watchers are released before the configuration handler is removed, and the
        /// configuration is disposed if it implements IDisposable. Disposed is raised after that.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                this.programWatcher.Dispose();
                this.krlModelManagerSourceWatcher.Dispose();
                this.SimulationConfiguration.PropertyChanged -= OnSimulationConfigurationPropertyChanged;

                (this.SimulationConfiguration as IDisposable)?.Dispose();
            }

            this.Disposed?.Invoke(this, EventArgs.Empty);
            this.disposed = true;
        }

        /// <summary>
        /// Existing normal programs are reconciled with their files first, then system programs
        /// with the default controller files. Only then are programs created for KRL files that
        /// still have none, so programsByModulePath is complete before
        /// InitializeRootFromKrlFileSystem reads it.
        /// </summary>
        private void InitialSynchronize(
            IDictionary<string, IProgram> programsByModulePath,
            Lazy<IKrlFileSystem> defaultSystemFiles)
        {
            CreateOrSynchronizeNormalKrlFilesFromProgram();
            CreateOrSynchronizeSystemKrlFilesFromProgram(defaultSystemFiles);
            CreateNotExistingProgramsFromKrlFiles(programsByModulePath);
        }

        /// <summary>
        /// For each non-volatile default-file program, looks up its files in the real KRL file
        /// system and in the default controller files. This builds the lazy defaults whenever such
        /// a program exists.
        /// </summary>
        private void CreateOrSynchronizeSystemKrlFilesFromProgram(Lazy<IKrlFileSystem> defaultSystemFiles)
        {
            var systemPrograms = Executor.Programs.Where(p => !p.IsVolatileProgram() && p.IsKrlDefaultFile()).ToList();
            foreach (var program in systemPrograms)
            {
                program.GetKrlFiles(
                    KrlFileSystem, out var existingSrcFile, out var existingDatFile);

                program.GetKrlFiles(
                    defaultSystemFiles.Value, out var systemSrcFile, out var systemDatFile);

                CreateOrSynchronizeSystemKrlFilesFromProgram(
                    program, existingSrcFile, existingDatFile, systemSrcFile, systemDatFile);
            }
        }

        private void CreateOrSynchronizeSystemKrlFilesFromProgram(
            IProgram program,
            IKrlFile existingSrcFile,
            IKrlFile existingDatFile,
            IKrlFile systemSrcFile,
            IKrlFile systemDatFile)
        {
            // Neither file exists on disk. If the defaults have no template either, the program is
            // deleted from its executor. Otherwise the templates are copied back, creating
            // directories and overwriting, and the program is marked KrlIsNewer, needing manual
            // synchronization, and a default file. If at least one file exists, it is compared by
            // checksum like a normal program.
            if (existingSrcFile == null && existingDatFile == null)
            {
                if (systemSrcFile == null && systemDatFile == null)
                {
                    program.Executor.DeleteProgram(program);
                    return;
                }

                // We don't have any of the klr files of this program anymore.
                // Copy them from the actual system program.
                if (systemSrcFile != null)
                {
                    systemSrcFile.CopyTo(KrlFileSystem.Root.CreateDirectory(systemSrcFile.Parent.FullPath), true);
                }

                if (systemDatFile != null)
                {
                    systemDatFile.CopyTo(KrlFileSystem.Root.CreateDirectory(systemDatFile.Parent.FullPath), true);
                }

                program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
                program.SetKrlManualSynchronizationRequired(true);
                program.SetKrlDefaultFile(true);
                return;
            }

            this.SynchronizeProgram(program, existingSrcFile, existingDatFile);
        }

        /// <summary>
        /// A normal program with at least one of its KRL files on disk is compared by checksum. A
        /// program with no file gets default files written; CreateDefaultKrlFilesForNewProgram sets
        /// its state, and manual synchronization is then not required.
        /// </summary>
        private void CreateOrSynchronizeNormalKrlFilesFromProgram()
        {
            var normalPrograms = Executor.Programs
                .Where(p =>
                    !p.IsVolatileProgram() &&
                    !p.IsKrlDefaultFile());
            foreach (var program in normalPrograms)
            {
                if (program.GetKrlFilePaths().Any(p => KrlFileSystem.Root.FileExists(p)))
                {
                    program.GetKrlFiles(KrlFileSystem, out var file, out var datFile);
                    this.SynchronizeProgram(program, file, datFile);
                }
                else
                {
                    CreateDefaultKrlFilesForNewProgram(program);
                    program.SetKrlManualSynchronizationRequired(false);
                }
            }
        }

        /// <summary>
        /// A missing file counts as an empty checksum. Any difference from the checksum stored at
        /// the last synchronization gives KrlIsNewer, otherwise InSync. Example: an unchanged
        /// source SHA-1 with an edited dat file gives KrlIsNewer, which is then adjusted by the
        /// stored state.
        /// </summary>
        private void SynchronizeProgram(IProgram program, IKrlFile sourcFile, IKrlFile datFile)
        {
            var srcCheckSum = sourcFile?.GetSha1() ?? string.Empty;
            var datCheckSum = datFile?.GetSha1() ?? string.Empty;
            var synchronizationState = srcCheckSum != program.GetKrlSynchronizationSourceChecksum()
                                       || datCheckSum != program.GetKrlSynchronizationDatChecksum()
                ? SynchronizationState.KrlIsNewer
                : SynchronizationState.InSync;
            synchronizationState = this.AdjustSynchronizationStateBasedOnCurrentState(program, synchronizationState);
            program.SetKrlSynchronizationState(synchronizationState);
            program.SetKrlManualSynchronizationRequired(false);
        }

        /// <summary>
        /// Combines the file comparison with the stored state. Stored Conflict stays Conflict.
        /// Stored ProgramIsNewer stays ProgramIsNewer when the files are unchanged, and becomes
        /// Conflict when they changed, except in the case below. Every other pair returns the
        /// computed state; for example, stored InSync with changed files gives KrlIsNewer.
        /// </summary>
        private SynchronizationState AdjustSynchronizationStateBasedOnCurrentState(
            IProgram program,
            SynchronizationState synchronizationState)
        {
            var currentSyncState = program.GetKrlSynchronizationState();
            if (currentSyncState == SynchronizationState.ProgramIsNewer
                && synchronizationState == SynchronizationState.KrlIsNewer)
            {
                // This special condition can only occur with programs that were removed on krl level before the transformation with UX Application: In this case redefault adds
                // ProgramIsNewer - but the files got removed as default, so no file modifications recognized and no program modifications recognized
                // With normal programs and the transition this will never happen.
                if (program.GetKrlSynchronizationSourceChecksum() == string.Empty &&
                    program.GetKrlSynchronizationDatChecksum() == string.Empty &&
                    !program.HasKrlSynchronizationStateProperty())
                {
                    return SynchronizationState.KrlIsNewer;
                }

                return SynchronizationState.Conflict;
            }

            if (currentSyncState == SynchronizationState.ProgramIsNewer &&
                synchronizationState == SynchronizationState.InSync)
            {
                return SynchronizationState.ProgramIsNewer;
            }

            if (currentSyncState == SynchronizationState.Conflict)
            {
                return SynchronizationState.Conflict;
            }
            
            return synchronizationState;
        }

        /// <summary>
        /// Creates an executor program for each valid KRL file whose module path has no program
        /// yet, turning .sub files into submits. Each new program starts KrlIsNewer with manual
        /// synchronization required. It is added under its own module path, so a later file with
        /// that path, such as the second file of a pair, is skipped.
        /// </summary>
        private void CreateNotExistingProgramsFromKrlFiles(IDictionary<string, IProgram> programsByModulePath)
        {
            // Also create programs for $machine.dat, $robcor.dat or $config.dat if not already created
            // $machine and $robcor will not synchronized to controller later on, see SynchronizeCurrentController
            // $config.dat is not synchronized in any way so it must be imported in the programs section
            foreach (var file in KrlFileSystem.Root.GetAllFiles())
            {
                if (file.HasValidKrlExtension() && !programsByModulePath.ContainsKey(file.GetModulePath()))
                {
                    var name = Path.GetFileNameWithoutExtension(file.Name);
                    var program = Executor.CreateProgram(name);
                    program.MainRoutine.Name = name;
                    program.SetKrlDirectory(file.Parent.FullPath);
                    program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
                    program.SetKrlManualSynchronizationRequired(true);
                    program.SetIsKrlSubmit(
                        file.Name != null && file.Name.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase));
                    programsByModulePath.Add(program.GetKrlModulePath(), program);
                }
            }
        }

        /// <summary>
        /// Builds the managed tree depth-first, starting from KrlRoot.
        /// </summary>
        private ManagedDirectory InitializeRootFromKrlFileSystem(IDictionary<string, IProgram> programsByModulePath)
        {
            var root = new ManagedDirectory(this);
            InitializeDirectoryFromKrlDirectory(root, KrlRoot, programsByModulePath);
            return root;
        }

        private void InitializeDirectoryFromKrlDirectory(
            ManagedDirectory directory,
            IKrlDirectory krlDirectory,
            IDictionary<string, IProgram> programsByModulePath)
        {
            // Subdirectories are added and recursed into before this directory's files are
            // handled.
            foreach (var childDirectory in krlDirectory.Directories)
            {
                var childManagedDirectory = new ManagedDirectory(
                    this,
                    directory,
                    childDirectory);

                directory.DirectoriesDictionary.Add(childManagedDirectory.Name, childManagedDirectory);
                InitializeDirectoryFromKrlDirectory(childManagedDirectory, childDirectory, programsByModulePath);
            }

            // A program with both a source and a dat file is met twice in one directory; the set
            // gives it only one managed entry. The indexer below has no fallback, so every valid
            // KRL file's module path must already be in the dictionary.
            var processedPrograms = new HashSet<IProgram>();
            foreach (var krlFile in krlDirectory.Files)
            {
                if (krlFile.HasValidKrlExtension())
                {
                    var program = programsByModulePath[krlFile.GetModulePath()];
                    if (!processedPrograms.Contains(program))
                    {
                        processedPrograms.Add(program);
                        var managedProgram = new ManagedProgram(this, directory, program);
                        directory.ProgramsDictionary.Add(managedProgram.Name, managedProgram);
                    }
                }
            }
        }

        /// <summary>
        /// Examples: no programs with a component gives true; one program named Main, compared
        /// case-sensitively, gives true; one named main, or two programs, gives false; without a
        /// component the result is false.
        /// </summary>
        private bool AreDefaultFilesRequired()
        {
            var programsCount = Executor.Programs.Count();
            if (programsCount > 1)
            {
                return false;
            }

            if (programsCount == 1)
            {
                var program = Executor.Programs.First();
                if (!"Main".Equals(program.Name))
                {
                    return false;
                }
            }

            if (Component == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The flag is reset in finally, so a failing copy does not leave later files marked as
        /// default. Nothing is copied when there is no component.
        /// </summary>
        private void AddDefaultKrlFiles(IKrlFileSystem defaultSystemFiles)
        {
            try
            {
                addingDefaultFiles = true;
                if (Component != null)
                {
                    defaultSystemFiles.CopyTo(KrlFileSystem);
                }
            }
            finally
            {
                addingDefaultFiles = false;
            }
        }

        /// <summary>
        /// Builds an in-memory file system holding the provider's controller files for this
        /// component, laid out under the real root's path. Callers dispose it.
        /// </summary>
        private IKrlFileSystem GetDefaultSystemFiles()
        {
            var defaultSystemFiles = new MemoryKrlFileSystem();
            defaultProgramProvider
                .GetControllerFiles(this.Component, KrlFileSystem.Root.FullPath)
                .CopyTo(defaultSystemFiles.Root);

            return defaultSystemFiles;
        }

        private void ExcludeSystemFilesFromControllerSync()
        {
            foreach (var systemFile in ProgramsToIgnoreOnControllerSync)
            {
                var program = this.Root.GetProgram(systemFile);
                if (program == null)
                {
                    continue;
                }

                program.OriginalProgram.SetIsIgnoredOnControllerSync(true);
            }
        }

        /// <summary>
        /// Any configuration property change recomputes every selection flag, since
        /// ProgramModuleName and StartSubmits both feed UpdateSelectedPrograms.
        /// </summary>
        private void OnSimulationConfigurationPropertyChanged(object sender, EventArgs e)
        {
            UpdateSelectedPrograms();
        }

        /// <summary>
        /// Runs once, because the handler unsubscribes first. Under an update scope it calls
        /// LoadingCompleted on every load statement of the chosen programs. By operator precedence
        /// the filter takes valid InSync programs and all ProgramIsNewer programs. Any exception is
        /// logged and ends the loop.
        /// </summary>
        private void OnLayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            application.LayoutLoaded -= OnLayoutLoaded;
            using (this.updatingContext.Update())
            {
                try
                {
                    foreach (var program in this.GetAllPrograms()
                        .Where(
                            p => p.OriginalProgram.IsValid &&
                                 p.SynchronizationState == SynchronizationState.InSync ||
                                 p.SynchronizationState == SynchronizationState.ProgramIsNewer))
                    {
                        foreach (var loadStatement in program.OriginalProgram.GetAllStatements().OfType<ILanviTixLoadStatement>())
                        {
                            loadStatement.LoadingCompleted();
                        }
                    }
                }
                catch (Exception e1)
                {
                    Logger.Error("Error upgrading statements.", e1);
                }
            }
        }

        /// <summary>
        /// The moved source file takes the existing executor program with it: the program is
        /// renamed after the file, pointed at the new directory and wrapped in a new managed
        /// program at the destination. The old managed program gets a new executor program under
        /// its old name and directory, and rebuilds from its remaining dat file through
        /// UpdateFromKrl.
        /// </summary>
        private void MoveSourcePartOfAKrlFileToNewProgram(
            ManagedProgram oldProgram,
            IKrlFile movedFile,
            ManagedDirectory destinationParent)
        {
            var program = oldProgram.OriginalProgram;
            program.Name = Path.GetFileNameWithoutExtension(movedFile.Name);
            program.MainRoutine.Name = program.Name;
            program.SetKrlDirectory(movedFile.Parent.FullPath);
            program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
            program.SetKrlManualSynchronizationRequired(true);

            var newManagedProgram = new ManagedProgram(this, destinationParent, program);
            destinationParent.ProgramsDictionary.Add(newManagedProgram.Name, newManagedProgram);
            
            var newProgram = Executor.CreateProgram(oldProgram.Name);
            newProgram.MainRoutine.Name = oldProgram.Name;
            newProgram.SetKrlDirectory(oldProgram.Parent.FullPath);
            newProgram.SetIsKrlSubmit(false);
            newProgram.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
            newProgram.SetKrlManualSynchronizationRequired(true);

            oldProgram.UpdateOriginalProgram(newProgram);
            oldProgram.UpdateFromKrl();
            ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(oldProgram));
            ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(newManagedProgram));

            SetModified();
        }

        /// <summary>
        /// The moved dat file joins a program that already exists. The old program's executor
        /// program and tree entry are dropped, and the destination re-reads its files.
        /// </summary>
        private void MoveDatPartToExistingProgram(ManagedProgram oldProgram, ManagedProgram destinationProgram)
        {
            this.Executor.DeleteProgram(oldProgram.OriginalProgram);
            oldProgram.Parent.ProgramsDictionary.Remove(oldProgram.Name);
            oldProgram.SetDeletedFlag();
            ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(oldProgram));

            destinationProgram.UpdateFromKrl();
            ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(destinationProgram));
            SetModified();
        }

        /// <summary>
        /// The moved dat file gets a new executor program named after it in the destination
        /// directory. The old program keeps its executor program and re-reads its remaining source
        /// file.
        /// </summary>
        private void MoveDatPartOfAKrlFileToNewProgram(
            ManagedProgram oldProgram,
            IKrlFile movedFile,
            ManagedDirectory destinationParent)
        {
            var newProgram = Executor.CreateProgram(Path.GetFileNameWithoutExtension(movedFile.Name));
            newProgram.MainRoutine.Name = newProgram.Name;
            newProgram.SetKrlDirectory(destinationParent.FullPath);
            newProgram.SetIsKrlSubmit(false);
            newProgram.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
            newProgram.SetKrlManualSynchronizationRequired(true);

            var newManagedProgram = new ManagedProgram(this, destinationParent, newProgram);
            destinationParent.ProgramsDictionary.Add(newManagedProgram.Name, newManagedProgram);

            oldProgram.UpdateFromKrl();
            ProgramChanged?.Invoke( this, new ManagedProgramEventArgs(oldProgram));
            ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(newManagedProgram));

            SetModified();
        }

        /// <summary>
        /// The moved source file joins an existing program. The destination adopts the old executor
        /// program and re-reads from KRL; only then is its previous executor program deleted and
        /// the old entry removed, so the destination keeps an executor program throughout.
        /// </summary>
        private void MoveSourcePartToExistingProgram(ManagedProgram oldProgram, ManagedProgram destinationProgram)
        {
            var replacedProgram = destinationProgram.OriginalProgram;
            destinationProgram.UpdateOriginalProgram(oldProgram.OriginalProgram);
            destinationProgram.UpdateFromKrl();
            ProgramChanged?.Invoke( this, new ManagedProgramEventArgs(destinationProgram));
            this.Executor.DeleteProgram(replacedProgram);
            oldProgram.Parent.ProgramsDictionary.Remove(oldProgram.Name);
            oldProgram.SetDeletedFlag();
            ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(oldProgram));
            SetModified();
        }

        /// <summary>
        /// A single-file program is renamed in place: the same executor program and managed program
        /// follow the file. The old paths are captured first because renaming changes FullPath. The
        /// file itself is not moved here, since it has already moved; the private MoveProgram does
        /// move files.
        /// </summary>
        private void MoveSingleKrlFileToNewProgram(
            ManagedProgram oldProgram,
            IKrlFile movedFile,
            ManagedDirectory destinationParent)
        {
            var oldFullPath = oldProgram.FullPath;
            var oldSrcPath = oldProgram.KrlSourceFile?.FullPath;
            var oldSrcDevPath = oldProgram.KrlSourceFile?.GetModelManagerPath();
            var oldDatPath = oldProgram.KrlDatFile?.FullPath;
            var oldDatDevPath = oldProgram.KrlDatFile?.GetModelManagerPath();

            oldProgram.OriginalProgram.Name = Path.GetFileNameWithoutExtension(movedFile.Name);
            oldProgram.OriginalProgram.MainRoutine.Name = oldProgram.OriginalProgram.Name;
            oldProgram.OriginalProgram.SetKrlDirectory(movedFile.Parent.FullPath);

            oldProgram.Parent.ProgramsDictionary.Remove(oldProgram.Name);
            oldProgram.UpdateNameAndParent(destinationParent, oldProgram.OriginalProgram.Name);
            destinationParent.ProgramsDictionary.Add(oldProgram.Name, oldProgram);

            ProgramMoved?.Invoke(
                this,
                new ManagedProgramMovedEventArgs(
                    oldProgram,
                    oldFullPath,
                    oldSrcPath,
                    oldSrcDevPath,
                    oldDatPath,
                    oldDatDevPath));
            SetModified();
        }

        /// <summary>
        /// Walks directoryParts from parent, creating each missing directory on disk and in the
        /// tree and raising DirectoryAdded for it. The update scope stops KrlDirectoryCreated from
        /// adding the same directory again. Example: with the root as parent and parts [R1, New],
        /// where R1 exists, only New is created.
        /// </summary>
        private ManagedDirectory CreateManagedDirectoryAndKrlDirectory(
            ManagedDirectory parent,
            IEnumerable<string> directoryParts)
        {
            using (updatingContext.Update())
            {
                var managedDirectory = parent;
                foreach (var dirName in directoryParts)
                {
                    if (managedDirectory.DirectoriesDictionary.TryGetValue(dirName, out var child))
                    {
                        managedDirectory = child;
                    }
                    else
                    {
                        var newChild = new ManagedDirectory(
                            this,
                            managedDirectory,
                            managedDirectory.KrlDirectory.CreateDirectory(dirName));

                        managedDirectory.DirectoriesDictionary.Add(newChild.Name, newChild);
                        DirectoryAdded?.Invoke(this, new ManagedDirectoryEventArgs(newChild));
                        managedDirectory = newChild;
                        SetModified();
                    }
                }

                return managedDirectory;
            }
        }

        /// <summary>
        /// Creates the executor program, its files and the managed entry inside one update scope,
        /// so KrlFileCreated and ProgramCreated ignore the notifications this causes.
        /// </summary>
        private ManagedProgram CreateProgram(
            ManagedDirectory parent,
            string name,
            bool isSubmit,
            string sourceContent,
            string datContent)
        {
            using (updatingContext.Update())
            {
                var program = Executor.CreateProgram(name);
                program.MainRoutine.Name = name;
                program.SetKrlDirectory(parent.FullPath);
                program.SetIsKrlSubmit(isSubmit);
                // Given content takes precedence over defaults. The program then starts KrlIsNewer
                // with manual synchronization required, and only the non-empty parts are written,
                // so a call with dat content only leaves no source file.
                if (!string.IsNullOrEmpty(sourceContent) || !string.IsNullOrEmpty(datContent))
                {
                    program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
                    program.SetKrlManualSynchronizationRequired(true);
                    if (!string.IsNullOrEmpty(sourceContent))
                    {
                        KrlRoot.CreateFile(program.GetKrlSourceFilePath()).SetKrl(sourceContent);
                    }

                    if (!string.IsNullOrEmpty(datContent))
                    {
                        KrlRoot.CreateFile(program.GetKrlDatFilePath()).SetKrl(datContent);
                    }
                }
                else
                {
                    CreateDefaultKrlFilesForNewProgram(program);
                }

                var managedProgram = new ManagedProgram(this, parent, program);
                parent.ProgramsDictionary.Add(managedProgram.Name, managedProgram);
                ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();

                return managedProgram;
            }
        }

        /// <summary>
        /// Order: the flag is set, the active program switched, the executor program deleted, both
        /// files deleted, the tree entry removed and the event raised. The update scope stops
        /// KrlFileDeleted and ProgramDeleted from handling the same deletion.
        /// </summary>
        private void DeleteProgram(ManagedProgram managedProgram)
        {
            using (updatingContext.Update())
            {
                managedProgram.SetDeletedFlag();
                ChangeActiveProgramBeforeItIsDeleted(managedProgram);
                Executor.DeleteProgram(managedProgram.OriginalProgram);
                managedProgram.KrlSourceFile?.Delete();
                managedProgram.KrlDatFile?.Delete();
                managedProgram.Parent.ProgramsDictionary.Remove(managedProgram.Name);
                ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(managedProgram));
                SetModified();
            }
        }

        private void ChangeActiveProgramBeforeItIsDeleted(ManagedProgram deleteCandidate)
        {
            // 1. should programm be deleted?
            if (Executor.ActiveProgram != deleteCandidate.OriginalProgram)
            {
                return;
            }

            // 2. if it is selected set null
            // This will automatically select a default program.
            Executor.ActiveProgram = null;
        }

        /// <summary>
        /// Fallback order: the executor's first non-volatile system program; then the first
        /// non-volatile, non-default managed program that is not excluded; then any non-volatile
        /// managed program that is not excluded; last, the first system program even if volatile.
        /// Returns null when none exists.
        /// </summary>
        private IProgram GetDefaultActiveProgram(params IProgram[] excludes)
        {
            IProgram NormalPrograms()
            {
                return Root.GetAllPrograms()
                    .Where(p => !p.IsDefaultProgram && !excludes.Contains(p.OriginalProgram))
                    .Select(p => p.OriginalProgram).FirstOrDefault(p => !p.IsVolatileProgram());
            }

            // Get the first system program that is no volatile program
            var defaultProgram = this.Executor.Programs.FirstOrDefault(f =>
                f.IsSystem == true && !f.IsVolatileProgram());

            if (defaultProgram != null)
            {
                return defaultProgram;
            }

            // Get the first not system program
            defaultProgram = NormalPrograms();
            if (defaultProgram != null)
            {
                return defaultProgram;
            }

            // Get the first not excluded program that is no volatile program
            defaultProgram = Root.GetAllPrograms().Where(p => !excludes.Contains(p.OriginalProgram) && !p.OriginalProgram.IsVolatileProgram()).Select(p => p.OriginalProgram).FirstOrDefault();
            if (defaultProgram != null)
            {
                return defaultProgram;
            }

            // Get the first system program...
            return this.Executor.Programs.FirstOrDefault(f => f.IsSystem == true);
        }

        /// <summary>
        /// Deletes the KRL directory and removes the managed entry. The interface DeleteDirectory
        /// empties the directory before calling this.
        /// </summary>
        private void DeleteDirectory(ManagedDirectory managedDirectory)
        {
            using (updatingContext.Update())
            {
                managedDirectory.KrlDirectory.Delete();
                managedDirectory.Parent.DirectoriesDictionary.Remove(managedDirectory.Name);
                managedDirectory.SetDeletedFlag();
                DirectoryDeleted?.Invoke(this, new ManagedDirectoryEventArgs(managedDirectory));
                SetModified();
            }
        }

        /// <summary>
        /// Renames or re-parents a program together with its files. The selection flag and old
        /// paths are captured before the name changes. The new name and directory are set first, so
        /// GetKrlDatFilePath and GetKrlSourceFilePath return the destination paths the files move
        /// to. A selected non-submit program is re-selected by writing its new name to
        /// ProgramModuleName; for submits that setting is not touched.
        /// </summary>
        private void MoveProgram(ManagedProgram programToMove, ManagedDirectory newDir, string programName)
        {
            using (updatingContext.Update())
            {
                var isSelected = programToMove.IsSelected;
                var oldFullPath = programToMove.FullPath;
                var oldSrcPath = programToMove.KrlSourceFile?.FullPath;
                var oldSrcDevPath = programToMove.KrlSourceFile?.GetModelManagerPath();
                var oldDatPath = programToMove.KrlDatFile?.FullPath;
                var oldDatDevPath = programToMove.KrlDatFile?.GetModelManagerPath();

                programToMove.OriginalProgram.Name = programName;
                programToMove.OriginalProgram.MainRoutine.Name = programName;
                programToMove.OriginalProgram.SetKrlDirectory(newDir.FullPath);
                programToMove.KrlDatFile?.Move(programToMove.OriginalProgram.GetKrlDatFilePath());
                programToMove.KrlSourceFile?.Move(programToMove.OriginalProgram.GetKrlSourceFilePath());
                programToMove.Parent.ProgramsDictionary.Remove(programToMove.Name);
                programToMove.UpdateNameAndParent(newDir, programName);
                newDir.ProgramsDictionary.Add(programToMove.Name, programToMove);

                ProgramMoved?.Invoke(
                    this, 
                    new ManagedProgramMovedEventArgs(
                        programToMove, 
                        oldFullPath, 
                        oldSrcPath, 
                        oldSrcDevPath, 
                        oldDatPath, 
                        oldDatDevPath));

                if (isSelected && programToMove.ProgramType != ProgramType.Submit)
                {
                    this.SimulationConfiguration.ProgramModuleName = programToMove.Name;
                    programToMove.SetIsSelected(true);
                }

                SetModified();
            }
        }

        /// <summary>
        /// Searches all managed programs linearly, comparing by reference. With throwException
        /// false, a missing program returns null.
        /// </summary>
        private ManagedProgram GetManagedProgram(IProgram program, bool throwException)
        {
            var managedProgram = (ManagedProgram) Root.GetAllPrograms().FirstOrDefault(p => p.OriginalProgram == program);
            if (managedProgram != null)
            {
                return managedProgram;
            }

            if (throwException)
            {
                throw new KeyNotFoundException($"No managed program found for program {program}.");
            }

            return null;
        }

        /// <summary>
        /// Submits get a source file only; other programs get both a source and a dat file.
        /// </summary>
        private void CreateDefaultKrlFilesForNewProgram(IProgram program)
        {
            if (program.IsKrlSubmit())
            {
                CreateDefaultKrlFilesForSubmit(program);
            }
            else
            {
                CreateDefaultKrlFilesForProgram(program);
            }
        }

        /// <summary>
        /// The provider receives the upper-cased program name, and the files are written at the
        /// program's KRL paths. A program that already has content becomes ProgramIsNewer, making
        /// its content the side to keep; an empty program becomes KrlIsNewer and takes the default
        /// file content.
        /// </summary>
        private void CreateDefaultKrlFilesForProgram(IProgram program)
        {
            defaultProgramProvider.GetDefaultProgram(
                this.Component,
                program.Name.ToUpperInvariant(),
                out var sourceCode,
                out var datCode);
            KrlRoot.CreateFile(program.GetKrlSourceFilePath()).SetKrl(sourceCode);
            KrlRoot.CreateFile(program.GetKrlDatFilePath()).SetKrl(datCode);
            if (!ProgramExtensions.IsEmptyProgram(program))
            {
                program.SetKrlSynchronizationState(SynchronizationState.ProgramIsNewer);
            }
            else
            {
                program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
            }
        }

        private void CreateDefaultKrlFilesForSubmit(IProgram program)
        {
            defaultProgramProvider.GetDefaultSubmit(
                this.Component,
                program.Name.ToUpperInvariant(),
                out var sourceCode);
            KrlRoot.CreateFile(program.GetKrlSourceFilePath()).SetKrl(sourceCode);
            if (!program.IsEmptyProgram())
            {
                program.SetKrlSynchronizationState(SynchronizationState.ProgramIsNewer);
            }
            else
            {
                program.SetKrlSynchronizationState(SynchronizationState.KrlIsNewer);
            }
        }

        /// <summary>
        /// Submits are selected when their name is among the start submits, other programs when
        /// their name equals ProgramModuleName, both compared case-insensitively. All other
        /// programs are deselected.
        /// </summary>
        private void UpdateSelectedPrograms()
        {
            var startSubmitNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var name in this.SimulationConfiguration.StartSubmits
                .Select(s => s.SubmitModuleName))
            {
                if (!startSubmitNames.Contains(name))
                {
                    startSubmitNames.Add(name);
                }
            }

            foreach (ManagedProgram program in this.Root.GetAllPrograms())
            {
                if (program.ProgramType == ProgramType.Submit)
                {
                    program.SetIsSelected(startSubmitNames.Contains(program.Name));
                }
                else
                {
                    program.SetIsSelected(program.Name.Equals(
                        this.SimulationConfiguration.ProgramModuleName,
                        StringComparison.InvariantCultureIgnoreCase));
                }
            }
        }

        /// <summary>
        /// Skipped while the layout is being saved, so changes made during a save do not mark the
        /// layout modified again.
        /// </summary>
        private void SetModified()
        {
            if (!this.updatingContext.IsSavingLayout)
            {
                this.application.SetLayoutModified();
            }
        }
    }
}
