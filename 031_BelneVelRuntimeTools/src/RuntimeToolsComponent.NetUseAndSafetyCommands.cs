/*
 * Supplies developer and diagnostic commands for the runtime tools component: MD5 hash handling on
 * external files, safety configuration deletion and XML export, out-of-date flags on device
 * controllers, owner and watch inspectors, project history, motor expression tracing and action
 * parameter validation. Most commands read the UI selection through UiFramework, act on one domain
 * object, and report any exception in a Windows Forms message box. The ...CommandState methods
 * decide whether the matching commands are enabled. RegisterDependencies fills a dependency
 * container with the robot exchange and feature flag services. UseInfo2 is a native-layout record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Forms;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ProjectHistory;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.FeatureFlags;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.Dtms.Common.Xml.Ldb;
using BelneVel.Dtms.Common.Xml.Kdml;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.ProjectGenerator;
using BelneVel.RuntimeTools.FeatureFlagDialog;
using BelneVel.RuntimeTools.Interfaces;
using BelneVel.RuntimeTools.ProjectHistory;
using BelneVel.RuntimeTools.RobotExchange;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard;
using BelneVel.RuntimeTools.WatchEditor;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.WorkVisualCommonUI;


using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using Syritia.UIFramework;

using MessageBox = System.Windows.Forms.MessageBox;

namespace BelneVel.RuntimeTools
{
  public partial class RuntimeToolsComponent : SyritiaComponent, IImportExportFactory, ISmartPadService, IServiceProvider
  {
    /// <summary>
    /// Sequential layout with Unicode strings marshals the fields in the order they are declared,
    /// so reordering, adding or retyping a field changes the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct UseInfo2
    {
      public string Ui2_local;
      public string Ui2_remote;
      public string Ui2_password;
      public uint Ui2_status;
      public uint Ui2_asg_type;
      public uint Ui2_refcount;
      public uint Ui2_usecount;
      public string Ui2_username;
      public string Ui2_domainname;
    }

    /// <summary>
    /// Maps each robot exchange interface to its concrete type. The feature flag activation service
    /// is registered as an instance built with this component rather than as a type.
    /// </summary>
    private void RegisterDependencies(IContainer container)
    {
      container.Register<RobotExchangeWizard, RobotExchangeWizard>();
      container.Register<IRobotExchangeSerialNumber, SerialNumberConverterServiceMock>();
      container.Register<IRobotExchangeTemplateService, RobotExchangeTemplateService>();
      container.Register<IRobotExchangeLogic, RobotExchangeLogic>();
      container.Register<IFileSystemAccess, FileSystemAccess>();
      container.Register<IRobotExchangeConfiguration, RobotExchangeConfiguration>();
      container.Register<IRobotExchangeUserConfig, RobotExchangeUserConfig>();
      container.Register<IFacadeFactory, FacadeFactory>();
      // This entry is an instance, so the container hands out this one object, which holds a
      // reference to the component.
      container.Register(typeof(IFeatureFlagActivationService),
        new FeatureFlagActivationService(this));
    }

    private void RemoveMd5(object context, object[] parameters)
    {
      // The hard cast fails if the selection is empty or is not an IExternalFile. The catch then
      // reports the error, with the message as the text and the stack trace as the caption.
      try
      {
        var externalFile = (IExternalFile)this.UiFramework.GetSingleSelectedObject();
        externalFile.RemoveMD5Hash();
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, e.StackTrace,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void SafetyConfigDelete(object context, object[] parameters)
    {
      // Falls back to the active controller when the selection is empty or is not a device
      // controller.
      var deviceController = this.UiFramework.GetSingleSelectedObject() as IDeviceController ?? ActiveDeviceController;

      var handlingComponent = (SafetyConfigHandlingComponent)this.ComponentFramework.GetComponent("BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent");

      // When the editor is open, its view models are cleaned up before the project they belong to
      // is deleted.
      if (handlingComponent.IsEditorOpen)
      {
        handlingComponent.CleanupViewModels();
      }

      // The mediator is always closed, whether or not a project existed in the object store.
      var mediator = handlingComponent.WorkVisualFactory.CreateMediator(deviceController);
      if (mediator.ExistsProjectInObjectStore)
      {
        mediator.DeleteProjectInRepository();
      }
      mediator.Close();
    }

    private void SafetyConfigXmlExport(object context, object[] parameters)
    {
      var dlg = new SaveFileDialog();
      dlg.DefaultExt = "xml";
      dlg.InitialDirectory = ApplicationPaths.UserDataPath;
      dlg.Filter = "XML File (*.xml)|*.xml";
      // Cancelling the dialog returns before any selection or safety component is touched.
      if (dlg.ShowDialog() != DialogResult.OK)
      {
        return;
      }

      var deviceController = this.UiFramework.GetSingleSelectedObject() as IDeviceController ?? ActiveDeviceController;

      var handlingComponent = (SafetyConfigHandlingComponent)this.ComponentFramework.GetComponent("BelneVel.SafetyConfig.WorkVisualImpl.SafetyConfigWorkVisualComponent");

      // Loads the configuration only when no view model is current. The loaded configuration may
      // still be missing, so the next check tests for null again.
      if (handlingComponent.CurrentViewModel == null)
      {
        handlingComponent.GetSafetyConfiguration(deviceController);
      }

      // The export happens only in the Ok state. Otherwise nothing is written and the user gets no
      // message.
      if (handlingComponent.CurrentViewModel != null && handlingComponent.CurrentViewModel.State == SafetyConfigState.Ok)
      {
        handlingComponent.CurrentViewModel.ExportXmlParameterFile(dlg.FileName);
      }
    }

    private void SaveMd5(object context, object[] parameters)
    {
      try
      {
        var externalFile = (IExternalFile)this.UiFramework.GetSingleSelectedObject();
        externalFile.SaveMD5Hash();
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, e.StackTrace,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Acts only when exactly one domain object is selected and it is a device controller. Any
    /// other selection returns without a change.
    /// </summary>
    private void SetOutOfDate(bool outOfDate)
    {
      var selectedObjects = GetSelectedDomainObjects(this.UiFramework);
      if (selectedObjects.Count != 1)
      {
        return;
      }

      var deviceController = selectedObjects.First() as IDeviceController;
      if (deviceController == null)
      {
        return;
      }
      // The flag is set inside an object store transaction on the controller, and EndUpdate is
      // called before the using block disposes the transaction.
      using (var osTrans = new OsTrans(deviceController))
      {
        deviceController.IsOutOfDate = outOfDate;

        osTrans.EndUpdate();
      }
    }

    private void ShowFeatureFlagSelector()
    {
      TheApplication.ShowWpfDialog(
        new FeatureFlagSelector(FeatureFlagManager, DialogManager, CommonResourceService, TheApplicationService));
    }

    /// <summary>
    /// The frame reference check and the TCP reference check are independent. A selection holding
    /// both kinds of object shows two message boxes, one after the other.
    /// </summary>
    private void ShowOwner()
    {
      var frameReference =
        GetSelectedDomainObjects(this.UiFramework).OfType<IFrameReference>().FirstOrDefault();
      if (frameReference != null)
      {
        var text = new StringBuilder();
        text.AppendLine("PhysicalObject                            =   " + GetOwner(frameReference.PhysicalObject));
        text.AppendLine("GeometricFrame                         =   " + frameReference.GeometricFrame);
        // A null GeometricFrame is reported as text instead of being dereferenced.
        text.AppendLine("GeometricFrame.PhysicalObject =   " + 
          (frameReference.GeometricFrame == null
            ? "GeometricFrame is null"
            : GetOwner(frameReference.GeometricFrame.PhysicalObject)));

        LandaliaMessageBox.Show(text.ToString(), string.Format("Info for {0}", frameReference.DefaultName()),
          MessageBoxButton.OK, MessageBoxImage.Information);
      }
      var tcpReference =
        GetSelectedDomainObjects(this.UiFramework).OfType<ITcpReference>().FirstOrDefault();
      if (tcpReference != null)
      {
        var text = new StringBuilder();
        text.AppendLine("PhysicalObject          =   " + GetOwner(tcpReference.PhysicalObject));
        text.AppendLine("Tcp                            =   " + tcpReference.Tcp);
        // A null Tcp is reported as text in the same way.
        text.AppendLine("Tcp.PhysicalObject    =   " +
                        (tcpReference.Tcp == null ? "Tcp is null" : GetOwner(tcpReference.Tcp.PhysicalObject)));
        LandaliaMessageBox.Show(text.ToString(), string.Format("Info for {0}", tcpReference.DefaultName()),
              MessageBoxButton.OK, MessageBoxImage.Information);
      }
    }

    private void ShowProjectHistory()
    {
      // The view model reads the project history service when the view is opened.
      var historyViewModel = new ProjectHistoryViewModel(ComponentFramework.GetService<IProjectHistory>());
      var historyView = new ProjectHistoryView { DataContext = historyViewModel };

      var frame = UiFramework.OpenEditorWindow("ProjectHistory", historyView);
      frame.Caption = "Project history";
      frame.IconName = "History";
      // EndInit is called after Caption and IconName are set, so the frame is finished with its
      // final title and icon.
      frame.EndInit();
    }

    private void SignalProviderWatchWindow(object context, object[] parameters)
    {
      try
      {
        // The three lists run in parallel: entry i of each describes the same provider. A provider
        // shown as "Axis" with system name "Ax1" produces "Axis (Ax1)", its object, and the
        // ISignalProvider type.
        var names = new List<string>();
        var objects = new List<object>();
        var types = new List<Type>();
        foreach (var signalProvider in this.SignalConnectionService.SignalProviders)
        {
          names.Add(string.Format(CultureInfo.InvariantCulture, "{0} ({1})", signalProvider.DisplayName, signalProvider.SystemName));
          objects.Add(signalProvider);
          types.Add(typeof(ISignalProvider));
        }
        WatchWindow.Show("Signal Provider Watch Window", names, objects, types);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, e.StackTrace,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void TraceMotorExpressions()
    {
      // Without a catalog service the command does nothing.
      if ((this.GetService(typeof(ICatalogService)) as ICatalogService) == null)
      {
        return;
      }
      // Each call builds a new container over ComponentFramework, and the tracer is resolved from
      // it.
      var container = new Container(ComponentFramework);
      var tracer = container.Create<MotorExtpressionTracer>();
      tracer.Trace();
    }

    /// <summary>
    /// Logs one InvalidActionParameter error for each external file whose manifest ActionParameter
    /// contains "/". Files on the cell are checked first, then each device controller's files.
    /// </summary>
    private void ValidateActionParameter(object context, object[] parameters)
    {
      try
      {
        // A null TheCell or a null ActionParameter throws here. The catch below turns that into a
        // message box.
        foreach (var externalFile in AtomsServices.TheCell.ExternalFiles.Where(externalFile => externalFile.Manifest.ActionParameter.Contains("/")))
        {
          var id = "InvalidActionParameter";
          var scope = "General";
          // Cell-level errors name the cell. Errors in the controller loop below name the device
          // controller instead.
          var args = new object[] { AtomsServices.TheCell.DisplayName, externalFile.Manifest.ActionParameter };
          MessageLogger.WriteError(scope, id, "BelneVel.RuntimeTools", args);
        }

        foreach (var deviceController in AtomsServices.TheCell.DeviceControllers)
        {
          foreach (var externalFile in deviceController.ExternalFiles.Where(externalFile => externalFile.Manifest.ActionParameter.Contains("/")))
          {
            MessageLogger.WriteError("General", "InvalidActionParameter", "BelneVel.RuntimeTools", deviceController.DisplayName, externalFile.Manifest.ActionParameter);
          }
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, e.StackTrace,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private CommandStates ValidateActionParameterCommandState(object context, object[] parameters)
    {
      // Enabled only while a cell exists, which matches ValidateActionParameter's reliance on
      // TheCell.
      if (AtomsServices.TheCell != null)
      {
        return CommandStates.Enabled;
      }
      return CommandStates.Disabled;
    }

    private void WatchEditor(object context, object[] parameters)
    {
      try
      {
        var singleObject = this.UiFramework.GetSingleSelectedObject();
        var namedSingleObject = singleObject as INamedDomainObject;
        // Objects that are not INamedDomainObject get the fixed title "SingleSelectedObject". With
        // no selection, GetType throws and the error is reported.
        WatchWindow.Show(namedSingleObject == null ? "SingleSelectedObject" : namedSingleObject.DisplayName, singleObject, singleObject.GetType());
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, e.StackTrace,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private CommandStates WatchEditorCommandState(object context, object[] parameters)
    {
      if (this.UiFramework.GetSingleSelectedObject() != null)
      {
        return CommandStates.Enabled;
      }
      return CommandStates.Disabled;
    }

    /// <summary>
    /// Enabled only while the object store solution is open.
    /// </summary>
    private CommandStates SolutionOpenCommandState() { return ObjectStore.Solution.IsOpen ? CommandStates.Enabled : CommandStates.Disabled; }

    private void ResetOutOfDate() { SetOutOfDate(false); }

    private void MarkOutOfDate() { SetOutOfDate(true); }

    private CommandStates CellOrDeviceControllerSelectedCommandState()
    {
      // The command is only enabled when exactly one object is selected.
      var cellExists = this.GetSelectedDomainObjects().Count() == 1 && this.GetSelectedDomainObjects().Single() is ICell;
      // Because && short-circuits, Single is reached only after Count is 1. Each check enumerates
      // the selection again.
      var deviceControllerExists = this.GetSelectedDomainObjects().Count() == 1 && this.GetSelectedDomainObjects().Single() is IDeviceController;
      return cellExists || deviceControllerExists ? CommandStates.Enabled : CommandStates.Disabled;
    }
  }
}
