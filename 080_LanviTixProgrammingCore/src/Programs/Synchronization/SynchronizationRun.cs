/*
 * Runs one synchronization pass for a set of ManagedPrograms between their program model
 * (StatementTree) and their KRL files, in an order given by a SynchronizationPlan built from
 * program references. Execute flags every planned program as synchronizing. It first pulls only
 * the data section of KRL-newer programs into the model. It then dequeues entries and transforms
 * each one in the direction its SynchronizationState calls for. Writing KRL can report changed dat
 * code for dependent programs; those that really differ are written back and re-queued in the same
 * plan. Transformer sessions are created on first use, shared for the whole run and released by
 * Dispose, and Execute may be called only once per instance.
 */
namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    using LanviTix.ProgrammingCore.Transformation;
    using KrlToModel = LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using Landalia.Logging;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Io;
    using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using TelveVo.Create3D;

    internal class SynchronizationRun : IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SynchronizationRun>();
        private readonly SynchronizationPlan<ManagedProgram> synchronizationPlan;
        private readonly List<ManagedProgram> programsToResetSyncFlag;
        private readonly ITransformer transformer;
        private readonly Action<IManagedProgram> synchronizationCompleted;
        /// <summary>
        /// Created on first use by GetProgramTransformerSession, reused for every program in the
        /// run, and disposed in Dispose.
        /// </summary>
        private IProgramTransformerSession? programTransformerSession;
        private IKrlModuleTransformerSession? krlModuleTransformerSession;
        /// <summary>
        /// Set before any work starts, so even an Execute that threw cannot be retried on the same
        /// instance.
        /// </summary>
        private bool executeCalled;
        private bool disposed;

        private SynchronizationRun(SynchronizationPlan<ManagedProgram> synchronizationPlan, ITransformer transformer, Action<IManagedProgram> synchronizationCompleted)
        {
            this.synchronizationPlan = synchronizationPlan;
            this.transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
            this.synchronizationCompleted = synchronizationCompleted;
            // Holds only the programs whose IsSynchronizing flag this run set itself. It grows
            // past its initial capacity when dependent programs are flagged during the run.
            this.programsToResetSyncFlag = new List<ManagedProgram>(synchronizationPlan.Programs.Count + 2);
            this.executeCalled = false;
        }

        public IReadOnlyCollection<ManagedProgram> Programs => synchronizationPlan.Programs;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public static SynchronizationRun CreateFor(ICollection<ManagedProgram> programs, ITransformer transformer, Action<IManagedProgram> synchronizationCompleted)
        {
            // The plan orders the programs using the references returned by
            // ProgramDependencyResolver.GetReferencedPrograms.
            return new SynchronizationRun(SynchronizationPlan<ManagedProgram>.Create(programs, ProgramDependencyResolver.GetReferencedPrograms, Logger), transformer, synchronizationCompleted);
        }

        public void Execute()
        {
            if (executeCalled)
            {
                throw new InvalidOperationException("Execute already called for this synchronization run.");
            }

            executeCalled = true;

            try
            {
                // Every planned program is flagged before any transformation runs, so all of them
                // are already marked while earlier ones are being processed.
                foreach (var synchronizationProgram in synchronizationPlan.SyncStack)
                {
                    SetIsSynchronizingFlag(synchronizationProgram.Program);
                }

                foreach (var synchronizationProgram in synchronizationPlan.SyncStack.Where(sp => sp.Program.SynchronizationState == SynchronizationState.KrlIsNewer))
                {
                    // KRL-newer programs first get only their 'Data' section synchronized to the program model
                    // to allow synchronizing dependend programs to reference the new data state.
                    SynchronizeToProgram(synchronizationProgram.Program, KrlToModel.TransformMode.DataOnly);
                }

                // CheckDependentChange can add entries to the plan while this loop runs, so the
                // loop continues until those entries are processed too.
                while (synchronizationPlan.HasProgramsToSync())
                {
                    var synchronizationProgram = synchronizationPlan.Dequeue()!;
                    Synchronize(synchronizationProgram);
                }
            }
            finally
            {
                // Runs even when a transformation throws, so the flags set by this run are always
                // cleared.
                ResetIsSynchronizingFlags();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing because disposed is already true. Sessions that were
            // never created stay null and are skipped.
            if (!disposed & disposing)
            {
                programTransformerSession?.Dispose();
                krlModuleTransformerSession?.Dispose();
            }

            disposed = true;
        }

        private void Synchronize(SynchronizationProgram<ManagedProgram> synchronizationProgram)
        {
            switch (synchronizationProgram.Program.SynchronizationState)
            {
                case SynchronizationState.KrlIsNewer:
                    // Entries marked as Planned get a transform that includes dependencies; any
                    // other KrlIsNewer entry gets the plain KRL transform.
                    SynchronizeToProgram(synchronizationProgram.Program, synchronizationProgram.Planned ? KrlToModel.TransformMode.KrlWithDependencies : KrlToModel.TransformMode.Krl);
                    break;
                case SynchronizationState.ProgramIsNewer:
                    SynchronizeToKrl(synchronizationProgram.Program);
                    break;
                case SynchronizationState.Synchronized:
                    // An entry for a program already synchronized earlier in this run has nothing left to do.
                    break;
                default:
                    // Any state other than the three handled above stops the run with an
                    // exception, which propagates out of Execute after its finally block runs.
                    throw new InvalidOperationException($"Unexpected synchronization state {synchronizationProgram.Program.SynchronizationState} of program '{synchronizationProgram.Program.Name}'.");
            }
        }

        private void SynchronizeToProgram(ManagedProgram program, KrlToModel.TransformMode transformMode)
        {
            IKrlModule krlModule = program.GetKrlModule(true);
            // The DataOnly pass sets no checksums, state or date and does not invoke the callback.
            // A program handled here is therefore still awaiting its full transform when it is
            // dequeued later.
            if (transformMode == KrlToModel.TransformMode.DataOnly)
            {
                GetKrlModuleTransformerSession().Transform(krlModule, program, KrlToModel.TransformMode.DataOnly);
            }
            else
            {
                var stopwatch = Stopwatch.StartNew();
                Logger.Debug("Start synchronization of program '{0}' from KRL to StatementTree...", program.Name);

                GetKrlModuleTransformerSession().Transform(krlModule, program, transformMode);

                // The checksums are taken from the files as they are now; a missing file records
                // null.
                program.OriginalProgram.SetKrlSynchronizationSourceChecksum(program.KrlSourceFile?.GetSha1());
                program.OriginalProgram.SetKrlSynchronizationDatChecksum(program.KrlDatFile?.GetSha1());

                program.OriginalProgram.SetKrlSynchronizationState(SynchronizationState.Synchronized);
                program.OriginalProgram.SetKrlSynchronizationDate(DateTime.UtcNow);
                program.OriginalProgram.SetKrlManualSynchronizationRequired(false);

                program.UpdateFromKrl();

                stopwatch.Stop();
                Logger.Debug("Synchronization of program '{0}' from KRL to StatementTreecompleted successfully in {1} ms.",
                    program.Name, stopwatch.Elapsed.TotalMilliseconds.ToString("0"));

                synchronizationCompleted?.Invoke(program);
            }
        }

        private void SynchronizeToKrl(ManagedProgram program)
        {
            var stopwatch = Stopwatch.StartNew();
            Logger.Debug("Start synchronization of program '{0}' from StatementTree to KRL...", program.Name);

            // The session receives every planned program when it is first created, which lets the
            // transformer report changes to the dat code of other programs.
            ProgramDataResult result = GetProgramTransformerSession().TransformToCode(program);
            WriteTransformToCodeResultToProgram(program, result.SourceCode, result.DatCode);

            stopwatch.Stop();
            Logger.Debug("Synchronization of program '{0}' from StatementTree to KRL completed successfully in {1} ms.",
                program.Name, stopwatch.Elapsed.TotalMilliseconds.ToString("0"));
            // The callback fires before dependent changes are handled, so a program it reports may
            // still cause other programs to be re-queued afterwards.
            synchronizationCompleted?.Invoke(program);

            if (result.DependentChanges is null)
            {
                return;
            }

            foreach (var dependentResult in result.DependentChanges)
            {
                Logger.Debug("Synchronize to krl of program '{0}' changed also '{1}'.", program.Name, dependentResult.Program.Name);
                // Each reported program is cast to ManagedProgram; a program of any other type
                // throws InvalidCastException here.
                CheckDependentChange((ManagedProgram)dependentResult.Program, dependentResult.DatCode);
            }
        }

        /// <summary>
        /// Null or empty code means delete the file and clear its checksum. Otherwise the code goes
        /// into the existing file, or into a file newly created at the program's path under the
        /// file-system root. For example, a result with source code but no dat code leaves only a
        /// source file and a null dat checksum.
        /// </summary>
        private void WriteTransformToCodeResultToProgram(ManagedProgram program, string? sourceCode, string? datCode)
        {
            if (string.IsNullOrEmpty(datCode))
            {
                program.KrlDatFile?.Delete();
                program.OriginalProgram.SetKrlSynchronizationDatChecksum(null);
            }
            else
            {
                IKrlFile file = program.KrlDatFile ?? program.Manager.KrlFileSystem.Root.CreateFile(program.OriginalProgram.GetKrlDatFilePath());
                file.SetKrl(datCode!);
                program.OriginalProgram.SetKrlSynchronizationDatChecksum(file.GetSha1());
            }

            if (string.IsNullOrEmpty(sourceCode))
            {
                program.KrlSourceFile?.Delete();
                program.OriginalProgram.SetKrlSynchronizationSourceChecksum(null);
            }
            else
            {
                IKrlFile file = program.KrlSourceFile ?? program.Manager.KrlFileSystem.Root.CreateFile(program.OriginalProgram.GetKrlSourceFilePath());
                file.SetKrl(sourceCode!);
                program.OriginalProgram.SetKrlSynchronizationSourceChecksum(file.GetSha1());
            }

            program.OriginalProgram.SetKrlSynchronizationState(SynchronizationState.Synchronized);
            program.OriginalProgram.SetKrlSynchronizationDate(DateTime.UtcNow);
            program.OriginalProgram.SetKrlManualSynchronizationRequired(false);

            program.UpdateFromKrl();
        }

        private void CheckDependentChange(ManagedProgram program, string datCode)
        {
            string? currentDatCode = program.KrlDatFile?.GetKrl();

            // Null and empty are treated as equal, so a missing dat file and empty new dat code
            // count as no change and nothing is re-queued.
            if ((currentDatCode ?? string.Empty) == (datCode ?? string.Empty))
            {
                Logger.Debug("Dependent change is equal to previous KRL and ignored.");
                return;
            }

            // Unlike WriteTransformToCodeResultToProgram, this writes only the dat file and leaves
            // the stored checksums and state unchanged.
            if (string.IsNullOrEmpty(datCode))
            {
                program.KrlDatFile?.Delete();
            }
            else
            {
                IKrlFile file = program.KrlDatFile ?? program.Manager.KrlFileSystem.Root.CreateFile(program.OriginalProgram.GetKrlDatFilePath());
                file.SetKrl(datCode!);
            }

            Logger.Debug("Dependent change is not equal to previous KRL and added to synchronization stack.");

            SetIsSynchronizingFlag(program);
            program.UpdateFromKrl();
            // Adding the program back into the plan is what lets the dequeue loop in Execute
            // process it again within this run.
            synchronizationPlan.AddDependantChange(program);
        }

        private IProgramTransformerSession GetProgramTransformerSession()
        {
            return programTransformerSession ??= transformer.CreateProgramTransformerSession(Programs);
        }


        private IKrlModuleTransformerSession GetKrlModuleTransformerSession()
        {
            return krlModuleTransformerSession ??= transformer.CreateKrlModuleTransformerSession();
        }

        private void ResetIsSynchronizingFlags()
        {
            foreach (var program in programsToResetSyncFlag)
            {
                program.IsSynchronizing = false;
            }
        }

        private void SetIsSynchronizingFlag(ManagedProgram program)
        {
            // Skipping a program that is already flagged keeps duplicates out of
            // programsToResetSyncFlag. It also means a flag that was set before this run is never
            // cleared by it.
            if (program.IsSynchronizing)
            {
                return;
            }

            program.IsSynchronizing = true;
            programsToResetSyncFlag.Add(program);
        }
    }
}
