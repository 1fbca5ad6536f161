/*
 * Draws a trajectory preview for a snapper path. When the filtered path positions change, it
 * writes them into a hidden program, extracts trajectories from that program, transforms them to
 * world coordinates and renders them. UpdateVisualization draws the stored PathSegments and sends
 * a reload request into a subject throttled to four seconds. ReloadVisu then builds a SnapperPath
 * from the stored positions, fills the hidden program on the UI dispatcher, runs GetData and
 * deletes the program again. lockObject serializes reloads, and counter makes changes that arrive
 * during a reload trigger another pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.ProgrammingCore.Programs;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class SnapperPipelinePathRcsVizualizer : SnapperPipelinePathVizualizerBase
    {
        /// <summary>
        /// Each OnNext is a reload request; ReloadVisu runs only after four seconds without a new
        /// request.
        /// </summary>
        private readonly Subject<EventArgs> reloadVisuSubject;

        /// <summary>
        /// Held by ReloadVisu for a whole reload; UpdateVisualization only tries it, to detect a
        /// reload in progress.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Remaining reload passes: ReloadVisu sets 1 and decrements once per pass, and
        /// UpdateVisualization raises it to at most 2 when positions arrive mid-reload, forcing one
        /// more pass.
        /// </summary>
        private int counter;

        /// <summary>
        /// Flattened positions of the last seen change, used to skip unchanged updates and as input
        /// for the next reload.
        /// </summary>
        private List<ISnapperPosition> currentRcsPosition = new List<ISnapperPosition>();

        private IProgram hiddenProgram;

        protected IList<IViewPartData> currentPathViewSegments;

        public ITrajectoryBuilder PathBuilder { get; set; } = new RcsTrajectoryBuilder();

        public Color PathColor { get; set; } = StandardColors.Path;

        public IList<ITrajectoryViewPartData> PathSegments { get; private set; } = new List<ITrajectoryViewPartData>();

        public SnapperPipelinePathRcsVizualizer(IList<IProperty> actionProperties,
            IExecutor executor, IPreviewPathCreator previewPathCreator)
        {
            this.ActionProperties = actionProperties ??
                               throw new ArgumentNullException(@"Action properties");
            this.Executor = executor;
            this.PreviewPathCreator = previewPathCreator;
            this.reloadVisuSubject = new Subject<EventArgs>();
            // Throttle emits only the last request after four seconds of quiet, so a burst of
            // edits causes a single reload, which runs on the throttle's scheduler rather than the
            // caller's thread.
            this.ReloadVisuSubjectObservable.Throttle(TimeSpan.FromSeconds(4)).Subscribe(this.ReloadVisu);
        }

        public IList<IProperty> ActionProperties { get; private set; }

        public IExecutor Executor { get; private set; }

        /// <summary>
        /// Reuses the cached program while ValidOrDefault returns it; otherwise takes a hidden
        /// program whose name ends in "RcsVisu", or creates one, and caches the result.
        /// </summary>
        public IProgram HiddenPreviewProgram =>
            this.hiddenProgram?.ValidOrDefault() ?? (this.hiddenProgram =
                this.Executor.Programs.FirstOrDefault(x => x.Name.EndsWith("RcsVisu", StringComparison.Ordinal) && x.IsHidden())
                    ?.ValidOrDefault() ?? this.CreateNewProgram());

        public IPreviewPathCreator PreviewPathCreator { get; set; }

        private IObservable<EventArgs> ReloadVisuSubjectObservable => this.reloadVisuSubject.AsObservable();

        protected virtual void ExecuteInTask(SnapperPath path)
        {
            // InvokeAsync runs the edit on the UI dispatcher and GetResult blocks this thread
            // until it finishes, so the routine is complete before GetData reads it.
            TelveVo.Create3D.WpfApplication.MainApplication.Dispatcher
                .InvokeAsync(() =>
                {
                    // The routine is rebuilt from scratch as an initialization statement followed
                    // by one path statement that the preview creator fills from the path.
                    this.HiddenPreviewProgram.MainRoutine.Clear();
                    this.HiddenPreviewProgram.MainRoutine.AddStatement<DefaultInitializationStatement>();
                    var previewPathStatement = this.HiddenPreviewProgram.MainRoutine.AddStatement<LandaliaPathStatement>();
                    this.PreviewPathCreator.CreatePathPreview(path, previewPathStatement);
                }).GetAwaiter().GetResult();
        }

        protected override void UpdateVisualization()
        {
            if (!this.UpdateVisualizationPreChecks())
            {
                return;
            }
            // Draws the trajectories from the last reload; segments coloured as invalid keep that
            // colour, all others use PathColor.
            lock (this.PathSegments)
            {
                foreach (var pathSegment in this.PathSegments)
                {
                    if (pathSegment == null)
                        continue;

                    var builder = new PathGeometryBuilder(pathSegment.Positions, pathSegment.Color == StandardColors.Invalid ? StandardColors.Invalid : PathColor);
                    GeometryModel3D.AddRange(builder.Geometries);
                }
            }

            // A failed TryEnter means ReloadVisu is running: the newest positions are stored and
            // counter raised so its loop makes one more pass with them instead of queueing a new
            // request.
            if (!Monitor.TryEnter(lockObject))
            {
                var pendingPositions = new List<ISnapperPosition>();
                this.Path.FilteredSegments.ForEach(x => pendingPositions.AddRange(x.Positions));
                currentRcsPosition = pendingPositions;
                if (counter <= 1)
                {
                    counter++;
                }

                return;
            }

            try
            {
                var currentPositions = new List<ISnapperPosition>();
                this.Path.FilteredSegments.ForEach(x => currentPositions.AddRange(x.Positions));
                // Unchanged positions cause no reload; otherwise they are stored and a throttled
                // reload is requested.
                if (currentPositions.AreEqualData(currentRcsPosition, CompareHelper.ComparePositionData))
                    return;
                currentRcsPosition = currentPositions;
                reloadVisuSubject.OnNext(EventArgs.Empty);
            }
            catch (Exception)
            {
                // Clearing the stored positions makes the next call see a change and request a
                // reload again.
                currentRcsPosition = new List<ISnapperPosition>();
                throw;
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// Creates the hidden program and synchronizes it through the program manager of the
        /// executor's node component.
        /// </summary>
        private IProgram CreateNewProgram()
        {
            var program = this.Executor.CreateHiddenProgram("RcsVisu");
            IoC.Get<IProgramManagerProvider>()
                .GetProgramManager(this.Executor.Node.Component)
                .GetProgram(program)
                .Synchronize();

            return program;
        }

        /// <summary>
        /// Returns quietly without a provider or manager and reports any other failure to the
        /// message service; reading HiddenPreviewProgram here may first locate or create a program.
        /// </summary>
        private void DeleteHiddenProgram()
        {
            try
            {
                var programManagerProvider = IoC.Get<IProgramManagerProvider>();
                if(programManagerProvider == null)
                    return;

                var programManager = programManagerProvider?.GetProgramManager(this.Executor?.Node?.Component);
                if(programManager == null)
                    return;

                programManager.DeleteProgram(this.HiddenPreviewProgram.Name);
            }
            catch(Exception ex)
            {
                IoC.Get<IMessageService>()?.AppendMessage(ex.Message, MessageLevel.Error);
            }
        }

        /// <summary>
        /// Any exception, including a trajectory cancelled by its 10-second timeout, is swallowed;
        /// PathSegments then keeps its earlier contents when the failure happens before the clear.
        /// </summary>
        private async Task GetData()
        {
            try
            {
                var extractor = new PathSegmentsExtractor();

                IList<IPathViewSegment> segments =
                    extractor.CreateFromRoutine(this.HiddenPreviewProgram.MainRoutine);

                var transformedSegments = new List<Task<IList<ITrajectoryViewPartData>>>();

                foreach (var segment in segments)
                {
                    // The first segment with an invalid position statement ends the loop, so it
                    // and all later segments are left out of the preview.
                    if (!segment.PositionStatements.All(p => p.IsValid))
                    {
                        break;
                    }

                    transformedSegments.Add(
                        Task.Run(async () =>
                        {
                            using (var cSource = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                            {
                                return await this.PathBuilder.CreateTrajectoryAsync(segment, cSource.Token).ConfigureAwait(false);
                            }
                        }));
                }
                // Results keep the segment order; PathSegments is cleared and refilled under its
                // lock so UpdateVisualization never draws a half-built list.
                var observable=await Task.WhenAll(transformedSegments).ConfigureAwait(false);
                lock (this.PathSegments)
                {
                    this.PathSegments.Clear();
                    foreach (var pathSegment in observable)
                    {
                        this.TransformAndWriteResults(pathSegment);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the reload loop while holding lockObject; each pass reads currentRcsPosition at
        /// that moment, so a pass added by UpdateVisualization uses the newest positions.
        /// </summary>
        private void ReloadVisu(EventArgs obj)
        {
            lock (lockObject)
            {
                counter = 1;
                while (counter > 0)
                {
                    try
                    {
                        var path = new SnapperPath();

                        // Each property is copied with Clone rather than shared with the live
                        // path.
                        foreach (var property in this.Path.Properties)
                        {
                            path.Properties.Add(property.Clone());
                        }

                        var segment = new SnapperSegment(path);
                        segment.Positions.AddRange(this.currentRcsPosition);
                        path.FilteredSegments.Add(segment);

                        this.ExecuteInTask(path);

                        // This thread waits for GetData, so the hidden program is deleted only
                        // after its data has been read.
                        Task.Run(() => this.GetData()).GetAwaiter().GetResult();

                        counter--;
                    }
                    catch(Exception ex)
                    {
                        IoC.Get<IMessageService>()?.AppendMessage(ex.Message, MessageLevel.Error);
                        // An error ends the whole reload after the finally block deletes the
                        // program, and no refresh message is published.
                        return;
                    }
                    finally
                    {
                        this.DeleteHiddenProgram();
                    }
                }

                try
                {
                    // Published once after all passes have finished and PathSegments holds the new
                    // trajectories.
                    IoC.Get<IEventAggregator>()?.Publish(new RefreshPipelineMessage());
                }
                catch(Exception ex)
                {
                    IoC.Get<IMessageService>()?.AppendMessage(ex.Message, MessageLevel.Error);
                }
            }
        }

        /// <summary>
        /// Premultiplies each position by its base's world transformation, or by the controller's
        /// null-base transformation when the base is null, before storing the segment; this lock
        /// re-enters the one GetData already holds.
        /// </summary>
        private void TransformAndWriteResults(IList<ITrajectoryViewPartData> trajectorySegment)
        {
            lock (this.PathSegments)
            {
                foreach (var pathSegment in trajectorySegment)
                {
                    if (!pathSegment.Positions.IsNullOrEmpty())
                    {
                        pathSegment.Positions.ForEach(x =>
                            x.Position = (((IVisualObject) pathSegment.Base)?.TransformationInWorld ??
                                          RobotHelper.Instance.GetNullBaseInWorld(pathSegment.RobotController)) *
                                         x.Position);
                    }

                    this.PathSegments.Add(pathSegment);
                }
            }
        }

        /// <summary>
        /// Needs the UseRcsVisualization action property set to true, with a missing property
        /// counting as false, and a path with at least one filtered segment.
        /// </summary>
        private bool UpdateVisualizationPreChecks()
        {
            if ((bool)(this.ActionProperties?.FirstOrDefault(x => x.Name == TeachProperties.UseRcsVisualization)?.Value ?? false) == false)
            {
                return false;
            }

            if (this.Path == null || this.Path.FilteredSegments.Count <= 0)
            {
                return false;
            }

            return true;
        }
    }
}
