/*
 * Turns path view segments into trajectory view data on a background task and hands that data to a
 * manipulator part. Each update either replaces all displayed data or swaps in a separate partial
 * layer. AddViewSegments queues a job, trims older queued jobs and calls DoJobs, which cancels a
 * running build and starts a queued job only when no build is in progress. A job stays in the
 * queue while it is being built and is removed in CreateViewSegments' finally block, which calls
 * DoJobs again on the UI thread if newer work is waiting. The queue is guarded by lockQueue, while
 * IsBusy and the cancellation source are read and written outside that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.UX.Shared;
using ILogger = Landalia.Logging.ILogger;
using LoggerFactory = Landalia.Logging.LoggerFactory;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
  public class DefaultVisualizeDataHandler : IVisualizeDataHandler
  {
    /// <summary>
    /// The job being built also stays in this queue until its build finishes, which lets the
    /// finally block tell whether a newer job has displaced it.
    /// </summary>
    private readonly Queue<VisualizeDataJob> jobQueue = new Queue<VisualizeDataJob>();
    private readonly Func<bool> isActive;
    private readonly object lockQueue = new object();
    private readonly ITrajectoryBuilder trajectoryBuilder;
    private readonly IPathViewSegmentManipulatorPart viewSegmentManipulatorPart;

    private static readonly ILogger logger = LoggerFactory.GetLogger<DefaultVisualizeDataHandler>();

    public DefaultVisualizeDataHandler(IPathViewSegmentManipulatorPart viewSegmentManipulatorPart, ITrajectoryBuilder trajectoryBuilder,
      Func<bool> isActive)
    {
      this.viewSegmentManipulatorPart = viewSegmentManipulatorPart;
      this.trajectoryBuilder = trajectoryBuilder;
      this.isActive = isActive;
    }

    public void AddViewSegments(bool doPartialUpdate, IList<IPathViewSegment> pathViewSegments)
    {
      // A null delegate counts as active, because null compared with false is false; only an
      // explicit false drops the data and resets the displayed segments.
      if (isActive?.Invoke() == false)
      {
        viewSegmentManipulatorPart.Reset();
        return;
      }

      lock (lockQueue)
      {
        jobQueue.Enqueue(new VisualizeDataJob
        {
          DoPartialUpdate = doPartialUpdate,
          PathViewSegments = pathViewSegments
        });
        // The loop compares i with a Count that shrinks on every Dequeue: with two jobs it removes
        // one and keeps the newest, with three it removes two, and with four it removes two and
        // leaves two.
        if (jobQueue.Count > 1)
        {
          logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.AddViewSegments() |- Dequeue() {jobQueue.Count} ");
          for (var i = 0; i < jobQueue.Count; i++)
          {
            jobQueue.Dequeue();
          }
          logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.AddViewSegments() |- IS Dequeued {jobQueue.Count} ");
        }
      }

      DoJobs();
    }

    public void Reset()
    {
      if (isActive?.Invoke() == false)
      {
        viewSegmentManipulatorPart.Reset();
      }
    }

    /// <summary>
    /// DoJobs replaces this source whenever it cancels a running build, so the build started next
    /// gets a token that is not yet cancelled.
    /// </summary>
    protected CancellationTokenSource CancellationToken { get; set; } = new CancellationTokenSource();
    /// <summary>
    /// Set before the first await in CreateViewSegments, so another call made while a build is
    /// pending returns at once.
    /// </summary>
    protected bool IsBusy { get; set; }
    /// <summary>
    /// Holds the trajectory parts added by the last partial update so the next partial update can
    /// remove them; it is null after a full update.
    /// </summary>
    protected IList<ITrajectoryViewPartData> PartialPathViewSegments { get; set; }

    protected virtual async Task CreateViewSegments(VisualizeDataJob visualizeDataJob)
    {
      if (IsBusy)
      {
        return;
      }

      
      IsBusy = true;
      try
      {
        IList<ITrajectoryViewPartData> trajectorySegments = new List<ITrajectoryViewPartData>();

        if (visualizeDataJob.PathViewSegments.Count < 1)
        {
          logger.Trace(() =>
            $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- ERROR visualizationJob.PathViewSegments.Count is 0");
          return;
        }

        var asyncTasks = new List<Task<IList<ITrajectoryViewPartData>>>();

        // Only the first segment of the job goes to the builder, with the token that is current at
        // this moment, so a later cancel in DoJobs reaches this build.
        asyncTasks.Add(Task.Run(() =>
          trajectoryBuilder.CreateTrajectoryAsync(visualizeDataJob.PathViewSegments[0], CancellationToken.Token)));

        logger.Trace(() =>
          $"{Thread.CurrentContext.ContextID} {Task.CurrentId} (2) VisualizerHandler.CreateViewSegments() |- Task.Run TrajectoryBuilder.CreateTrajectoryAsync");

        var result = await Task.WhenAll(asyncTasks);

        // The array holds one list per task; with the single task above, this simply takes that
        // list.
        result.ForEach(v => { trajectorySegments = v; });




        if (visualizeDataJob.DoPartialUpdate)
        {
          logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- do Partial Update ");
          if (PartialPathViewSegments != null)
          {
            viewSegmentManipulatorPart.Remove(PartialPathViewSegments);
          }

          // The part is told to make its content transparent with a value of 0.8 before the new
          // partial parts are added.
          viewSegmentManipulatorPart.SetTransparent(null, 0.8);
          PartialPathViewSegments = new List<ITrajectoryViewPartData>();

          trajectorySegments.ForEach(x => { PartialPathViewSegments.Add(x); });

          viewSegmentManipulatorPart.Add(trajectorySegments);
        }
        else
        {
          // do full update
          logger.Trace(() =>
            $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- do NOT Partial Update ");

          // A full update drops the partial tracking, so the next partial update does not try to
          // remove parts that Set has already replaced.
          PartialPathViewSegments = null;
          viewSegmentManipulatorPart.Set(trajectorySegments);
        }

      }
      catch (Exception e)
      {
        logger.Error(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- Exception {e.Message} ");
      }
      finally
      {
        lock (lockQueue)
        {

          // If the job just built is still queued, no newer job displaced it and it is removed: a
          // lone job A leaves an empty queue. If AddViewSegments has already trimmed A away in
          // favour of job B, B stays and triggers the call below.
          if (jobQueue.Count > 0 &&
              jobQueue.Contains(visualizeDataJob))
          {
            logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- Dequeue() {jobQueue.Count} ");
            for (var i = 0; i < jobQueue.Count; i++)
            {
              jobQueue.Dequeue();
            }
            logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.CreateViewSegments() |- IS Dequeued {jobQueue.Count} ");
          }

          if (jobQueue.Count > 0)
          {
            // Runs DoJobs again on the UI thread to start the job that arrived during this build.
            Execute.OnUIThreadAsync(async () => DoJobs());
          }
        }

        IsBusy = false;
      }
    }

    private void DoJobs()
    {
      try
      {
        lock (lockQueue)
        {
          if (jobQueue.Count > 1)
          {
            logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.DoJobs() |- Dequeue() {jobQueue.Count} ");
            for (var i = 0; i < jobQueue.Count; i++)
            {
              jobQueue.Dequeue();
            }
            logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} VisualizerHandler.DoJobs() |- IS Dequeued {jobQueue.Count} ");
          }
        }

        // A build still in progress is cancelled and its token source is replaced, so the next
        // build started here gets a fresh token.
        if (IsBusy)
        {
          CancellationToken?.Cancel();
          CancellationToken?.Dispose();
          CancellationToken = new CancellationTokenSource();
        }

        // Where is evaluated lazily for each element, and CreateViewSegments sets IsBusy before
        // its first await, so once a build has begun the remaining elements are skipped. The call
        // is not awaited, and its exceptions are logged inside it.
        jobQueue.Where(job => !IsBusy)
          .Do(job => { CreateViewSegments(job); });
      }
      catch (Exception e)
      {
        logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId}  |- Exception: {e}");
      }
    }
  }
}
