/*
 * Builds the workflow for updating a single controller. Device info is taken from the caller or
 * built, the subclass's strategy picks a project, and these plus an update handler go into one
 * ControllerUpdateInformation. The command is shown only while a device controller is selected.
 * Its OnError adds user-facing messages before the base class's debug logging.
 */
using System;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.CellConfiguration.Commands
{
  public abstract class UpdateSingleDeviceControllerCommand : UpdateControllerCommand
  {
    protected UpdateSingleDeviceControllerCommand( IContainer container ) : base( container )
    {
    }

    public override CommandStates GetCommandState( object context, params object[] parameters )
    {
      if ( GetSelectedController() != null )
      {
        return CommandStates.Enabled;
      }
      return CommandStates.Hidden;
    }

    /// <summary>
    /// Out-of-date controllers get an exchange handler; all others get a merge handler.
    /// </summary>
    public virtual IUpdateHandler OnCreateUpdateHandler( IDeviceController controller )
    {
      if ( controller.IsOutOfDate )
      {
        return Container.Create<ExchangeUpdateHandler>();
      }
      return Container.Create<MergeUpdateHandler>();
    }

    protected override UpdateWorkflowData OnCreateWorkflowData( IDeviceController controller,
      BelneVel.Contracts.DeviceInfoService.DeviceInfo deviceInfo )
    {
      var deviceInfoParameter = deviceInfo;
      var deviceInfoBuilder = OnCreateDeviceInfoBuilder();
      // Device info supplied by the caller is used as is. Otherwise a null build result cancels
      // the run.
      if ( deviceInfo == null )
      {
        deviceInfoParameter = deviceInfoBuilder.BuildDeviceInfo( controller );
        if ( deviceInfoParameter == null )
        {
          return null;
        }
      }


      var projectInfoSelectionStrategy = OnCreateProjectInfoSelectionStrategy();
      var projectInfo = projectInfoSelectionStrategy.Select( deviceInfoParameter );

      // A null project also aborts the run; OnExecute treats null workflow data as nothing to do.
      if ( projectInfo == null )
      {
        return null;
      }

      var updateInfo = new ControllerUpdateInformation( controller, OnCreateUpdateHandler( controller ) )
      {
        DeviceInfoBuilder = deviceInfoBuilder,
        DeviceInfo = deviceInfoParameter,
        DownloadManager = OnCreateDownloadManager(),
        ProjectInfoSelectionStrategy = projectInfoSelectionStrategy,
        ProjectInfo = projectInfo
      };

      var workflowData = new UpdateWorkflowData {ControllersToUpdate = {updateInfo}};

      return workflowData;
    }

    protected override void OnError( Exception ex, IDeviceController controller )
    {
      var lex = ex as LocalizableException;

      if ( lex != null )
      {
        // Appends the controller's display name, or null, to the exception's own argument list, so
        // the localized message can name the device.
        lex.Error.MessageArguments.Add( controller == null ? null : controller.DisplayName );
        MessageLogger.AddError( lex );
      }
      else
      {
        // Errors that are not localizable get a generic message, with the controller passed along.
        MessageLogger.AddError( "UnkownErrorOnControllerUpdate", controller );
      }

      base.OnError( ex, controller );
    }
  }
}
