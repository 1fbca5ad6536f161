/*
 * Shows a modification job in a modal dialog and runs the job only when the dialog returns true.
 * Any exception from the job is logged and then rethrown.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System;
  using AFApplicationCore;
  using JetBrains.Annotations;
  using BelneVel.CoreUtil.Logging;

  public class JobExecutor
  {
    private ITraceLogger traceLogger;

    public ITraceLogger TraceLogger
    {
      get
      {
        // The logger is fetched on first use and cached for later calls.
        return traceLogger ?? (traceLogger = LoggerFactory.GetLogger("BelneVel.EditorsAdapter"));
      }
    }

    public void Execute([NotNull] IModificationJob job)
    {
      if (job == null)
      {
        throw new ArgumentNullException(nameof(job));
      }

      ModifyView modifyView = new ModifyView(job);
      bool? result = TheApplication.ShowWpfDialog(modifyView);
      // A dialog result of false or null, such as a cancel, skips the job.
      if (result == true)
      {
        try
        {
          job.Execute();
        }
        catch (Exception e)
        {
          this.TraceLogger.Error(e.ToString());
          // A bare throw rethrows the exception with its original stack trace after logging.
          throw;
        }
      }
    }
  }
}
