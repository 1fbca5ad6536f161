/*
 * Simulates robot motion for a range of program statements, a routine or an explicit set of
 * statements, and returns the interpolation segments that belong to them. The public
 * GetSimulationPositions overloads block on, or forward to, the GetSimulationPositionsTask
 * methods. Those create a fresh RrsInterpolationDataCollection, forward its
 * PositionStatementReached event to this object's subscribers and call SimulatePositionsAsync.
 * That method finds the program that owns the statements, has the injected executor run that
 * program with the collection as run handler, and then trims the collection down to the requested
 * statements. Each call works on its own collection; the executor is the only state shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using Landalia.Logging;
using LanviTix.MadaService;
using LanviTix.MotionSimulation.RrsMotion;
using LanviTix.MotionSimulationInterface;
using LanviTix.MotionSimulationInterface.RrsMotion;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulation
{
    /// <summary>
    ///     Motion simulation for the robot path
    /// </summary>
    [Export(typeof(IMotionSimulation))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MotionSimulation : IMotionSimulation
    {
        /// <summary>
        /// Every simulation path ends in this executor's RunAsync, which simulates the whole
        /// program and feeds the collection as it goes.
        /// </summary>
        private readonly IMotionSimulationExecutor motionSimulationExecutor;

        [ImportingConstructor]
        public MotionSimulation([Import] IMotionSimulationExecutor motionSimulationExecutor)
        {
            this.motionSimulationExecutor = motionSimulationExecutor;
        }

        /// <inheritdoc/>
        // Underlying new task should not be created, as it needs to access the Create3D API (inside the DataCollection Add method)
        // and Create3D API calls are required to get done on the CreateScripting main thread.
        public IRrsInterpolationDataCollection GetSimulationPositions(ICollection<IStatement> statements) 
            => GetSimulationPositionsTask(statements, CancellationToken.None).GetAwaiter().GetResult();

        /// <inheritdoc/>
        public IRrsInterpolationDataCollection GetSimulationPositions(IStatement fromStatement, IStatement toStatement)
            => GetSimulationPositions(fromStatement, toStatement, CancellationToken.None);

        /// <inheritdoc/>
        public IRrsInterpolationDataCollection GetSimulationPositions(IStatement fromStatement, IStatement toStatement, CancellationToken cancellationToken)
            => GetSimulationPositionsTask(fromStatement, toStatement, cancellationToken).GetAwaiter().GetResult();

        /// <inheritdoc/>
        public IRrsInterpolationDataCollection GetSimulationPositions(IRoutine routine) =>
            GetSimulationPositions(routine, CancellationToken.None).GetAwaiter().GetResult();

        /// <inheritdoc/>
        public Task<IRrsInterpolationDataCollection> GetSimulationPositions(IRoutine routine, CancellationToken cancellationToken) =>
            GetSimulationPositionsTask(routine.Statements.FirstOrDefault(), routine.Statements.LastOrDefault(), cancellationToken);

        /// <inheritdoc/>
        public event EventHandler<StatementExecutedEventArgs> PositionStatementReached;

        /// <inheritdoc/>
        public async Task<IRrsInterpolationDataCollection> GetSimulationPositionsTask(IStatement fromStatement, IStatement toStatement, CancellationToken cancellationToken)
        {
            // Each call gets its own collection, so concurrent calls never mix their segments.
            var dataCollection = new RrsInterpolationDataCollection();
            // This subscribes the delegate the event holds at this moment, so subscribers added to
            // this object during the run are not forwarded; with no subscribers nothing is added.
            dataCollection.PositionStatementReached += PositionStatementReached;

            try
            {
                await SimulatePositionsAsync(fromStatement, toStatement, dataCollection, cancellationToken);
                return dataCollection;
            }
            finally
            {
                // Runs in finally, so the collection is detached from the event's current
                // subscribers whether the simulation completed, failed or was cancelled.
                dataCollection.PositionStatementReached -= PositionStatementReached;
            }
        }

        /// <inheritdoc/>
        public async Task<IRrsInterpolationDataCollection> GetSimulationPositionsTask(ICollection<IStatement> statements, CancellationToken cancellationToken)
        {
            // Same pattern as the range overload, but the final trim keeps only the segments of
            // the given statements.
            var dataCollection = new RrsInterpolationDataCollection();
            dataCollection.PositionStatementReached += PositionStatementReached;

            try
            {
                await SimulatePositionsAsync(statements, dataCollection, cancellationToken);
                return dataCollection;
            }
            finally
            {
                dataCollection.PositionStatementReached -= PositionStatementReached;
            }
        }

        /// <inheritdoc/>
        public async Task SimulatePositionsAsync(IStatement fromStatement, IStatement toStatement,
            IRrsInterpolationDataCollection dataCollection, CancellationToken cancellationToken)
        {
            // Nothing we can do...
            if (fromStatement == null && toStatement == null)
            {
                // With both ends null no program can be found, so the collection stays untouched
                // and callers get it back empty, for example for a routine without statements.
                return;
            }

            // The collection doubles as the run handler the executor feeds while simulating, so a
            // collection that does not implement it cannot be filled.
            if(!(dataCollection is IMotionSimulationRunHandler runHandler))
            {
                throw new ArgumentException("The specified data collection is not a motion simulation run handler.", nameof(dataCollection));
            }

            // The program comes from the first end that is non-null and valid, checking the start
            // statement first.
            var program = GetProgram(new[] { fromStatement, toStatement });
            if(program == null)
            {
                throw new ArgumentException("Could not get program from fromStatement.", nameof(fromStatement));
            }

            Logger.Debug($"Start simulate positions for {fromStatement} to {toStatement}.");

            // Run the simulation...
            await motionSimulationExecutor.RunAsync(program, runHandler, cancellationToken).ConfigureAwait(false);

            // The executor simulated the whole program, so the collection now also holds segments
            // for statements outside the requested range.
            Logger.Debug("Simulate positions completed. Prepare data collection.");

            // Cut unnecessary part of the created path
            CutDataCollectionByRange(dataCollection, fromStatement, toStatement);
        }

        /// <inheritdoc/>
        public async Task SimulatePositionsAsync(ICollection<IStatement> statements,
            IRrsInterpolationDataCollection dataCollection, CancellationToken cancellationToken)
        {
            // Null, empty or all-null input returns without touching the collection, like the
            // both-null case of the range overload.
            if(statements == null || !statements.Any() || statements.All(s => s == null))
                return;

            if(!(dataCollection is IMotionSimulationRunHandler runHandler))
            {
                throw  new ArgumentException("The specified data collection is not a motion simulation run handler.", nameof(dataCollection));
            }

            // Only this one program is simulated, even if the statements belong to several
            // programs.
            var program = GetProgram(statements);
            if(program == null)
            {
                throw new ArgumentException("Could not get program from statements.", nameof(statements));
            }

            Logger.Debug($"Start simulate positions for {statements.Count} statement(s).");

            // Run the simulation...
            await motionSimulationExecutor.RunAsync(program, runHandler, cancellationToken).ConfigureAwait(false);

            Logger.Debug("Simulate positions completed. Prepare data collection.");

            // Cut unnecessary part of the created path
            CutDataCollectionByStatements(dataCollection, statements);
        }

        /// <summary>
        /// Skips null or invalid statements and those without a routine or program; it returns null
        /// when none qualifies, and both callers turn that into an ArgumentException.
        /// </summary>
        private static IProgram GetProgram(IEnumerable<IStatement> statements)
        {
            return statements
                .Where(s => s != null && s.IsValid)
                .Select(s => s.Routine?.Program)
                .FirstOrDefault(p => p != null && p.IsValid);
        }

        /// <summary>
        /// Keeps the segments after the segment of firstStatement, up to and including the last
        /// segment of lastStatement; a null statement, or one with no segment, stands for the list
        /// start or end. Example with segments A,B,C,D: first=B and last=C give startIndex 1 and
        /// endIndex 2, so A and B are removed before and D after, leaving C.
        /// </summary>
        private static void CutDataCollectionByRange(IRrsInterpolationDataCollection dataCollection,
            IStatement firstStatement, IStatement lastStatement)
        {
            // With no segments there is nothing to trim.
            if(dataCollection.InterpolationSegments.IsNullOrEmpty())
                return;

            var startSegment = firstStatement == null
                ? dataCollection.InterpolationSegments.FirstOrDefault()
                : dataCollection.InterpolationSegments.Where(segment => segment.Statement == firstStatement).FirstOrDefault();
            int startIndex = dataCollection.InterpolationSegments.IndexOf(startSegment);
            if(startIndex == -1)
                startIndex = 0;

            var endSegment = lastStatement == null
                ? dataCollection.InterpolationSegments.LastOrDefault()
                : dataCollection.InterpolationSegments.Where(segment => segment.Statement == lastStatement).LastOrDefault();
            int endIndex = dataCollection.InterpolationSegments.IndexOf(endSegment);
            if(endIndex == -1)
                endIndex = dataCollection.InterpolationSegments.Count - 1;

            var dataPoints = dataCollection.InterpolationSegments.ToList();
            int count = dataPoints.Count;
            // The start segment goes along with everything before it unless it is also the end
            // segment; with both indexes 1, only A is removed and B stays.
            var pointsBefore = dataPoints.GetRange(0, startIndex == endIndex ? startIndex : startIndex + 1);

            // A single remaining segment is removed unless it belongs to a PTP motion statement
            if(!pointsBefore.Any() && dataPoints.Count == 1 && dataPoints[0].Statement != null)
            {
                // This branch is reached when the only segment is both start and end; removing it
                // leaves the collection empty.
                var lanviTixPositionStatement = dataPoints[0].Statement as ILanviTixPositionStatement;
                if(lanviTixPositionStatement == null || lanviTixPositionStatement.MotionType != MotionStatementType.Ptp)
                {
                    pointsBefore.Add(dataPoints[0]);
                }
            }

            // Nothing follows when the end is the last segment; otherwise everything after
            // endIndex goes, for example endIndex 2 of 4 segments gives GetRange(3, 1).
            var pointsAfter = endIndex == count - 1
                ? new List<IRrsInterpolationSegment>()
                : dataPoints.GetRange(endIndex + 1, count - (endIndex + 1));

            // Removal iterates over the copies in dataPoints, so the live collection is never
            // changed while it is being enumerated.
            pointsBefore.ForEach(segment => dataCollection.InterpolationSegments.Remove(segment));
            pointsAfter.ForEach(segment => dataCollection.InterpolationSegments.Remove(segment));
        }

        private static readonly ILogger Logger = LoggerFactory.GetLogger<MotionSimulation>();

        /// <summary>
        /// Removes every segment whose statement is not in the set, plus the segments of the first
        /// statement, matching the range cut that drops its start segment. Example: statements B,C
        /// with segments A,B,C,D leave only C.
        /// </summary>
        private static void CutDataCollectionByStatements(IRrsInterpolationDataCollection dataCollection, ICollection<IStatement> statements)
        {
            var firstStatement = statements.FirstOrDefault();
            dataCollection.InterpolationSegments.Where(segment => !statements.Contains(segment.Statement) || segment.Statement == firstStatement)
                .ToList()
                .ForEach(segment => dataCollection.InterpolationSegments.Remove(segment));
        }
    }
}
