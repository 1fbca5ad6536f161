/*
 * Loads project data onto a set of controllers in one cancellable progress-dialog run.
 * GetCommandState and OnExecute both use GetAllControllersToUpdate, which takes controllers passed
 * as parameters. Without parameters it combines the out-of-date controllers under the selected
 * cell, network or team with the cell's online controllers. OnExecute turns them into an
 * UpdateWorkflowData kept in a field, and RunUpdate, called by the modal progress reporter, hands
 * that field to DeviceControllerHandling. Tree refresh is suspended through a UI context flag from
 * the start of OnExecute until its finally block, and errors from every stage go through OnError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.CellConfiguration.Commands
{
  public class LoadMissingControllersCommand : Command
  {
    private IAtomsServices atomsServices;
    private MessageLogger messageLogger;
    private IObjectStore objectStore;
    private IContext suspendTreeRefresh;
    private IUIFramework2 uiFramework;
    private UpdateWorkflowData workflowData;

    public LoadMissingControllersCommand( IContainer container )
    {
      Container = container;
        OriginalName = "CellConfiguration.LoadMissingControllers";
    }

    public IAtomsServices AtomsServices
    {
      get { return atomsServices ?? ( atomsServices = Container.Resolve<IAtomsServices>() ); }
    }

    public IContainer Container { get; set; }

    public IObjectStore ObjectStore
    {
      get { return objectStore ?? ( objectStore = Container.Resolve<IObjectStore>() ); }
    }

    public IProjectInfoSelectionStrategy ProjectInfoSelectionStrategy
    {
      // Unlike the cached services above, this returns a new strategy instance on every read.
      // OnCreateWorkflowData creates its own strategies rather than reading this property.
      get { return Container.Create<LatestVersionOfActiveProject>(); }
    }

    public IUIFramework2 UiFramework
    {
      get { return uiFramework ?? ( uiFramework = Container.Resolve<IUIFramework2>() ); }
    }

    /// <summary>
    /// Fetched from the UI framework on first use and then cached. If UiFramework is null, nothing
    /// is cached and null is returned.
    /// </summary>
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

    protected MessageLogger MessageLogger
    {
      get { return messageLogger ?? ( messageLogger = new MessageLogger( "General", "BelneVel.CellConfiguration.Properties.Resources" ) ); }
    }

    /// <summary>
    /// Hidden whenever no solution is open. Otherwise it is enabled only if at least one candidate
    /// controller is out of date and the selection is a cell or a device controller. A selected
    /// network or team leaves it hidden. Without parameters, each state check also queries the
    /// cell's online controllers.
    /// </summary>
    public override CommandStates GetCommandState( object context, params object[] parameters )
    {
      if ( !ObjectStore.Solution.IsOpen )
      {
        return CommandStates.Hidden;
      }

      if ( GetAllControllersToUpdate( parameters ).Any( c => c.IsOutOfDate ) )
      {
        var selectedObject = UiFramework.SelectedObject as ISelectedObject;
        if ( selectedObject != null )
        {
          if ( selectedObject.SelectedObject is ICell ||
               selectedObject.SelectedObject is IDeviceController )
            return CommandStates.Enabled;

          return CommandStates.Hidden;
        }
      }

      return CommandStates.Hidden;
    }

    /// <summary>
    /// Collects the out-of-date controllers under the current selection: a cell's
    /// DeviceControllers, a network's own controllers plus those in its teams, or a team's
    /// controllers. A missing or other selection gives an empty list. The list is always newly
    /// built, so callers may append to it.
    /// </summary>
    public List<IDeviceController> GetSelectedOutOfDateControllers()
    {
      var selectedObject = UiFramework.SelectedObject as ISelectedObject;
      if ( selectedObject == null )
        return new List<IDeviceController>();

      var cell = selectedObject.SelectedObject as ICell;
      if ( cell != null )
      {
        return cell.DeviceControllers.Where( c => c.IsOutOfDate ).ToList();
      }
      var network = selectedObject.SelectedObject as IRobotsNetwork;
      if ( network != null )
      {
        var controllersInTeams =
          network.RoboTeams.SelectMany( t => t.Controllers )
            .Where( c => c.IsOutOfDate );
        // Union removes duplicates, so a controller listed both directly on the network and in one
        // of its teams appears once.
        return network.Controllers.Where( c => c.IsOutOfDate ).Union(
          controllersInTeams ).ToList();
      }
      var roboTeam = selectedObject.SelectedObject as IRoboTeam;
      if ( roboTeam != null )
      {
        return roboTeam.Controllers.Where( c => c.IsOutOfDate ).ToList();
      }

      return new List<IDeviceController>();
    }

    /// <summary>
    /// Localizable errors go to both the user message log and the debug log; other errors go only
    /// to the debug log. The finally clears the tree-refresh suspension even if logging throws.
    /// Per-controller errors reported during the update also come here, so the first reported error
    /// lifts the suspension.
    /// </summary>
    protected void OnError( Exception ex, IDeviceController deviceController )
    {
      try
      {
        var lex = ex as LocalizableException;
        if ( lex != null )
        {
          MessageLogger.AddError( lex );
          DebugLogger.WriteError( lex );
          return;
        }
        DebugLogger.WriteError( ex );
      }
      finally
      {
        SuspendTreeRefresh.Value = false;
      }
    }

    protected override void OnExecute( object context, params object[] parameters )
    {
      try
      {
        // Refresh stays suspended for the whole run, and the finally below resets it whether the
        // update succeeds, fails or throws.
        SuspendTreeRefresh.Value = true;

        var deviceControllers = GetAllControllersToUpdate( parameters );
        workflowData = OnCreateWorkflowData( deviceControllers );
        var progressReporter = new ModalProgressReporter( Properties.Resources.MissingControllersAreLoaded,
          new ProgressDialogSettings {ShowCancelButton = true} );
        // Execute calls RunUpdate, which reads the workflowData field assigned just above, so that
        // assignment must come first. A failed result is passed to OnError with no controller.
        var result = progressReporter.Execute( RunUpdate );

        if ( result.OperationFailed )
          OnError( result.Error, null );
      }
      catch ( Exception exception )
      {
        OnError( exception, null );
      }
      finally
      {
        SuspendTreeRefresh.Value = false;
      }
    }

    /// <summary>
    /// Non-empty parameters take priority: only those that are IDeviceController are used, with no
    /// out-of-date filter. Null or empty parameters fall back to the selection plus the online
    /// controllers.
    /// </summary>
    private IEnumerable<IDeviceController> GetAllControllersToUpdate( object[] parameters )
    {
      if ( parameters != null && parameters.Length > 0 )
      {
        return parameters.OfType<IDeviceController>();
      }
      return GetAllControllersToUpdate();
    }

    private IEnumerable<IDeviceController> GetAllControllersToUpdate()
    {
      var cellServices = AtomsServices.GetCellServices( AtomsServices.TheCell );
      // The Begin/End pair is called back to back, so this blocks until the online controllers
      // arrive. They are appended after the selected out-of-date controllers.
      var result = cellServices.BeginGetOnlineControllers( null, null );
      IList<IOnlineDeviceController> onlineControllers = cellServices.EndGetOnlineControllers( result );
      var controllers = GetSelectedOutOfDateControllers();
      controllers.AddRange( onlineControllers.Cast<IDeviceController>() );
      return controllers;
    }

    /// <summary>
    /// Each controller gets an exchange update handler and its own new device-info builder,
    /// download manager and latest-version strategy. DeviceInfo and ProjectInfo are not set here.
    /// </summary>
    private UpdateWorkflowData OnCreateWorkflowData( IEnumerable<IDeviceController> controllers )
    {
      var workflowData = new UpdateWorkflowData();
      foreach ( var deviceController in controllers )
      {
        var updateInfo = new ControllerUpdateInformation( deviceController,
          Container.Create<ExchangeUpdateHandler>() )
        {
          DeviceInfoBuilder = Container.Create<DeviceInfoBuilder>(),
          ProjectInfoSelectionStrategy = Container.Create<LatestVersionOfActiveProject>(),
          DownloadManager = Container.Create<DownloadManager>()
        };

        workflowData.ControllersToUpdate.Add( updateInfo );
      }
      return workflowData;
    }

    /// <summary>
    /// Runs inside the progress dialog. An exception from the update is logged with no controller
    /// and returned in the result's Error for OnExecute to check. Per-controller errors reach
    /// OnError through the callback.
    /// </summary>
    private ProgressResult RunUpdate( IProgressReporter progress )
    {
      var progressResult = new ProgressResult();
      try
      {
        var controllerHandling = Container.Create<DeviceControllerHandling>();
        controllerHandling.OnError = OnError;
        controllerHandling.UpdateControllers( workflowData, progress );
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
