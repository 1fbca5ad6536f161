/*
 * Builds the tree views' edit command set lazily on the first read of Commands, and supplies
 * import and export filters for partial projects. Besides its own commands, it registers generic
 * Edit.Copy, Paste, Cut, Delete and Add commands that dispatch by the selected object's type. A
 * two-level table maps a lowercased command name and a type's full name to the command to run. The
 * table is filled first from configured command providers, then from this component's own commands
 * under System.Object. A type with no entry is resolved at lookup by walking its base types, and
 * the answer is cached. Services are fetched on first use and kept in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.PartialProjectHandler.ExportWizard;
using BelneVel.PartialProjectHandler.ImportWizard;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.TreeViews.Nodes.DocumentsView2;
using BelneVel.TreeViews.Nodes.HardwareView;
using BelneVel.TreeViews.Nodes.ProductView;

namespace BelneVel.TreeViews.EditCommands
{
  public class EditCommandsComponent : SyritiaComponent, IImportExportFactory
  {
    private Command[] commands;
    private IUIFramework2 uiFramework;
    private IObjectStore objectStore;
    private Syritia.Fdt.Container.ISyritiaFdtContainer syritiaFdtContainer;
    private Syritia.Fdt.Mediator.IFdtMediator2 fdtMediator2;

    /// <summary>
    /// These are kept in lower case because command names are lowercased before they are compared
    /// with this list.
    /// </summary>
    private static readonly IList<string> sharedEditCommandNames = new string[] {
      "edit.cut",
      "edit.copy",
      "edit.paste",
      "edit.delete",
      "edit.add"
    };
    /// <summary>
    /// Outer key is the lowercased command name; inner key is a type's full name, such as
    /// "System.Object". Each value is the command that handles that selection type.
    /// </summary>
    private IDictionary<string, IDictionary<string, Command>> sharedEditCommands;

    public override System.Collections.IEnumerable Commands
    {
      get
      {
        if (this.commands == null)
          this.InitializeCommands();
        return this.commands;
      }
    }

    private IUIFramework2 UIFramework
    {
      get
      {
        return this.uiFramework ?? (this.uiFramework = this.GetService(typeof (IUIFramework2)) as IUIFramework2);
      }
    }

    private IObjectStore ObjectStore
    {
      get
      {
        return this.objectStore ?? (this.objectStore = this.GetService(typeof (IObjectStore)) as IObjectStore);
      }
    }

    private Syritia.Fdt.Container.ISyritiaFdtContainer SyritiaFdtContainer
    {
      get
      {
        return this.syritiaFdtContainer ?? (this.syritiaFdtContainer = this.GetService(typeof (Syritia.Fdt.Container.ISyritiaFdtContainer)) as Syritia.Fdt.Container.ISyritiaFdtContainer);
      }
    }

    private Syritia.Fdt.Mediator.IFdtMediator2 FdtMediator2
    {
      get
      {
        return this.fdtMediator2 ?? (this.fdtMediator2 = this.GetService(typeof (Syritia.Fdt.Mediator.IFdtMediator2)) as Syritia.Fdt.Mediator.IFdtMediator2);
      }
    }

    public IEnumerable<IImportExportFilter> GetImportExportFilter()
    {
      // The import filter gets the selected object when it is a device controller, otherwise null.
      // A new list is built on every call.
      var parentController = this.UIFramework.GetSingleSelectedObject() as IDeviceController;

      return new List<IImportExportFilter>
      {
        new PartialExportFilter(this.ComponentFramework),
        new ImportPartialProjectFilter(this.ComponentFramework, new PartialProjectIntoProjectImporter(ObjectStore, FdtMediator2, SyritiaFdtContainer), parentController)
      };
    }

    /// <summary>
    /// Prefers the owner of the UI parent form. If the UI parent is not a form or has no owner, the
    /// UI parent itself is used when it is an IWin32Window, otherwise null.
    /// </summary>
    internal static IWin32Window GetMainUIParent(IUIFramework2 uiFramework)
    {
      Form window = null;
      var parentForm = uiFramework.UIParent as Form;
      if (parentForm != null)
      {
        window = parentForm.Owner;
      }
      var parent = window;
      return (parent ?? uiFramework.UIParent as IWin32Window);
    }

    private CommandStates GetResetConfigurationCommandState(object context, object[] parameters)
    {
      var extTool = UIFramework.GetSingleSelectedObject() as ExternalToolControllerNode.ToolWrapper;
      // Available only when the selection is a tool wrapper whose owner exists and reports that it
      // can reset.
      if (extTool == null || (extTool.Owner == null || !extTool.Owner.CanResetConfiguration()))
        return CommandStates.None;

      return CommandStates.Available;
    }

    private void InitializeCommands()
    {
      // The shared entries reuse the names of the concrete copy, paste, cut and add commands. They
      // are told apart because the own-command registration skips every SharedEditCommand.
      this.commands = new Command[]
      {
        new AtomsDeleteUICommand(this.Site),
        new EditCopyCommand(this.Site),
        new EditPasteCommand(this.Site),
        new EditCutCommand(this.Site),
        new AddWithFilterCommand(this.Site, "Edit.Add"),
        new SharedEditCommand("Edit.Copy", ExecuteSharedEditCommand, GetSharedEditCommandState),
        new SharedEditCommand("Edit.Paste", ExecuteSharedEditCommand, GetSharedEditCommandState),
        new SharedEditCommand("Edit.Cut", ExecuteSharedEditCommand, GetSharedEditCommandState),
        new SharedEditCommand("Edit.Delete", ExecuteSharedEditCommand, GetSharedEditCommandState),
        new AddExistingExternalFileCommand(this.Site, "Edit.AddExternalFile"),
        new SharedEditCommand("Edit.Add", ExecuteSharedEditCommand, GetSharedEditCommandState),
        new AddExternalFileToCatalog(this.Site),
        new AddNewFolderCommand(this.Site, "Edit.AddNewFolder"),
        new AddExistingFolderCommand(this.Site, "Edit.AddExistingFolder"),
        new AddRoboTeamCommand(this.Site, "Edit.AddRoboTeam"),
        new AddRobotsNetworkCommand(this.Site, "Edit.AddRobotsNetworkCommand"),
        new AddNewProductCommand(this.Site, "Edit.AddNewProduct"),
        new AddNewSubroutineCommand(this.Site, "Edit.AddNewSubroutine"),
        new ExportFolderCommand(this.Site, "Edit.ExportFolder"),
        new GlobalSyritiaCommand("Edit.ResetConfiguration", ResetConfiguration, GetResetConfigurationCommandState), 
        new ChangeHistoryCommand(UIFramework)
      };

      // This must run after the array is assigned. InitializeOwnSharedCommand reads Commands,
      // which would otherwise call InitializeCommands again.
      this.InitializeSharedCommands();
    }

    private void ResetConfiguration(object context, object[] parameters)
    {
      var toolController = UIFramework.GetSingleSelectedObject() as ExternalToolControllerNode.ToolWrapper;
      if (toolController?.Owner != null)
      {
        toolController.Owner.ResetConfiguration();
      }
    }

    private void ExecuteSharedEditCommand(object context, object[] parameters)
    {
      var command = GetSharedEditCommand(context);
      // The resolved command gets the focused window's context, or null when no window has focus,
      // instead of the command name it was dispatched with.
      command?.Execute(UIFramework.FocusedFrameworkWindow?.WindowContext, parameters);
    }

    private Command GetSharedEditCommand(object context)
    {
      try
      {
        // The context here is the shared command's name, passed in by SharedEditCommand, for
        // example "Edit.Copy", which becomes "edit.copy".
        var contextType = context as string;
        if (String.IsNullOrEmpty(contextType))
          return null;

        contextType = contextType.ToLowerInvariant();
        if (!sharedEditCommands.ContainsKey(contextType))
          return null;

        var selectedObject = UIFramework.GetSingleSelectedObject();
        if (selectedObject == null)
          return null;

        Type selectedType = selectedObject.GetType();
        var selectedTypeName = selectedType.FullName;
        // If the exact type has no entry, the base-type search fills one in, so the check below
        // usually succeeds on the second look.
        if (!sharedEditCommands[contextType].ContainsKey(selectedTypeName))
        {
          // look for more general command with same name.
          this.SearchBaseSharedEditCommand(contextType, selectedType);
        }

        if (sharedEditCommands[contextType].ContainsKey(selectedTypeName))
          return sharedEditCommands[contextType][selectedTypeName];
      }
      catch
      {
        // Any exception during lookup, including one from the base-type walk, is treated as having
        // no command to run.
        return null;
      }

      return null;
    }

    private CommandStates GetSharedEditCommandState(object context, object[] parameters)
    {
      var command = GetSharedEditCommand(context);
      if (command != null)
      {
        // When no window has focus, an empty string is passed as context.
        return command.GetCommandState(UIFramework.FocusedFrameworkWindow != null ? UIFramework.FocusedFrameworkWindow.WindowContext : string.Empty, parameters);
      }

      return CommandStates.None;
    }

    private void InitializeOwnSharedCommand(string selectionType)
    {
      foreach (Command command in this.Commands)
      {
        if (command is SharedEditCommand)
          continue;

        var commandName = command.OriginalName.ToLowerInvariant();
        if (sharedEditCommandNames.Contains(commandName))
        {
          // Registered under a single selection type, System.Object, so these commands act as the
          // fallback for any selection without a more specific entry.
          sharedEditCommands[commandName][selectionType] = command;
        }
      }
    }

    private void InitializeSharedCommand(ISyritiaCommandProvider commandProvider, string selectionType)
    {
      foreach (Command command in commandProvider.Commands)
      {
        var commandName = command.OriginalName.ToLowerInvariant();
        if (sharedEditCommandNames.Contains(commandName))
        {
          // A later provider with the same command name and selection type overwrites an earlier
          // one.
          sharedEditCommands[commandName][selectionType] = command;
        }
      }
    }

    private void InitializeSharedCommands()
    {
      // Every shared name gets an inner table up front, so lookups by a listed name never miss the
      // outer key.
      sharedEditCommands = new Dictionary<string, IDictionary<string, Command>>(sharedEditCommandNames.Count);
      foreach (var commandName in sharedEditCommandNames)
      {
        sharedEditCommands[commandName] = new Dictionary<string, Command>(3);
      }

      var sharedCommand = base.ConfigurationService.ReadConfiguration("BelneVel.EditCommands.SharedEditCommands") as SharedEditCommandConfiguration[];
      // Without configuration, only the empty tables exist. Even this component's own commands are
      // not registered, so every shared command stays unavailable.
      if (sharedCommand == null)
        return;
      
      foreach (var command in sharedCommand)
      {
        var commandService = AtomsServicesComponent.GetServiceFromComponent<ISyritiaCommandProvider>(this.ComponentFramework, command.ComponentName);
        // This component itself is skipped; its commands are added separately and last.
        if (commandService != null && commandService != this)
        {
          this.InitializeSharedCommand(commandService, command.SelectionType);
        }
      }

      // add shared commands of my own to the proper selection type (and all sub classes)
      this.InitializeOwnSharedCommand(typeof(object).FullName);
    }

    /// <summary>
    /// Walks up the class chain and stores the answer under every type visited. For Derived : Base
    /// : Object with only a System.Object entry, Base and Derived both end up mapped to that
    /// command. If even System.Object has no entry, the walk reaches a null base type and throws,
    /// which GetSharedEditCommand turns into null.
    /// </summary>
    private Command SearchBaseSharedEditCommand(string commandName, Type selectionType)
    {
      if (sharedEditCommands[commandName].ContainsKey(selectionType.FullName))
        return sharedEditCommands[commandName][selectionType.FullName];

      Command result = this.SearchBaseSharedEditCommand(commandName, selectionType.BaseType);
      sharedEditCommands[commandName][selectionType.FullName] = result;
      return result;
    }

    private class SharedEditCommand : GlobalSyritiaCommand
    {
      public SharedEditCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethodWithParams stateMethodWithParams)
        : base(originalName, executeMethodWithParams, stateMethodWithParams)
      {
      }

      /// <summary>
      /// The base state method is called with the command's own name as context, which routes to
      /// GetSharedEditCommandState. Any exception there reports the command as unavailable.
      /// </summary>
      public override CommandStates GetCommandState(object context, params object[] parameters)
      {
        try
        {
          return base.GetCommandState(this.OriginalName, parameters);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          return CommandStates.None;
        }
      }

      protected override void OnExecute(object context, params object[] parameters)
      {
        // the real context is ignored here (it contains the original name).
        base.OnExecute(this.OriginalName, parameters);
      }
    }
  }
}
