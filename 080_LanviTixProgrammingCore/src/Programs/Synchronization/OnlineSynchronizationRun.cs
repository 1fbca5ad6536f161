/*
 * Performs one KRL-to-model synchronization of online programs. CreateFor builds a
 * dependency-aware SynchronizationPlan, with ProgramDependencyResolver supplying each program's
 * references. Execute may run once. It flags every program in the plan's SyncStack as
 * synchronizing, then runs a data-only transform for those whose KRL is newer, then dequeues the
 * plan and synchronizes each entry. Only full transforms set a program to Synchronized and invoke
 * the completion callback. Every transform shares one transformer session, created on first use
 * and disposed with the run.
 */
using LanviTix.ProgrammingCore.Programs.Online;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using Landalia.Logging;

using BelneVel.Krl2.Contracts;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    /// <summary>
    /// Provides a single synchronization run of online programs, i.e. call <see cref="Execute"/>
    /// to transform the KRL modules of all programs contained within the given <see cref="SynchronizationPlan{TProgram}"/>
    /// to model statements, and update the synchronization state of each program to
    /// <see cref="SynchronizationState.Synchronized"/>.
    /// </summary>
    internal class OnlineSynchronizationRun : System.IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineSynchronizationRun>();

        private readonly SynchronizationPlan<OnlineProgram> synchronizationPlan;
        /// <summary>
        /// Holds only the programs whose IsSynchronizing flag this run switched on, so the finally
        /// block in Execute resets no one else's flag.
        /// </summary>
        private readonly List<OnlineProgram> programsToResetSyncFlag;
        private readonly ITransformer transformer;
        /// <summary>
        /// May be null. It is invoked only after a full transform, never after a data-only one.
        /// </summary>
        private readonly System.Action<IManagedProgram> synchronizationCompleted;
        /// <summary>
        /// Stays null until the first transform needs it, and is then reused for the rest of the
        /// run.
        /// </summary>
        private IKrlModuleTransformerSession krlModuleTransformerSession;

        private bool executeCalled;

        private bool disposed;

        private OnlineSynchronizationRun(SynchronizationPlan<OnlineProgram> synchronizationPlan, ITransformer transformer, System.Action<IManagedProgram> synchronizationCompleted)
        {
            this.synchronizationPlan = synchronizationPlan;
            this.transformer = transformer ?? throw new System.ArgumentNullException(nameof(transformer));
            this.synchronizationCompleted = synchronizationCompleted;

            this.programsToResetSyncFlag = new List<OnlineProgram>(synchronizationPlan.Programs.Count + 2);

            executeCalled = false;
        }

        public void Dispose()
        {
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Exposes every program in the plan, not only those that will be fully transformed.
        /// </summary>
        public IReadOnlyCollection<IManagedProgram> Programs => synchronizationPlan.Programs;

        /// <summary>
        /// Selects the relevant programs from the still not synchronized programs
        /// and creates the corresponding <see cref="SynchronizationPlan{TProgram}"/>.
        /// </summary>
        public static OnlineSynchronizationRun CreateFor(ICollection<OnlineProgram> programs, ITransformer transformer, System.Action<IManagedProgram> synchronizationCompleted)
        {
            // The resolver method passed here is the plan's dependency lookup, and the logger is
            // handed on to the plan.
            var synchronizationPlan = SynchronizationPlan<OnlineProgram>.Create(programs, ProgramDependencyResolver.GetReferencedPrograms, Logger);

            return new OnlineSynchronizationRun(synchronizationPlan, transformer, synchronizationCompleted);
        }

        /// <summary>
        /// Call this method to transform the above selected KRL programs to model statements.
        /// </summary>
        public void Execute()
        {
            // The flag is set before the try block, so a second call throws even when the first
            // one failed.
            if (executeCalled)
            {
                throw new System.InvalidOperationException("Execute already called for this synchronization run.");
            }
            executeCalled = true;

            try
            {
                // Every program in the stack is flagged before any transform starts.
                foreach (var sp in this.synchronizationPlan.SyncStack)
                {
                    SetIsSynchronizingFlag(sp.Program);
                }

                // The data-only transform leaves the state unchanged. These programs are still
                // KrlIsNewer when the plan dequeues them below.
                foreach (var sp in synchronizationPlan.SyncStack.Where(sp => sp.Program.SynchronizationState == SynchronizationState.KrlIsNewer))
                {
                    SynchronizeToProgram(sp.Program, TransformMode.DataOnly);
                }

                // The plan decides the dequeue order. Each dequeued program must be KrlIsNewer, or
                // Synchronize throws and ends the run.
                while(synchronizationPlan.HasProgramsToSync())
                {
                    var synchronizationProgram = synchronizationPlan.Dequeue();
                    
                    Synchronize(synchronizationProgram);
                }
            }
            finally
            {
                // Runs even when a transform throws, so no program keeps a flag set by this run.
                ResetIsSynchronizingFlags();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // The session is disposed only if a transform created it.
                krlModuleTransformerSession?.Dispose();
            }

            disposed = true;
        }

        private void Synchronize(SynchronizationProgram<OnlineProgram> synchronizationProgram)
        {
            switch (synchronizationProgram.Program.SynchronizationState)
            {
                case SynchronizationState.KrlIsNewer:
                    // Unplanned entries get only a data-only transform, so their state stays
                    // KrlIsNewer and no callback fires for them.
                    SynchronizeToProgram(synchronizationProgram.Program, synchronizationProgram.Planned ? TransformMode.All : TransformMode.DataOnly);
                    break;
                case SynchronizationState.ProgramIsNewer:
                    throw new System.NotSupportedException($"Synchronizing from program to KRL is not supported for online programs.");
                // Reached by Synchronized programs, for example, because a run never
                // re-synchronizes them.
                default:
                    throw new System.InvalidOperationException($"Unexpected synchronization state {synchronizationProgram.Program.SynchronizationState} of program '{synchronizationProgram.Program.Name}'.");
            }
        }

        private void SynchronizeToProgram(OnlineProgram program, TransformMode transformMode)
        {
            var module = program.GetKrlModule(true);

            // DataOnly passes TransformMode.DataOnly to the session, and the state, timing log
            // and callback are skipped.
            if (transformMode == TransformMode.DataOnly)
            {
                GetKrlModuleTransformerSession().Transform(module, program, TransformMode.DataOnly);

                return;
            }

            var sw = Stopwatch.StartNew();

            Logger.Debug("Start synchronization of program '{0}' from KRL to StatementTree...", program.Name);

            GetKrlModuleTransformerSession().Transform(module, program, TransformMode.All);

            // Set only after Transform returns, so a failed transform leaves the program marked
            // KrlIsNewer.
            program.SynchronizationState = SynchronizationState.Synchronized;

            sw.Stop();

            // The elapsed time is rounded to whole milliseconds, so 12.6 ms is logged as "13".
            Logger.Debug("Synchronization of program '{0}' from KRL to StatementTreecompleted successfully in {1} ms.", program.Name, sw.Elapsed.TotalMilliseconds.ToString("0"));

            synchronizationCompleted?.Invoke(program);
        }

        private IKrlModuleTransformerSession GetKrlModuleTransformerSession()
        {
            // The null-coalescing assignment creates the session once, and each later call returns
            // the same instance.
            return krlModuleTransformerSession ?? (krlModuleTransformerSession = transformer.CreateKrlModuleTransformerSession());
        }

        private void ResetIsSynchronizingFlags()
        {
            foreach (var synchronizingProgram in programsToResetSyncFlag)
            {
                synchronizingProgram.IsSynchronizing = false;
            }
        }

        private void SetIsSynchronizingFlag(OnlineProgram program)
        {
            // A flag already set elsewhere is left alone and is not added to the list, so this run
            // will not clear it.
            if (program.IsSynchronizing)
            {
                return;
            }

            program.IsSynchronizing = true;

            this.programsToResetSyncFlag.Add(program);
        }
    }
}
