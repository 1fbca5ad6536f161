/*
 * Drives the external-axis adjustment. It compiles the user's expression from the options inside a
 * sandbox, applies the compiled transformation to every adjust-axis item whenever the options
 * change, and on Execute hands the resulting line changes to the refactoring manager. Updates run
 * as a background delegate; a lock and two flags keep at most one run going at a time and start
 * exactly one more run afterwards if options changed meanwhile. Compile and run errors are
 * reported through the options callback, with items reset to their original values. Dispose
 * unsubscribes from the options event and disposes the sandbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.EditorsAdapter.Common.Properties;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

  public class AdjustExternalAxisJob : IModificationJob
  {
    #region Private Fields

    readonly IAdjustExternalAxisOptions options;
    readonly IRefactoringManager refactoringManager;

    /// <summary>
    /// Guards updateInProgress and anotherUpdateRequired, which are touched both from the options
    /// event and from the completion callback on another thread.
    /// </summary>
    readonly object updateLock = new object();
    bool anotherUpdateRequired;
    bool disposed;

    ExpressionCompiler expressionCompiler;
    IList<IModificationItem> items;
    Sandbox sandbox;
    ITraceLogger traceLogger;
    bool updateInProgress;

    #endregion

    #region Constructors and Destructors

    public AdjustExternalAxisJob([NotNull] IModificationItemFactory itemFactory, [NotNull] IAdjustExternalAxisOptions options, [NotNull] IRefactoringManager refactoringManager)
    {
      if (itemFactory == null)
      {
        throw new ArgumentNullException(nameof(itemFactory));
      }

      if (options == null)
      {
        throw new ArgumentNullException(nameof(options));
      }

      if (refactoringManager == null)
      {
        throw new ArgumentNullException(nameof(refactoringManager));
      }

      this.sandbox = new Sandbox();
      // The compiler lives in the sandbox, so compiling the user's expression happens there;
      // UpdateTransformationMethod replaces both if the remoting call fails.
      this.expressionCompiler = this.sandbox.Create<ExpressionCompiler>();
      this.ItemFactory = itemFactory;
      this.options = options;
      options.OptionsChanged += this.OnOptionsChanged;

      this.refactoringManager = refactoringManager;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Implemented Interfaces

    #region IModificationJob

    /// <summary>
    /// Created on first access and cached, so the factory is called only once per job.
    /// </summary>
    public IList<IModificationItem> Items => this.items ?? (this.items = this.ItemFactory.CreateItems());

    public string Name => Resources.AdjustExternalAxisTitle;

    public IModificationOptions Options => this.options;

    /// <summary>
    /// Only items that are active and enabled and return a non-null change are applied; with none,
    /// the manager isn't called at all.
    /// </summary>
    public void Execute()
    {
      var changes = this.GetChangesToPerform().ToList();
      if (changes.Count > 0)
      {
        this.refactoringManager.MakeChanges(changes, this.Options.Silent, saveAfterRefactor:true);
      }
    }

    #endregion

    #endregion

    #region Properties

    public ITraceLogger TraceLogger => this.traceLogger ?? (this.traceLogger = LoggerFactory.GetLogger("BelneVel.EditorsAdapter"));
    protected IModificationItemFactory ItemFactory { get; private set; }

    #endregion

    #region Methods

    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          this.options.OptionsChanged -= this.OnOptionsChanged;
          this.sandbox.Dispose();
        }
      }
      this.disposed = true;
    }

    /// <summary>
    /// If the options change three times while a run is in progress, the flag is only set, and
    /// exactly one further run starts afterwards, using the latest expression.
    /// </summary>
    void BeginUpdate()
    {
      lock (this.updateLock)
      {
        if (this.updateInProgress)
        {
          this.anotherUpdateRequired = true;
          return;
        }

        this.updateInProgress = true;
      }

      Action updateAction = this.UpdateAsync;
      // The delegate is passed as its own async state so OnUpdateFinished can call EndInvoke on
      // it.
      updateAction.BeginInvoke(this.OnUpdateFinished, updateAction);
    }

    IEnumerable<ChangeBase> GetChangesToPerform()
    {
      var itemsWithChanges = this.Items.OfType<IModificationItemWithChange>();
      foreach (var itemWithChange in itemsWithChanges)
      {
        if (itemWithChange.IsActive && itemWithChange.IsEnabled)
        {
          var change = itemWithChange.CreateChange();
          if (change != null)
          {
            yield return change;
          }
        }
      }
    }

    void OnOptionsChanged(object sender, EventArgs e)
    {
      this.BeginUpdate();
    }

    void OnUpdateFinished(IAsyncResult ar)
    {
      try
      {
        var action = (Action)ar.AsyncState;
        // EndInvoke rethrows anything that escaped UpdateAsync, and that message is passed to the
        // options callback.
        action.EndInvoke(ar);
      }
      catch (Exception ex)
      {
        this.options.OptionsChangedCallback(ex.Message);
      }
      finally
      {
        // Both flags are cleared under the lock before the next run starts; otherwise BeginUpdate
        // would still see a run in progress and only set the flag again.
        bool anotherUpdateRequired;
        lock (this.updateLock)
        {
          anotherUpdateRequired = this.anotherUpdateRequired;
          this.anotherUpdateRequired = false;
          this.updateInProgress = false;
        }

        if (anotherUpdateRequired)
        {
          this.BeginUpdate();
        }
      }
    }

    /// <summary>
    /// A null message passed to the callback means success; on any error the items are reset with
    /// the identity transform and the message is passed instead.
    /// </summary>
    void UpdateAsync()
    {
      try
      {
        var transformationMethod = this.UpdateTransformationMethod();
        if (transformationMethod.Error != null)
        {
          this.UpdateItems(o => o);
          this.options.OptionsChangedCallback(transformationMethod.Error);
          return;
        }

        var timeboxedExecutor = new TimeboxedExecutor(1000);
        // Runs UpdateItems with the compiled transformation through the time-boxed executor; if
        // that throws, the catch below resets the items.
        timeboxedExecutor.Execute<ExternalAxisData>(this.UpdateItems, transformationMethod.Execute);
        this.options.OptionsChangedCallback(null);
      }
      catch (Exception e)
      {
        this.UpdateItems(o => o);
        this.options.OptionsChangedCallback(e.Message);
      }
    }

    /// <summary>
    /// Each item starts from its own original values, so passing the identity transform restores
    /// them.
    /// </summary>
    void UpdateItems(Func<ExternalAxisData, ExternalAxisData> update)
    {
      foreach (var item in this.Items.OfType<IAdjustExternalAxisItem>())
      {
        item.Update(update);
      }
    }

    /// <summary>
    /// A RemotingException means the sandboxed compiler can no longer be used, so the sandbox is
    /// rebuilt and compiling is retried once; every other failure is returned as an error result
    /// rather than thrown.
    /// </summary>
    CompilationResult UpdateTransformationMethod()
    {
      try
      {
        var expressionCompiler = this.expressionCompiler;
        if (expressionCompiler == null)
        {
          return new CompilationResult { Error = "No expression compiler available" };
        }

        return expressionCompiler.Compile(this.options.Expression);
      }
      catch (RemotingException re)
      {
        this.TraceLogger.Error(re.Message);

        try
        {
          this.sandbox.Dispose();
          this.sandbox = new Sandbox();
          this.expressionCompiler = this.sandbox.Create<ExpressionCompiler>();

          return this.expressionCompiler.Compile(this.options.Expression);
        }
        catch (Exception ex)
        {
          return new CompilationResult { Error = ex.Message };
        }
      }
      catch (Exception e)
      {
        return new CompilationResult { Error = e.Message };
      }
    }

    #endregion
  }
}
