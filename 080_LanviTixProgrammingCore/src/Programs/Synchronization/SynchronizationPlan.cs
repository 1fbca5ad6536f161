/*
 * Builds an ordered list of programs that need synchronizing and hands them out one at a time.
 * Create drops programs that are already synchronized or currently synchronizing, pulls in every
 * dependency returned by the reference resolver, and orders the set so that dependencies come
 * before the programs that use them, breaking cycles by force. The resulting stack holds only the
 * unsynchronized programs in that order. Callers check HasProgramsToSync, take entries with
 * Dequeue, and may push urgent entries to the front with AddDependantChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;

namespace LanviTix.ProgrammingCore.Programs.Synchronization
{
    internal class SynchronizationPlan<T> 
        where T : IManagedProgram
    {
        /// <summary>
        /// Full ordered list, including synchronized dependencies pulled in only to satisfy the
        /// ordering.
        /// </summary>
        private readonly List<T> programs;
        /// <summary>
        /// Used as a queue from index zero; it holds only the programs that are not yet
        /// synchronized.
        /// </summary>
        private readonly List<SynchronizationProgram<T>> programsToSyncStack;

        private SynchronizationPlan(List<T> programs)
        {
            this.programs = programs;

            programsToSyncStack = new List<SynchronizationProgram<T>>(programs.Count);
            // Entries from the initial plan are marked planned, which tells them apart from those
            // added later by AddDependantChange.
            programsToSyncStack.AddRange(programs.Where(p => p.SynchronizationState != SynchronizationState.Synchronized)
                .Select(p => new SynchronizationProgram<T>(p, planned: true)).ToList());
        }

        public IReadOnlyList<T> Programs => programs;

        public IReadOnlyList<SynchronizationProgram<T>> SyncStack => programsToSyncStack;

        public static SynchronizationPlan<T> Create(ICollection<T> programs, Func<T, ICollection<T>> referenceResolver, ILogger logger)
        {
            // Empty input gives an empty plan without logging or calling the resolver.
            if (programs.Count == 0)
            {
                return new SynchronizationPlan<T>(new List<T>(0));
            }

            logger.Debug(() => LogProgramsToSynchronize(programs));
            Dictionary<string, ProgramWithDependencies> programsToSync = new Dictionary<string, ProgramWithDependencies>();
            
            // A program in Conflict or an unknown state throws and aborts the whole plan, and two
            // inputs with the same FullPath make Dictionary.Add throw.
            foreach (T programToSync in programs)
            {
                if (IsSynchronizationRequired(programToSync, true, logger))
                {
                    programsToSync.Add(programToSync.FullPath, new ProgramWithDependencies(programToSync, referenceResolver(programToSync)));
                }
            }

            // A snapshot is taken because expanding dependencies adds new entries to the
            // dictionary during the loop.
            foreach (ProgramWithDependencies programWithDeps in programsToSync.Values.ToArray())
            {
                AddDependenciesToSyncList(programWithDeps, programsToSync, referenceResolver, logger);
            }

            return new SynchronizationPlan<T>(GetOrderedProgramsToSynchronize(programsToSync, logger));
        }

        public bool HasProgramsToSync()
        {
            return SyncStack.Count > 0;
        }

        public SynchronizationProgram<T> Dequeue()
        {
            // Throws ArgumentOutOfRangeException on an empty stack, so callers check
            // HasProgramsToSync first.
            SynchronizationProgram<T> result = programsToSyncStack[0];
            programsToSyncStack.RemoveAt(0);

            return result;
        }

        public void AddDependantChange(T program)
        {
            // Inserted at the front, so it is dequeued next, ahead of every remaining planned
            // program.
            programsToSyncStack.Insert(0, new SynchronizationProgram<T>(program, planned: false));
        }

        private static void AddDependenciesToSyncList(ProgramWithDependencies program, Dictionary<string, ProgramWithDependencies> programsToSync, Func<T, ICollection<T>> referenceResolver, ILogger logger)
        {
            foreach (T dependingProgram in program.Dependencies)
            {
                // Dependencies are added whatever their state and without
                // IsSynchronizationRequired; the recursion stops at paths already present, which
                // also ends dependency cycles.
                if (!programsToSync.ContainsKey(dependingProgram.FullPath))
                {
                    logger.Debug(" - Add '{0}' to synchronization, because '{1}' has dependencies to this program.", 
                        dependingProgram.Name, program.Program.Name);
                    ProgramWithDependencies dependingProgramWithDeps = new ProgramWithDependencies(dependingProgram, referenceResolver(dependingProgram));

                    programsToSync.Add(dependingProgramWithDeps.FullPath, dependingProgramWithDeps);
                    AddDependenciesToSyncList(dependingProgramWithDeps, programsToSync, referenceResolver, logger);
                }
            }
        }

        private static List<T> GetOrderedProgramsToSynchronize(Dictionary<string, ProgramWithDependencies> programsToSync, ILogger logger)
        {
            var result = new List<T>(programsToSync.Count);
            // Each round appends every remaining program whose dependencies are resolved. Because
            // result grows during the round, a program can unlock another later in the same pass:
            // if A depends on unsynchronized B and A is enumerated first, round one adds only B
            // and round two adds A.
            while (result.Count < programsToSync.Count)
            {
                var plannedInRound = 0;
                foreach (ProgramWithDependencies program in programsToSync.Values.Where(p => !result.Contains(p.Program)))
                {
                    if (AreAllDependenciesResolved(program, result))
                    {
                        result.Add(program.Program);
                        plannedInRound++;
                    }
                }

                if (plannedInRound == 0)
                {
                    logger.Debug("Circular program dependencies detected for synchronization.");
                    // When a round places nothing, the remaining programs form a cycle, and the
                    // last of them is appended so the loop can progress; with A and B depending on
                    // each other, one is forced in and the other follows next round.
                    result.Add(programsToSync.Values.Last(p => !result.Contains(p.Program)).Program);
                }
            }

            return result;
        }

        private static string LogProgramsToSynchronize(ICollection<T> programs)
        {
            if (programs.Count == 1)
            {
                return $"Initialize synchronization of program '{programs.First().Name}'.";
            }

            return $"Initialize synchronization of programs {string.Join(", ", programs.Select(p => $@"'{p.Name}'"))}.";
        }

        private static bool AreAllDependenciesResolved(ProgramWithDependencies program, List<T> planned)
        {
            // A dependency counts as resolved if it is already synchronized or has been placed
            // earlier in the list.
            foreach (T dependency in program.Dependencies)
            {
                // Dependency requires no sync -> synchronized
                if (dependency.SynchronizationState != SynchronizationState.Synchronized && !planned.Contains(dependency))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsSynchronizationRequired(T program, bool log, ILogger logger)
        {
            // A program that is synchronizing right now is skipped before its state is examined.
            if (program.IsSynchronizing)
            {
                if (log)
                {
                    logger.Debug(" - Synchronization of program '{0}' is ignored, because program is currently synchronizing.", program.Name);
                }

                return false;
            }

            switch (program.SynchronizationState)
            {
                case SynchronizationState.Synchronized:
                    if (log)
                    {
                        logger.Debug(" - Synchronization of program '{0}' is ignored, because program is already synchron.", program.Name);
                    }

                    return false;
                case SynchronizationState.KrlIsNewer:
                case SynchronizationState.ProgramIsNewer:
                    return true;
                case SynchronizationState.Conflict:
                    throw new ConflictException($"The statements list and the krl text of the program {program.Name} have changed both. Resolve conflict first.");
                default:
                    throw new InvalidOperationException(
                        $"Unexpected synchronization state {program.SynchronizationState} of program '{program.Name}'.");
            }
        }
        private class ProgramWithDependencies
        {
            public ProgramWithDependencies(T program, ICollection<T> dependencies)
            {
                FullPath = program.FullPath;
                Program = program;
                Dependencies = dependencies;
            }

            public string FullPath { get; }
            public T Program { get; }

            public ICollection<T> Dependencies { get; }
        }
    }
}
