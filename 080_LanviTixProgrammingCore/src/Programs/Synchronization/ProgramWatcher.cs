/*
 * Turns change events from two sources into calls on an IProgramActionHandler: program, routine,
 * statement and position events from an ExecutorProgramsObserver built over the given executor,
 * and directory and file events from the KRL file system. The constructor subscribes every handler
 * at once, so the action handler can be called as soon as construction finishes, and Dispose
 * removes the same subscriptions and disposes the observer. Most program-side events collapse into
 * ProgramChanged on the owning program. File events are filtered to valid KRL extensions, except
 * moves and directory events.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Programs.Observer;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    internal class ProgramWatcher : IDisposable
    {
        /// <summary>
        /// Names of program properties whose changes never reach the handler; matched
        /// case-insensitively through the comparer passed in the constructor.
        /// </summary>
        private readonly HashSet<string> ignoreProperties;
        private readonly IProgramActionHandler actionHandler;
        private readonly ExecutorProgramsObserver programsObserver;
        private readonly IKrlFileSystem krlFileSystem;

        private bool disposed;

        /// <summary>
        /// The observer is created here and owned by this instance, while the file system is only
        /// borrowed, so only the observer is disposed later.
        /// </summary>
        public ProgramWatcher(IProgramActionHandler actionHandler, IRobotExecutor executor, IKrlFileSystem krlFileSystem)
        {
            this.actionHandler = actionHandler ?? throw new ArgumentNullException(nameof(actionHandler));
            this.krlFileSystem = krlFileSystem ?? throw new ArgumentNullException(nameof(krlFileSystem));

            this.ignoreProperties = new HashSet<string> (new[] { "IsIgnoredOnControllerSync" },
                StringComparer.InvariantCultureIgnoreCase);

            programsObserver = new ExecutorProgramsObserver(executor);
            programsObserver.ProgramPropertyChanged += OnProgramPropertyChanged;
            programsObserver.ActiveProgramChanged += OnActiveProgramChanged;
            programsObserver.ProgramAdded += OnProgramAdded;
            programsObserver.ProgramRemoving += OnProgramRemoving;
            programsObserver.StatementMoved += OnStatementMoved;
            programsObserver.StatementAdded += OnStatementAdded;
            programsObserver.StatementRemoving += OnStatementRemoving;
            programsObserver.StatementPropertyChanged += OnStatementPropertyChanged;
            programsObserver.StatementScopePropertyChanged += OnStatementScopePropertyChanged;
            programsObserver.RoutineRemoving += OnRoutineRemoving;
            programsObserver.RoutineAdded += OnRoutineAdded;
            programsObserver.PositionChanged += OnPositionChanged;

            krlFileSystem.DirectoryDeleted += OnKrlDirectoryDeleted;
            krlFileSystem.DirectoryCreated += OnKrlDirectoryCreated;
            krlFileSystem.FileChanged += OnKrlFileChanged;
            krlFileSystem.FileCreated += OnKrlFileCreated;
            krlFileSystem.FileDeleted += OnKrlFileDeleted;
            krlFileSystem.FileMoved += OnKrlFileMoved;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes exactly the subscriptions made in the constructor; a second call does nothing
        /// because the disposed flag skips the block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                programsObserver.ProgramPropertyChanged -= OnProgramPropertyChanged;
                programsObserver.ActiveProgramChanged -= OnActiveProgramChanged;
                programsObserver.ProgramAdded -= OnProgramAdded;
                programsObserver.ProgramRemoving -= OnProgramRemoving;
                programsObserver.StatementMoved -= OnStatementMoved;
                programsObserver.StatementAdded -= OnStatementAdded;
                programsObserver.StatementRemoving -= OnStatementRemoving;
                programsObserver.StatementPropertyChanged -= OnStatementPropertyChanged;
                programsObserver.StatementScopePropertyChanged -= OnStatementScopePropertyChanged;
                programsObserver.RoutineRemoving -= OnRoutineRemoving;
                programsObserver.RoutineAdded -= OnRoutineAdded;
                programsObserver.PositionChanged -= OnPositionChanged;
                programsObserver.Dispose();

                krlFileSystem.DirectoryDeleted -= OnKrlDirectoryDeleted;
                krlFileSystem.DirectoryCreated -= OnKrlDirectoryCreated;
                krlFileSystem.FileChanged -= OnKrlFileChanged;
                krlFileSystem.FileCreated -= OnKrlFileCreated;
                krlFileSystem.FileDeleted -= OnKrlFileDeleted;
                krlFileSystem.FileMoved -= OnKrlFileMoved;
            }

            disposed = true;
        }

        private void OnProgramPropertyChanged(object sender, ProgramPropertyChangedEventArgs e)
        {
            // Checked first, so an ignored property is dropped even if it would otherwise count as
            // a rename.
            if (ignoreProperties.Contains(e.Property.Name))
            {
                return;
            }

            // Unlike the ignore set, this name test is an ordinal, case-sensitive comparison;
            // returning after ProgramNameChanged keeps ProgramChanged from also firing for the
            // same edit.
            if (e.ChangeType == PropertyChangeType.ValueChanged &&
                nameof(INamed.Name).Equals(e.Property.Name))
            {
                // Only the change of the name should force a rename of the program.
                actionHandler.ProgramNameChanged(e.Program);
                return;
            }

            actionHandler.ProgramChanged(e.Program);
        }

        private void OnProgramAdded(object sender, ProgramAddedEventArgs e)
        {
            // Ignore copied/imported programs
            if (e.Program.IsVolatileProgram())
            {
                return;
            }

            // The main routine takes the program's name before the handler sees the new program,
            // so both names match when it is created.
            e.Program.MainRoutine.Name = e.Program.Name;
            actionHandler.ProgramCreated(e.Program);
        }

        private void OnProgramRemoving(object sender, ProgramRemovingEventArgs e)
        {
            actionHandler.ProgramDeleted(e.Program);
        }

        private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
        {
            // Adding or removing a routine counts as a change of its owning program.
            actionHandler.ProgramChanged(e.Routine.Program);
        }

        private void OnRoutineRemoving(object sender, RoutineRemovingEventArgs e)
        {
            actionHandler.ProgramChanged(e.Routine.Program);
        }

        private void OnStatementScopePropertyChanged(object sender, StatementScopePropertyChangedEventArgs e)
        {
            // A null result means the scope could not be traced to a program, and nothing is
            // reported.
            IProgram program = GetProgramFromStatementScope(e.StatementScope);
            if (program != null)
            {
                actionHandler.ProgramChanged(program);
            }
        }

        private IProgram GetProgramFromStatementScope(IStatementScope statementScope)
        {
            try
            {
                // A routine leads straight to its program; any other scope is treated as a
                // statement and reaches the program through its routine.
                if (statementScope is IRoutine routine)
                {
                    return routine.Program;
                }

                return ((IStatement)statementScope).Routine.Program;
            }
            catch (ArgumentException)
            {
                // Return null, if statementScope has no parent
                return null;
            }
        }

        private void OnStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
        {
            // Every statement event reports only the owning program, so the handler never learns
            // which statement changed.
            actionHandler.ProgramChanged(e.Statement.Routine.Program);
        }

        private void OnStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            actionHandler.ProgramChanged(e.Statement.Routine.Program);
        }

        private void OnStatementAdded(object sender, StatementAddedEventArgs e)
        {
            actionHandler.ProgramChanged(e.Statement.Routine.Program);
        }

        private void OnStatementMoved(object sender, StatementMovedEventArgs e)
        {
            actionHandler.ProgramChanged(e.Statement.Routine.Program);
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            // World-transformation changes, invalidations and frames that belong to no program are
            // not reported.
            if (e.ChangeType == PositionChangeType.TransformationInWorldChanged ||
                e.ChangeType == PositionChangeType.Invalidated ||
                e.PositionFrame.Program == null)
            {
                return;
            }

            actionHandler.ProgramChanged(e.PositionFrame.Program);
        }

        private void OnActiveProgramChanged(object sender, EventArgs e)
        {
            actionHandler.ActiveProgramChanged();
        }

        private void OnKrlDirectoryCreated(object sender, KrlDirectoryEventArgs e)
        {
            actionHandler.KrlDirectoryCreated(e.Directory);
        }

        private void OnKrlDirectoryDeleted(object sender, KrlDirectoryEventArgs e)
        {
            actionHandler.KrlDirectoryDeleted(e.Directory);
        }

        private void OnKrlFileMoved(object sender, KrlFileMovedEventArgs e)
        {
            // Forwarded without the KRL extension check that creation, change and deletion apply.
            actionHandler.KrlFileMoved(e.File, e.OldPath);
        }

        private void OnKrlFileDeleted(object sender, KrlFileEventArgs e)
        {
            // Files without a valid KRL extension are ignored.
            if (!e.File.HasValidKrlExtension())
            {
                return;
            }

            // Reset synchronization when module is deleted in KRL
            if (e.File.GetModulePartner() != null)
            {
                // A file that still has a module partner is reported as a change, so
                // KrlFileDeleted is reached only for files without a partner.
                actionHandler.KrlFileChanged(e.File);
                return;
            }

            actionHandler.KrlFileDeleted(e.File);
        }

        private void OnKrlFileCreated(object sender, KrlFileEventArgs e)
        {
            if (!e.File.HasValidKrlExtension())
            {
                return;
            }

            actionHandler.KrlFileCreated(e.File);
        }

        private void OnKrlFileChanged(object sender, KrlFileEventArgs e)
        {
            if (!e.File.HasValidKrlExtension())
            {
                return;
            }

            actionHandler.KrlFileChanged(e.File);
        }
    }
}
