/*
 * Command handlers and their enable-state checks for a tools component. Each action takes a
 * context and parameters and reads the current selection or the active-device context from the UI
 * framework. It then opens a viewer or editor window, changes project data, or moves files between
 * the object store archive, the temp folder and the disk. Most actions have a paired
 * ...CommandState method that returns Enabled or Disabled from the same selection test, so the
 * action's cast normally succeeds. Most actions catch every exception and show its message in a
 * box captioned with the stack trace. Actions that write a file follow one order: pick the target
 * in a dialog, clear any read-only flag, delete the existing file, then write.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BelneVel.RuntimeTools.DtmChannelParameterEditor;
using BelneVel.RuntimeTools.DtmParameterEditor;

namespace BelneVel.RuntimeTools
{
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Net.NetworkInformation;

  using Syritia.Archive;
  using Syritia.Components;
  using Syritia.Fdt.Container;
  using Syritia.ObjectStore;
  using Syritia.UIFramework;

  using AtomsServicesInterfaces;

  using BelneVel.Atoms.Device;
  using BelneVel.Dtms.Common.Interfaces.Common;
  using BelneVel.Interfaces.ImportExportWizard;
  using BelneVel.RuntimeTools.DtmCatalogViewer;
  using BelneVel.RuntimeTools.DtmPlcToolAnnexEditor;

  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.AFApplicationCore;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.AtomsServices.CatalogServices;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.CoreUtil.IO.Compression.Zip;
  using BelneVel.CoreUtil.Reflection;
  using Atoms.PhysicalObject;
  using System.Net;
  using System.Runtime.InteropServices;
  using System.Xml.Linq;

  public partial class RuntimeToolsComponent : SyritiaComponent, IImportExportFactory, BelneVel.RuntimeTools.Interfaces.ISmartPadService, IServiceProvider
  {
    /// <summary>
    /// Adds a new external file built from an embedded XML template beside the selected external
    /// file. If the selection is not an ISelectedObject holding an IExternalFile, the method
    /// returns without doing anything.
    /// </summary>
    private void CreatePatch()
    {
      var selectedObject = this.UiFramework.SelectedObject as ISelectedObject;
      if (selectedObject == null)
      {
        return;
      }

      var externalFile = selectedObject.SelectedObject as IExternalFile;
      if (externalFile == null)
      {
        return;
      }

      // The template text is read from a resource embedded in this component's assembly and parsed
      // here, so malformed XML throws before any file is written.
      var patchTemplate =
          XDocument.Parse(ManifestResources.GetEmbeddedFileText(this.GetType().Assembly, "PatchesTemplate.xml"));

      // Path.GetTempFileName already returns a full path and creates an empty file, so Combine
      // yields that same path; Save then replaces the empty file's content with the template.
      var tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
      patchTemplate.Save(tempFilePath);

      var addExternalFileCommand =
          ObjectStore.GetService<ICommandProvider>().GetCommand<IAddExternalFileCommand>();
      // The manifest is assigned first because both the archive folder path and the display name
      // below are read from its ActionParameter. For a hypothetical ActionParameter of
      // "Config\Patches.xml", the display name becomes "Patches.xml".
      addExternalFileCommand.Manifest = CreateManifest(externalFile);
      addExternalFileCommand.ArchiveFolderPath = addExternalFileCommand.Manifest.ActionParameter;
      // The new file is attached to the same parent as the selected file, so it appears beside it.
      addExternalFileCommand.Parent = externalFile.Parent;
      addExternalFileCommand.OverwriteExisting = true;
      addExternalFileCommand.SourcePath = tempFilePath;
      addExternalFileCommand.DisplayName = Path.GetFileName(addExternalFileCommand.Manifest.ActionParameter);
      addExternalFileCommand.Execute();
    }

    /// <summary>
    /// Makes sure the first geometric state of the physical object lists the identifier as a
    /// compatible type. If the object has no geometric states, one is created, so at least one
    /// exists after this call. If the identifier is already present, its ConnectAutomatically flag
    /// is switched on. Otherwise a new entry is added with only the identifier set. Example: with
    /// entries {"A"}, a call with "B" adds "B", while a call with "A" whose flag is false sets the
    /// flag and adds nothing.
    /// </summary>
    internal static void SetCompatibilityMode(IPhysicalObject physicalObject, string identifier)
    {
      var geometricState = physicalObject.GeometricStates.Count > 0
                                ? physicalObject.GeometricStates[0]
                                : physicalObject.GeometricStates.AddNew();

      // Matching uses ordinal string equality, so "abc" and "ABC" count as different identifiers.
      var compatibleType = geometricState.CompatibleTypes.FirstOrDefault(ct => ct.Identifier == identifier);

      if (compatibleType != null)
      {
        if (compatibleType.ConnectAutomatically == false)
        {
          compatibleType.ConnectAutomatically = true;
        }
      }
      else
      {
        var newCompatibleType = geometricState.CompatibleTypes.AddNew();
        newCompatibleType.Identifier = identifier;
      }
    }

    /// <summary>
    /// Same rule as the physical-object overload, but it works directly on the frame reference's
    /// own compatible types with no geometric-state step.
    /// </summary>
    internal static void SetCompatibilityMode(IFrameReference frameReference, string identifier)
    {
      var compatibleType = frameReference.CompatibleTypes.FirstOrDefault(ct => ct.Identifier == identifier);

      if (compatibleType != null)
      {
        if (compatibleType.ConnectAutomatically == false)
        {
          compatibleType.ConnectAutomatically = true;
        }
      }
      else
      {
        var newCompatibleType = frameReference.CompatibleTypes.AddNew();
        newCompatibleType.Identifier = identifier;
      }
    }

    /// <summary>
    /// After a Yes to the confirmation box, deletes every file in the default solution directory
    /// whose name ends in ".wvs". Names are lower-cased before the check, so ".WVS" also matches.
    /// Only that directory is listed, not its subdirectories.
    /// </summary>
    private void DeleteAllProjects(object context, object[] parameters)
    {
      if (System.Windows.Forms.MessageBox.Show(CommonResourceService.GetString("RuntimeTools.DeleteAllProjectsQuestion"), CommonResourceService.GetString("RuntimeTools.DeleteAllProjects"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
      {
        return;
      }

      try
      {
        foreach (var file in Directory.GetFiles(this.ObjectStore.Configuration.DefaultSolutionDirectory).Where(file => file.ToLowerInvariant().EndsWith(".wvs")))
        {
          // Each deletion has its own try, so a file that cannot be deleted is skipped and the
          // rest are still removed. Only a failure to list the directory reaches the outer catch
          // and its message box.
          try
          {
            File.Delete(file);
          }
          catch (Exception)
          {
          }
        }
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Gathers device description files from every DTM in the current FDT project and saves them
    /// together as one zip archive at a location the user chooses.
    /// </summary>
    private void DeviceDescriptionExport(object context, object[] parameters)
    {
      try
      {
        var allFiles = new Dictionary<string, byte[]>();

        var project = this.FdtContainer.Project;
        if (project != null)
        {
          // Depth-first walk: the top-level DTM proxies seed the stack, and each popped proxy
          // pushes its DtmChildren, so nested DTMs at any depth are reached.
          var stack = new Stack<IDtmProxy>();
          foreach (var dtmProxy in project.Children.OfType<IDtmProxy>())
          {
            stack.Push(dtmProxy);
          }

          while (stack.Count != 0)
          {
            var currentDtmProxy = stack.Pop();

            foreach (var dtmProxy in currentDtmProxy.DtmChildren)
            {
              stack.Push(dtmProxy);
            }

            // Only DTMs whose encapsulated object implements IExportsDeviceDescription contribute.
            // Their files are fetched by index from 0 to GetNumberOfFiles() - 1, and an index for
            // which GetFile returns false is skipped.
            var currentExportsDeviceDescription = currentDtmProxy.EncapsulatedObject as IExportsDeviceDescription;
            if (currentExportsDeviceDescription != null)
            {
              var numberOfFiles = currentExportsDeviceDescription.GetNumberOfFiles();
              for (int i = 0; i < numberOfFiles; i++)
              {
                string fileName;
                byte[] fileContent;
                if (currentExportsDeviceDescription.GetFile(i, out fileName, out fileContent))
                {
                  // Names are compared ignoring case under the current culture, and the first file
                  // found wins. If one DTM yields "Device.xml" and a later one yields
                  // "DEVICE.XML", only the first content is kept. The check also keeps
                  // Dictionary.Add from throwing on an exact duplicate key.
                  if (!allFiles.Keys.Any(key => key.Equals(fileName, StringComparison.CurrentCultureIgnoreCase)))
                  {
                    allFiles.Add(fileName, fileContent);
                  }
                }
              }
            }
          }
        }

        // When no project is open or no files were found, the dialog still appears and the
        // directory that gets zipped is empty.
        var saveFileDialog = new System.Windows.Forms.SaveFileDialog { FileName = "DeviceDescriptions.zip", Title = "Device Description Export", Filter = "Zip File (*.zip)|*.zip" };
        if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
          return;
        }

        // A fresh GUID-named folder under the temp path keeps this export's files apart from other
        // runs. A key may contain a relative subpath, so its parent directories are created before
        // the file is written.
        var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(directory);
        foreach (var pair in allFiles)
        {
          var fullDirectory = Path.GetDirectoryName(Path.Combine(directory, pair.Key));
          if (fullDirectory != null && Directory.Exists(fullDirectory) == false)
          {
            Directory.CreateDirectory(fullDirectory);
          }

          using (var fileStream = new FileStream(Path.Combine(directory, pair.Key), FileMode.Create))
          {
            fileStream.Write(pair.Value, 0, pair.Value.Length);
            fileStream.Close();
          }
        }

        // An existing target is made writable and deleted first, so the archive is built where no
        // file exists.
        if (File.Exists(saveFileDialog.FileName))
        {
          var fileInfo = new FileInfo(saveFileDialog.FileName);
          if (fileInfo.IsReadOnly)
          {
            fileInfo.IsReadOnly = false;
          }

          File.Delete(saveFileDialog.FileName);
        }

        // AddDirectory takes the whole temp tree, so the archive layout follows the relative names
        // collected above. The temp folder is removed only after Save.
        using (var file = new ZipFile(saveFileDialog.FileName))
        {
          file.AddDirectory(directory);
          file.Save();
        }

        Directory.Delete(directory, true);
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Enabled only while the "BelneVel.ActiveDeviceController" context holds an IDeviceController.
    /// </summary>
    private CommandStates DeviceDescriptionExportCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value is IDeviceController ? CommandStates.Enabled : CommandStates.Disabled;
    }

    private void DtmCatalogViewer(object context, object[] parameters)
    {
      try
      {
        DtmCatalogWindow.Show(this.FdtContainer);
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates DtmCatalogViewerCommandState(object context, object[] parameters)
    {
      return this.FdtContainer != null ? CommandStates.Enabled : CommandStates.Disabled;
    }

    /// <summary>
    /// The cast relies on the state method having confirmed a single IDtmProxy selection. If that
    /// does not hold, the cast exception goes to the catch and is shown as a message.
    /// </summary>
    private void DtmChannelParameterEditor(object context, object[] parameters)
    {
      try
      {
        DtmChannelParameterWindow.Show((IDtmProxy)this.UiFramework.GetSingleSelectedObject());
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates DtmChannelParameterEditorCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetSingleSelectedObject() is IDtmProxy ? CommandStates.Enabled : CommandStates.Disabled;
    }

    private void DtmParameterEditor(object context, object[] parameters)
    {
      try
      {
        DtmParameterWindow.Show((IDtmProxy)this.UiFramework.GetSingleSelectedObject());
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates DtmParameterEditorCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetSingleSelectedObject() is IDtmProxy ? CommandStates.Enabled : CommandStates.Disabled;
    }


    private void DtmPlcToolAnnexEditor(object context, object[] parameters)
    {
      try
      {
        DtmPlcToolAnnexWindow.Show((IDtmProxy)this.UiFramework.GetSingleSelectedObject());
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates DtmPlcToolAnnexEditorCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetSingleSelectedObject() is IDtmProxy ? CommandStates.Enabled : CommandStates.Disabled;
    }

    private void DtmProxyInfo(object context, object[] parameters)
    {
      try
      {
        BelneVel.RuntimeTools.DtmProxyInfo.Show((IDtmProxy)this.UiFramework.GetSingleSelectedObject());
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates DtmProxyInfoCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetSingleSelectedObject() is IDtmProxy ? CommandStates.Enabled : CommandStates.Disabled;
    }

    /// <summary>
    /// This viewer has no state method here and opens on the FDT container, not on the selection.
    /// </summary>
    private void DtmRegistryViewer(object context, object[] parameters)
    {
      try
      {
        BelneVel.RuntimeTools.DtmRegistryViewer.DtmRegistryWindow.Show(this.FdtContainer);
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Copies the selected external file's archive content to a temporary file and opens the viewer
    /// on that copy, passing the file's archive folder path along with it. The copy is deleted
    /// after Show returns.
    /// </summary>
    private void EniViewer(object context, object[] parameters)
    {
      try
      {
        var externalFile = (IExternalFile)this.UiFramework.GetSingleSelectedObject();
        var archiveFile = externalFile.GetArchiveFile(this.ObjectStore);

        var temporaryFile = new FileInfo(Path.GetTempFileName());
        archiveFile.Copy(temporaryFile, false, true);

        BelneVel.RuntimeTools.EniViewer.EniViewerWindow.Show(temporaryFile.FullName, externalFile.ArchiveFolderPath);

        temporaryFile.Delete();
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates EniViewerCommandState(object context, object[] parameters)
    {
      return this.UiFramework.GetSingleSelectedObject() is IExternalFile ? CommandStates.Enabled : CommandStates.Disabled;
    }

    /// <summary>
    /// Marks the selected external file as excluded from code generation. Each null check ends the
    /// command silently: no SelectionObject, no single external file, or a clone that is not an
    /// ExternalFileManifest.
    /// </summary>
    private void ExcludeFromCodeGeneration(object context, object[] parameters)
    {
      var selection = this.UiFramework.SelectedObject as SelectionObject;
      if (selection == null)
      {
        return;
      }

      var externalFile = selection.GetSingleSelectedObject() as IExternalFile;
      if (externalFile == null)
      {
        return;
      }

      // The change is made on a clone, and the clone is then assigned back to Manifest. Without
      // that assignment, editing the clone alone would leave the file's manifest unchanged.
      var manifest = externalFile.Manifest.Clone() as ExternalFileManifest;
      if (manifest == null)
      {
        return;
      }

      manifest.AdditionType = ExternalFileAdditionType.ExcludeFromCodeGeneration;
      externalFile.Manifest = manifest;
    }

    /// <summary>
    /// Disabled once the manifest already has ExcludeFromCodeGeneration, so the command is offered
    /// only while the change would do something.
    /// </summary>
    private CommandStates ExcludeFromCodeGenerationCommandState(object context, object[] parameters)
    {
      var selection = this.UiFramework.SelectedObject as SelectionObject;
      if (selection == null)
      {
        return CommandStates.Disabled;
      }

      var externalFile = selection.GetSingleSelectedObject() as IExternalFile;
      if (externalFile == null)
      {
        return CommandStates.Disabled;
      }

      if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.ExcludeFromCodeGeneration)
      {
        return CommandStates.Disabled;      
      }
      return CommandStates.Enabled;
    }
    
    /// <summary>
    /// Builds a new RobotExchangeCommand from the component's IoC container on every call and
    /// passes context and parameters through unchanged. No exception is caught here.
    /// </summary>
    private void ExecuteRobotExchange(object context, object[] parameters)
    {
      (new RobotExchange.RobotExchangeCommand(this.IoCContainer)).Execute(context, parameters);
    }

    /// <summary>
    /// The target path is fixed to "ExportedCatalog.acz" on the current user's desktop, with no
    /// dialog. The closing message shows the full path used.
    /// </summary>
    private void ExportCatalogAsAcz(object context, object[] parameters)
    {
      var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ExportedCatalog.acz");

      ObjectStore.Solution.Deploy(path);

      System.Windows.Forms.MessageBox.Show("Catalog was exported to '" + path + "'.");
    }

    /// <summary>
    /// Exports the selected named domain objects into a catalog file the user picks. If the
    /// selection holds no INamedDomainObject, the command ends before any dialog appears.
    /// OverwritePrompt is off, so choosing an existing file brings no warning.
    /// </summary>
    private void ExportToCatalog(object context, object[] parameters)
    {
      var selectedDomainObjects = GetSelectedDomainObjects(UiFramework).OfType<BelneVel.Atoms.INamedDomainObject>().ToList();
      if (selectedDomainObjects.Count == 0)
      {
        return;
      }

      var saveFileDialog = new System.Windows.Forms.SaveFileDialog
                             {
                               Filter = "Catalog (*.afc)|*.afc",
                               OverwritePrompt = false,
                             };

      if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
      {
        return;
      }

      // The manager is resolved through this component's own IServiceProvider. A missing service
      // raises ServiceNotFoundException, which this method does not catch.
      var objectStoreManager = (IObjectStoreManager)this.GetService(typeof(IObjectStoreManager));
      if (objectStoreManager == null)
      {
        throw new ServiceNotFoundException("IObjectStoreManager");
      }

      var catalogExporter = new DomainObjectCatalogExporter(ObjectStore, objectStoreManager, saveFileDialog.FileName, true);
      catalogExporter.ExportDomainObjects(selectedDomainObjects);
    }

    /// <summary>
    /// Copies external files straight to a device's network share. The file list depends on the
    /// selection: a device controller gives its ExternalFiles, an archive folder gives every file
    /// in it and all its subfolders, and a single external file gives itself. Any other selection
    /// leaves the list empty, and the command ends.
    /// </summary>
    private void FastDeploy(object context, object[] parameters)
    {
      try
      {
        var singleSelectedObject = this.UiFramework.GetSingleSelectedObject();
        var externalFiles = new List<IExternalFile>();

        var deviceController = singleSelectedObject as IDeviceController;
        if (deviceController != null)
        {
          externalFiles.AddRange(deviceController.ExternalFiles);
        }
        else
        {
          var archiveFolder = singleSelectedObject as IArchiveFolder;
          if (archiveFolder != null)
          {
            // Breadth-first walk over the folders. Each archive file becomes an external file by
            // building an archive-file URI from its full name and looking it up through
            // AtomsServices.
            var queue = new Queue<IArchiveFolder>();
            queue.Enqueue(archiveFolder);

            while (queue.Count != 0)
            {
              var currentArchiveFolder = queue.Dequeue();

              foreach (var folder in currentArchiveFolder.Folders)
              {
                queue.Enqueue(folder);
              }

              externalFiles.AddRange(currentArchiveFolder.Files.Select(archiveFile => this.AtomsServices.GetExternalFile(ExternalFilesUtilities.CreateArchiveFileUri(archiveFile.FullName))));
            }
          }
          else
          {
            var externalFile = singleSelectedObject as IExternalFile;
            if (externalFile != null)
            {
              externalFiles.Add(externalFile);
            }
          }
        }

        if (externalFiles.Count == 0)
        {
          return;
        }

        // The target controller is found from the first file only, as the parent of its archive
        // folder, so every file in the list goes to that one controller.
        var uri = ExternalFilesUtilities.CreateArchiveFileUri(externalFiles[0].ArchiveFolderPath);
        var parent = (IDeviceController)this.AtomsServices.GetArchiveFileParent(uri);

        // The base address is pinged first. A reply with any status other than Success raises an
        // ArgumentException naming the address, which the outer catch then shows.
        var ping = new Ping();
        PingReply pingReply = ping.Send(parent.BaseAddress);
        if (pingReply != null && pingReply.Status != IPStatus.Success)
        {
          throw new ArgumentException(string.Format("Invalid BaseAddress: {0}", parent.BaseAddress));
        }

        if (pingReply == null)
        {
          return;
        }

        // The address in the ping reply forms the share path \\<address>\Roboter. A reverse DNS
        // lookup of that address supplies the host name used as the domain name if a connection
        // must be set up.
        IPHostEntry hostEntry = Dns.GetHostEntry(pingReply.Address);
        string directory = string.Format("\\\\{0}\\Roboter", pingReply.Address);
        try
        {
          // Listing the share is only a probe. If it succeeds, the existing access is used; on any
          // failure, a connection is set up with the stored credentials for the base address
          // before copying.
          Directory.GetFiles(directory);
        }
        catch
        {
          var credentials = SmartPadService.GetCredentials(parent.BaseAddress);

          // A null Ui2_local asks NetUseAdd for a connection without a local drive letter, and the
          // unchecked cast stores -1 as uint.MaxValue. Level 2 in the call matches this structure,
          // and a nonzero result is thrown as a Win32Exception carrying that code.
          var info = new UseInfo2
          {
            Ui2_local = null,
            Ui2_asg_type = unchecked((uint)-1),
            Ui2_remote = directory,
            Ui2_username = credentials.User,
            Ui2_password = credentials.Password,
            Ui2_domainname = hostEntry.HostName
          };

          uint errorCode;
          uint ret = NetUseAdd(null, 2, ref info, out errorCode);
          if (ret != 0)
          {
            throw new Win32Exception((int)ret);
          }
        }

        foreach (var externalFile in externalFiles)
        {
          // The manifest's ActionParameter gives the path on the share with every ':' turned into
          // '\'. For example, "A:B:file.xml" is written to "A\B\file.xml" under the share root.
          var fileInfo = new FileInfo(Path.Combine(directory, externalFile.Manifest.ActionParameter.Replace(':', '\\')));

          var archiveFile = externalFile.GetArchiveFile(this.ObjectStore);
          archiveFile.Copy(fileInfo, false, true);
        }
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private void FdtClearDtmCatalog(object context, object[] parameters)
    {
      try
      {
        // Both the DTM type list and the hash-key-to-proxy table are emptied before SaveCatalog,
        // so the saved catalog keeps no entries from either one.
        this.FdtContainer.DtmCatalog.DtmTypes.Clear();
        this.FdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.Clear();
        this.FdtContainer.SaveCatalog();
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates FdtClearDtmCatalogCommandState(object context, object[] parameters)
    {
      // The opposite of the device description export: disabled while an active device controller
      // is set, enabled otherwise.
      if (this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value is IDeviceController)
      {
        return CommandStates.Disabled;        
      }

      return CommandStates.Enabled;
    }

    private void FdtContainerEventLogger(object context, object[] parameters)
    {
      try
      {
        BelneVel.RuntimeTools.FdtContainerEventLogger.FdtContainerEventLoggerView.Show(this.FdtContainer);
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private CommandStates FdtContainerEventLoggerCommandState(object context, object[] parameters)
    {
      return this.FdtContainer != null ? CommandStates.Enabled : CommandStates.Disabled;
    }

    /// <summary>
    /// After confirmation, removes the file "Fdt.fdt" from the folder named exactly "Fdt"
    /// (case-sensitive) directly under the selected device controller's root path in the object
    /// store archive.
    /// </summary>
    private void FdtProjectDelete(object context, object[] parameters)
    {
      if (System.Windows.Forms.MessageBox.Show(CommonResourceService.GetString("RuntimeTools.FdtProjectDeleteQuestion"), CommonResourceService.GetString("RuntimeTools.FdtProjectDelete"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
      {
        return;
      }

      try
      {
        var deviceController = (IDeviceController)this.UiFramework.GetSingleSelectedObject();

        string rootPath;
        IArchiveFolder rootFolder;
        // The object store service also serves as the root archive folder. If it does not
        // implement IArchiveFolder, the command returns without any change.
        using (var objectStoreBase = (Syritia.ObjectStore.IObjectStore)this.GetService(typeof(Syritia.ObjectStore.IObjectStore)))
        {
          rootPath = ExternalFilesUtilities.GetRootPath(deviceController);
          rootFolder = objectStoreBase as IArchiveFolder;
        }

        if (rootFolder == null)
        {
          return;
        }

        // Only the first folder named "Fdt" is looked at, and a null result from the lookup leaves
        // the archive unchanged.
        var fdtFile = rootFolder.GetFolder(rootPath).Folders.Where(folder => "Fdt".Equals(folder.Name)).Select(folder => folder.GetFile("Fdt.fdt")).FirstOrDefault();

        if (fdtFile != null)
        {
          fdtFile.Remove();
        }
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Enabled only for a single selected device controller that is not the active one. When no
    /// controller is active, any selected controller qualifies.
    /// </summary>
    private CommandStates FdtProjectDeleteCommandState(object context, object[] parameters)
    {
      var deviceController = this.UiFramework.GetSingleSelectedObject() as IDeviceController;
      if (deviceController == null)
      {
        return CommandStates.Disabled;
      }

      var otherActiveDevice = this.UiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
      if (otherActiveDevice == null)
      {
        return CommandStates.Enabled;
      }

      if (otherActiveDevice.Equals(deviceController) == false)
      {
        return CommandStates.Enabled;
      }

      return CommandStates.Disabled;
    }

    /// <summary>
    /// Copies the same Fdt.fdt file that FdtProjectDelete removes into a .fdx file the user picks.
    /// The dialog and the deletion of any existing target happen before the selection is read, so a
    /// cancelled dialog touches nothing. When no Fdt.fdt is found, the chosen path ends up with no
    /// file.
    /// </summary>
    private void FdtProjectExport(object context, object[] parameters)
    {
      try
      {
        var saveFileDialog = new System.Windows.Forms.SaveFileDialog { Title = "Fdt Project Export", Filter = "FieldDeviceXplorer-Projekt (*.fdx)|*.fdx" };
        if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
          return;
        }

        if (File.Exists(saveFileDialog.FileName))
        {
          var fileInfo = new FileInfo(saveFileDialog.FileName);
          if (fileInfo.IsReadOnly)
          {
            fileInfo.IsReadOnly = false;
          }

          File.Delete(saveFileDialog.FileName);
        }

        var deviceController = (IDeviceController)this.UiFramework.GetSingleSelectedObject();

        string rootPath;
        IArchiveFolder rootFolder;
        using (var objectStoreBase = (Syritia.ObjectStore.IObjectStore)this.GetService(typeof(Syritia.ObjectStore.IObjectStore)))
        {
          rootPath = ExternalFilesUtilities.GetRootPath(deviceController);
          rootFolder = objectStoreBase as IArchiveFolder;
        }

        if (rootFolder == null)
        {
          return;
        }

        var fdtFile = rootFolder.GetFolder(rootPath).Folders.Where(folder => "Fdt".Equals(folder.Name)).Select(folder => folder.GetFile("Fdt.fdt")).FirstOrDefault();

        if (fdtFile != null)
        {
          fdtFile.Copy(new FileInfo(saveFileDialog.FileName), false, true);
        }
      }
      catch (Exception exception)
      {
        System.Windows.Forms.MessageBox.Show(exception.Message, exception.StackTrace, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }
  }
}
