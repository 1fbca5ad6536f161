/*
 * Swaps one robot for another by running a set of MEF-imported handlers in descending priority
 * order. CanExchange asks every handler for consent. Exchange runs the swap as a background task
 * under a busy dialog: all handlers are initialized, then each one exchanges, then each one cleans
 * up in a finally block. A single ExchangeContext object is passed to every phase. It carries the
 * two robots, the ordered handler list and a case-insensitive Data dictionary that handlers use to
 * share state. Its Success flag decides whether cleanup errors are rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.ExceptionServices;
using Caliburn.Micro;
using Landalia.Logging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Task = System.Threading.Tasks.Task;

namespace LanviTix.ProgrammingCore.Exchange
{
  [Export(typeof(IRobotExchange))]
  internal class RobotExchange : IRobotExchange
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<RobotExchange>();
    private readonly IApplication application;
    private readonly IList<IRobotExchangeHandler> exchangeHandlers;
    private readonly IRenderService renderService;
    private readonly ISelectionManager selectionManager;
    private readonly ITeachContext teachContext;

    [ImportingConstructor]
    public RobotExchange([Import] ISelectionManager selectionManager,
                         [Import] ITeachContext teachContext,
                         [Import] IRenderService renderService,
                         [ImportMany] IEnumerable<IRobotExchangeHandler> exchangeHandlers,
                         [Import] IApplication application)
    {
      this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
      this.teachContext = teachContext ?? throw new ArgumentNullException(nameof(teachContext));
      this.renderService = renderService ?? throw new ArgumentNullException(nameof(renderService));
      this.application = application;
      // Handlers run highest priority first, for example priorities 10, 5 and 0 in that order.
      // OrderByDescending is stable, so handlers with equal priority keep their import order.
      this.exchangeHandlers = exchangeHandlers?.OrderByDescending(r => r.Priority).ToList() ??
                              throw new ArgumentNullException(nameof(exchangeHandlers));
    }

    /// <summary>
    /// Stops at the first handler that refuses and passes on that handler's reason. With no
    /// handlers the result is true and the reason is null.
    /// </summary>
    public bool CanExchange(IRobot robotA, IRobot robotB, out string reason)
    {
      foreach (var handler in this.exchangeHandlers)
      {
        if (!handler.CanExchange(robotA, robotB, out reason))
        {
          return false;
        }
      }

      reason = null;
      return true;
    }

    public void Exchange(IRobot robotA, IRobot robotB)
    {
      Logger.Info($"Start exchange of robot {robotA.Name} with robot {robotB.Name}.");
      using (var busyScope = new BusyScope(true, string.Empty, this.application, false, true))
      {
        // The task is created unstarted and handed to the busy scope's dialog. If ExchangeInternal
        // throws, the progress value is never set to 1.
        var backgroundTask = new Task(() =>
                                      {
                                        this.application.ProgressContext.Value = 0;
                                        this.application.ProgressContext.IsIndeterminate = true;
                                        this.ExchangeInternal(robotA, robotB);
                                        this.application.ProgressContext.Value = 1;
                                      });

        busyScope.ShowDialog(backgroundTask);
      }
    }

    private void ExchangeInternal(IRobot robotA, IRobot robotB)
    {
      // Initialization runs outside the try block, so if a handler's Initialize throws, no Cleanup
      // runs for any handler.
      var exchangeContext = this.InitializeExchange(robotA, robotB);
      try
      {
        foreach (var handler in exchangeContext.ExchangeHandlers)
        {
          handler.Exchange(exchangeContext);
        }

        // Set only after every handler's Exchange has returned; CleanupExchange reads this flag to
        // decide whether a cleanup error is rethrown.
        exchangeContext.Success = true;
      }
      catch (Exception exception)
      {
        Logger.Error($"Error exchanging robots.", exception);
        // The rethrow keeps the original stack, and the finally block still runs the cleanup
        // first.
        throw;
      }
      finally
      {
        this.CleanupExchange(exchangeContext);
      }
    }

    private ExchangeContext InitializeExchange(IRobot robotA, IRobot robotB)
    {
      // Selection and teach state are cleared before any handler sees the robots.
      this.selectionManager.Clear();
      this.teachContext.ClearContext();

      // ToList gives the context its own copy of the already ordered handler list.
      var exchangeContext = new ExchangeContext(robotA,
                                                robotB,
                                                this.exchangeHandlers.ToList());

      foreach (var robotExchangeHandler in this.exchangeHandlers)
      {
        robotExchangeHandler.Initialize(exchangeContext);
      }

      return exchangeContext;
    }

    private void CleanupExchange(ExchangeContext exchangeContext)
    {
      // The simulation is reset and the UI state is cleared and re-rendered before the handlers
      // clean up.
      this.application.Simulation.Reset();

      this.selectionManager.Clear();
      this.teachContext.ClearContext();
      this.renderService.RequestRender();

      // A throwing handler does not stop the rest of the cleanup loop.
      Exception cleanupError = null;
      foreach (var handler in exchangeContext.ExchangeHandlers)
      {
        try
        {
          handler.Cleanup(exchangeContext);
        }
        catch (Exception exception)
        {
          Logger.Error($"Unhandled error cleaning up robot exchange.", exception);
          cleanupError = cleanupError ?? exception;
        }
      }

      // Only the first cleanup error is rethrown, and only when the exchange itself succeeded.
      // After a failed exchange, the original exception propagates and cleanup errors are only
      // logged. ExceptionDispatchInfo keeps the cleanup error's original stack trace.
      if (cleanupError != null && exchangeContext.Success)
      {
        ExceptionDispatchInfo.Capture(cleanupError).Throw();
      }
    }

    /// <summary>
    /// One object implements all three phase interfaces, so data a handler stores in Data during
    /// Initialize is still there during Exchange and Cleanup.
    /// </summary>
    private class ExchangeContext : IRobotExchangeInitializationContext,
                                    IRobotExchangeContext,
                                    IRobotExchangeCleanupContext
    {
      public ExchangeContext(IRobot robotA,
                             IRobot robotB,
                             IList<IRobotExchangeHandler> exchangeHandlers)
      {
        this.RobotA = robotA;
        this.RobotB = robotB;
        this.ExchangeHandlers = exchangeHandlers;
        // Keys ignore case under the invariant culture, so "Offset" and "offset" address the same
        // entry.
        this.Data = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
      }

      public bool Success { get; set; }

      public IRobot RobotA { get; }

      public ISimComponent ComponentA => this.RobotA.Component;

      public IRobotController ControllerA => this.RobotA.RobotController;

      public IRobot RobotB { get; }

      public ISimComponent ComponentB => this.RobotB.Component;

      public IRobotController ControllerB => this.RobotB.RobotController;

      public IList<IRobotExchangeHandler> ExchangeHandlers { get; }

      public IDictionary<string, object> Data { get; }
    }
  }
}
