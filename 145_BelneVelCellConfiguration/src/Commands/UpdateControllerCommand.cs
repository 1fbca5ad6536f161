/*
 * Base class for commands that update one device controller with a chosen project. OnExecute takes
 * the controller from parameter 0 or the current selection, and optional device info from
 * parameter 1. It asks the subclass to build an UpdateWorkflowData and stores it in WorkflowData,
 * where RunUpdate reads it. In interactive sessions the update runs in a cancellable modal
 * progress dialog. Otherwise it runs with a trace reporter, and a failure becomes an exception
 * that OnError receives. The finally block resets WorkflowData and the tree-refresh suspension.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.CellConfiguration.Commands
{
  public abstract class UpdateControllerCommand : Command
  {
    private ISyritiaComponentFramework componentFramework;

    private MessageLogger messageLogger;

    private IContext suspendTreeRefresh;

    private IUIFramework2 uiFramework;

    protected UpdateControllerCommand( IContainer container )
    {
      Container = container;

    }

    public ISyritiaComponentFramework ComponentFramework
    {
      get { return componentFramework ?? ( componentFramework = Container.Resolve<ISyritiaComponentFramework>() ); }
    }

    public IContainer Container { get; }

    public IUIFramework2 UiFramework
    {
      get { return uiFramework ?? ( uiFramework = Container.Resolve<IUIFramework2>() ); }
    }

    internal IContext SuspendTreeRefresh
    {
      get
      {
        if ( suspendTreeRefresh == null && UiFramework != null )
        {
          suspendTreeRefresh = UiFramework.GetContext( "BelneVel.SuspendTreeRefresh" );
        }
        return suspendTreeRefresh;
      }
    }

    protected internal UpdateWorkflowData WorkflowData { get; set; }

    protected MessageLogger MessageLogger
    {
      get { return messageLogger ?? ( messageLogger = new MessageLogger( "General", "BelneVel.CellConfiguration.Properties.Resources" ) ); }
    }

    /// <summary>
    /// Subclasses decide here how the project to load is picked.
    /// </summary>
    public abstract IProjectInfoSelectionStrategy OnCreateProjectInfoSelectionStrategy();

    /// <summary>
    /// Overridable factories; the defaults create the standard builder and download manager through
    /// the container.
    /// </summary>
    public virtual IDeviceInfoBuilder OnCreateDeviceInfoBuilder()
    {
      return Container.Create<DeviceInfoBuilder>();
    }

    public virtual IDownloadManager OnCreateDownloadManager()
    {
      return Container.Create<DownloadManager>();
    }

    /// <summary>
    /// Returns null when nothing is selected, when the selection is not an ISelectedObject, or when
    /// it is not a device controller.
    /// </summary>
    protected IDeviceController GetSelectedController()
    {
      var selectedObject = UiFramework.SelectedObject as ISelectedObject;
      return selectedObject?.SelectedObject as IDeviceController;
    }

    /// <summary>
    /// Returning null ends the run quietly: OnExecute returns before showing any progress UI, and
    /// only the finally cleanup runs.
    /// </summary>
    protected abstract UpdateWorkflowData OnCreateWorkflowData( IDeviceController controller,
      DeviceInfo deviceInfo );

    protected virtual void OnError( Exception ex, IDeviceController controller )
    {
      DebugLogger.WriteError( ex );
    }

    protected override void OnExecute( object context, params object[] parameters )
    {
      var controller = GetController( parameters );
      var deviceInfo = GetDeviceInfo( parameters );
      try
      {
        // Returning here still runs the finally block, which writes false to the suspension flag
        // even though it was never set.
        if ( controller == null ) return;

        SuspendTreeRefresh.Value = true;
        WorkflowData = OnCreateWorkflowData( controller, deviceInfo );

        if ( WorkflowData == null )
          return;
        
        if ( ComponentFramework.UserInteractive )
        {
          var progressReporter = new ModalProgressReporter( Properties.Resources.ControllerUpdate,
            new ProgressDialogSettings
            {
              ShowCancelButton = true,
              UserInteractive = ComponentFramework.UserInteractive
            } );
          var result = progressReporter.Execute( RunUpdate );
          // A cancel is logged as info, but the result is still checked for failure afterwards.
          if ( progressReporter.Canceled )
            MessageLogger.AddInfo( "UpdateWasCanceled" );
          if ( result != null && result.OperationFailed )
            OnError( result.Error, controller );
        }
        else
        {
          ProgressResult result;
          using ( var progressReporter = new TraceProgressReporter() )
            result = RunUpdate( progressReporter );
          // With no user to see messages, a failure becomes an exception. The catch below hands it
          // to OnError, so it is logged rather than propagated to the caller.
          if ( result != null && result.OperationFailed )
            throw new InvalidOperationException( "Updating controller failed with error: " + result.Error?.Message,
              result.Error );
        }
      }
      catch ( Exception exception )
      {
        OnError( exception, controller );
      }
      finally
      {
        // Reset so that WorkflowData holds data only while a run is in progress.
        WorkflowData = null;
        SuspendTreeRefresh.Value = false;
      }
    }

    /// <summary>
    /// Parameter 1 carries the device info. A missing parameter, or one of another type, gives
    /// null.
    /// </summary>
    private static FullDeviceInfo GetDeviceInfo( object[] parameters )
    {
      if ( parameters == null || parameters.Length <= 1 )
        return null;
      return parameters[1] as FullDeviceInfo;
    }

    /// <summary>
    /// With no parameters the current selection is used. Otherwise parameter 0 must be an
    /// IDeviceController; if it is not, the command does nothing.
    /// </summary>
    private IDeviceController GetController( object[] parameters )
    {
      if ( parameters == null || parameters.Length == 0 )
        return GetSelectedController();
      return parameters[0] as IDeviceController;
    }

    /// <summary>
    /// An exception is logged with no controller and returned in the result's Error. Errors for
    /// individual controllers arrive through the OnError callback.
    /// </summary>
    protected ProgressResult RunUpdate( IProgressReporter progress )
    {
      var progressResult = new ProgressResult();
      try
      {
        var controllerHandling = Container.Create<DeviceControllerHandling>();
        controllerHandling.OnError = OnError;
        controllerHandling.UpdateControllers( WorkflowData, progress );
      }
      catch ( Exception ex )
      {
        OnError( ex, null );
        progressResult.Error = ex;
      }
      return progressResult;
    }
  }
}
