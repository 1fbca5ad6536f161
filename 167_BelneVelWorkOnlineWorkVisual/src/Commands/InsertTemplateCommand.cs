/*
 * Inserts the files of a user-chosen template into a repository directory. The command is enabled
 * only when exactly one node is selected, that node or its parent is an accessible directory, and
 * no debugger is attached. Execution builds an InsertionContext from the repository's active
 * connection, shows the template dialog, derives a free module name and writes each template file.
 * IO failures are logged and shown in an error message box. The context's list of existing KRL
 * module names is filled later by a callback that the KRL model calls when it has loaded.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl2.Contracts;
using BelneVel.Templates;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.WorkOnlineWorkVisual.Properties;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
  public class InsertTemplateCommand : TreeNodeCommand
  {
    public InsertTemplateCommand(WorkOnlineWorkVisualComponent component) : base(component)
    {
      OriginalName = "Edit.Add";
    }

    /// <summary>
    /// Two passes over one materialised file list. The first checks every target path and throws
    /// InvalidOperationException if any already exists, so a collision is found before anything is
    /// written. The second pass writes each file's content, generated for moduleName, as UTF-8.
    /// </summary>
    internal static void InsertTemplate(string fullPath, string moduleName, ITemplate template)
    {
      var templateFiles = template.GetFiles().ToList();

      foreach (ITemplateFile templateFile in templateFiles)
      {
        string targetTemplateName = templateFile.GetFileName(moduleName);
        string targetPath = Path.Combine(fullPath, targetTemplateName);

        if (File.Exists(targetPath))
          throw new InvalidOperationException($"File {targetPath} already exists.");
      }

      foreach (ITemplateFile templateFile in templateFiles)
      {
        string targetTemplateName = templateFile.GetFileName(moduleName);
        string targetPath = Path.Combine(fullPath, targetTemplateName);
        string source = templateFile.GetContent(moduleName);
        File.WriteAllText(targetPath, source, Encoding.UTF8);
      }
    }

    protected override CommandStates GetCommandStateOverride(object context, params object[] parameters)
    {
      // Uses the same selection rule as GetSelectedItem, so the command is enabled exactly when
      // execution can find a directory.
      if (RepositoryTree == null)
        return CommandStates.None;
      // An empty selection and a multi-selection both disable the command.
      if (RepositoryTree.SelectedNodes.Count() != 1)
        return CommandStates.None;

      var node = RepositoryTree.SelectedNode as ExistingDirectoryViewModel;
      if (node == null)
      {
        if (RepositoryTree.SelectedNode == null)
          return CommandStates.None;
        node = RepositoryTree.SelectedNode.Parent as ExistingDirectoryViewModel;
      }

      if (node == null || !node.IsAccessible)
        return CommandStates.None;

      // Inserting files is blocked while a debugger is attached.
      if (IsDebuggerAttached())
        return CommandStates.None;

      return CommandStates.Enabled;
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      // Each early return below (no tree, no ITemplateManager service, no directory, no context,
      // cancelled dialog) exits silently without a message.
      if (RepositoryTree == null)
        return;

      var templateRepository = (ITemplateManager)Component.GetService(typeof(ITemplateManager));

      if (templateRepository == null)
        return;

      IDirectory directory = GetSelectedItem();
      if (directory == null)
        return;

      var path = directory.FullPath;

      // A null context means the repository has no usable active connection, and nothing is
      // inserted.
      var insertionContext = CreateInsertionContext(directory);
      if (insertionContext == null)
        return;

      ITemplate chosenTemplate;
      string userName;
      if (!ChooseTemplateFromDialog(templateRepository, insertionContext, out chosenTemplate, out userName))
        return;

      try
      {
        // The module name is derived from the name the user entered, the target path, the
        // template's files and the context's validation target. InsertTemplate then uses it for
        // every file name.
        string moduleName = ModuleNameFinder.FindFreeModuleName(
                                                                userName,
                                                                path,
                                                                chosenTemplate.GetFiles(),
                                                                insertionContext.TemplateCreationValidation);
        InsertTemplate(path, moduleName, chosenTemplate);
      }
      catch (IOException ioException)
      {
        Component.TraceLogger.Error(
                                    $"Reading template {chosenTemplate.DisplayName} or writing template to path {path} failed.");
        Component.TraceLogger.Error(ioException.ToString());
        string errorOutput = string.Format(Resources.InsertTemplateCommand_TemplateCreationFailed,
                                           chosenTemplate.DisplayName, path);
        Component.WorkOnlineFactory.CreateMessageBox().Show(errorOutput, MessageType.Error);
      }
    }

    /// <summary>
    /// Returns true only when the dialog's nullable result is true. A false or null result sets
    /// both out values to null.
    /// </summary>
    private bool ChooseTemplateFromDialog(ITemplateManager templateManager,
                                          InsertionContext context,
                                          out ITemplate template, out string userName)
    {
      bool isSuccesful;
      var templateManagerDialog = new TemplateManagerDialog(templateManager, Translate, context);
      var returnState = TheApplication.ShowWpfDialog(templateManagerDialog);
      if (returnState.GetValueOrDefault(false))
      {
        template = templateManagerDialog.ChosenTemplate;
        userName = templateManagerDialog.UserName;
        isSuccesful = true;
      }
      else
      {
        userName = null;
        template = null;
        isSuccesful = false;
      }
      return isSuccesful;
    }

    /// <summary>
    /// Returns null when the repository has no IConnectionManager, has no active target, or has a
    /// KRC target without DeviceInfo. A non-KRC target yields a context without controller fields.
    /// </summary>
    private InsertionContext CreateInsertionContext(IDirectory directory)
    {
      var connectionService =
        (IConnectionManager)directory.Repository.GetService(typeof(IConnectionManager));
      if (connectionService == null)
        return null;
      var connectionTarget = connectionService.GetActiveConnectionTarget();
      if (connectionTarget == null)
        return null;

      var context = new InsertionContext();
      context.InsertionPath = Path.GetFullPath(directory.FullPath);
      var model = Component.GetServiceSafe<IKrlModelManager>().GetModel(context.InsertionPath);
      // ModuleLoaded casts TemplateCreationValidation back to FileSystemTarget. This assignment
      // must therefore come before the callback is registered.
      context.TemplateCreationValidation = new FileSystemTarget();
      model.RegisterLoadedCallback(ModuleLoaded, context);
        // Here we will be informed after model is loaded, that we can read it ;-)

      var krcTarget = connectionTarget as KrcConnectionTarget;
      if (krcTarget == null)
        return context;
      // no controller connection => no controller properties
      var krc = krcTarget.DeviceInfo;
      if (krc == null)
        return null;
      context.ControllerId = krc.Id;
      context.BaseAddress = krc.BaseAddress;
      context.ControllerType = krc.Type;
      // A missing or unparsable firmware string becomes 0.0.0.0.
      context.ControllerVersion = GetVersion(krc);
      return context;
    }

    private IDirectory GetSelectedItem()
    {
      // A selected file falls back to its parent directory. A node that is neither a directory nor
      // has a directory parent gives null.
      var selectedDirectory = RepositoryTree.SelectedNode as ExistingDirectoryViewModel;
      if (selectedDirectory == null)
      {
        if (RepositoryTree.SelectedNode == null)
          return null;
        selectedDirectory = RepositoryTree.SelectedNode.Parent as ExistingDirectoryViewModel;
      }

      if (selectedDirectory == null)
        return null;

      // Expands the chosen directory node in the tree as a side effect.
      selectedDirectory.IsExpanded = true;
      return selectedDirectory.Directory;
    }

    private Version GetVersion(FullDeviceInfo deviceInfo)
    {
      // Strips leading 'V' or 'v' before parsing, so "V8.6.3" becomes 8.6.3.
      Version version = new Version(0, 0, 0, 0);
      if (deviceInfo == null || deviceInfo.FirmwareVersion == null)
        return version;
      if (!Version.TryParse(deviceInfo.FirmwareVersion.TrimStart('V', 'v'), out version))
        version = new Version(0, 0, 0, 0);
      return version;
    }

    /// <summary>
    /// Callback registered in CreateInsertionContext; the context arrives as the state object.
    /// </summary>
    private void ModuleLoaded(ILazyLoadingModel lazyLoadingModel, object context)
    {
      var insertionContext = context as InsertionContext;
      if (insertionContext == null)
        return;

      var fileSystemTarget = insertionContext.TemplateCreationValidation as FileSystemTarget;
      if (fileSystemTarget == null)
        return;

      // Replaces the validation target's list with the names of all modules in the loaded model.
      fileSystemTarget.KrlModuleNames =
        lazyLoadingModel.Model.Modules.ToList().Select(m => m.Name).ToList();
    }

    /// <summary>
    /// Returns the resource string for the key. An empty key, or a key without a non-empty
    /// resource, returns the key itself.
    /// </summary>
    private string Translate(string resourceKey)
    {
      if (string.IsNullOrEmpty(resourceKey))
        return resourceKey;

      var name = Component.CommonResourceService.GetString(resourceKey);
      if (!string.IsNullOrEmpty(name))
        return name;

      return resourceKey;
    }
  }
}
