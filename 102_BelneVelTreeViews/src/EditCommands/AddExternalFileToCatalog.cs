/*
 * Implements an edit command that lets the user pick up to 200 files and bundles them into one new
 * template, which is added to the solution's working catalog. OnExecute gets the object store and
 * UI framework from the site and wraps the work in a transaction. The transaction is committed on
 * success and rolled back on any exception. AddExternalFile shows the file dialog and builds the
 * template. For each chosen file it sets up and runs the same add-external-file command instance,
 * then adds the created file to the template. All of this happens between BeginUpdate and
 * EndUpdate on the folder's archive.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;

namespace BelneVel.TreeViews.EditCommands
{
  internal class AddExternalFileToCatalog : Command
  {
    private static void AddExternalFile(IUIFramework2 uiFramework, IObjectStore objectStore)
    {
      var externalFilesParent = objectStore as IArchiveFolder;
      // If the object store is not an archive folder, nothing is shown to the user; the failure is
      // only traced and the method returns before the dialog opens.
      if (externalFilesParent == null)
      {
        Trace.WriteLine("ErrorAddingFileInternal");
        return;
      }

      var openDlgFile = new OpenFileDialog
      {
        Multiselect = true,
        CheckPathExists = false,
        CheckFileExists = false,
        Title = "Add external file"
      };
      // Setting Cancel in FileOk keeps the dialog open. With 201 selected files the error box
      // appears and the user must reduce the selection. A sender that is not an OpenFileDialog is
      // also rejected.
      openDlgFile.FileOk += (sender, cancelEventArgs) =>
      {
        // ensure max 200 files are chosen
        var dialog = sender as OpenFileDialog;
        if (dialog != null && dialog.FileNames.Length <= 200)
          return;

        cancelEventArgs.Cancel = true;
        MessageBox.Show(TheApplication.MainUIParent, string.Format("Too many files. Max {0}", 200), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      };

      // Any result other than OK returns before a template is created, so cancelling leaves the
      // catalog untouched.
      if (openDlgFile.ShowDialog(EditCommandsComponent.GetMainUIParent(uiFramework)) != System.Windows.Forms.DialogResult.OK)
        return;

      var template = objectStore.DomainObjectManager.CreateDomainObject(typeof(ITemplateDescription)) as ITemplateDescription;
      template.Manifest = new TemplateManifest();

      // One command instance is reused for every file; each iteration overwrites all the
      // properties it relies on before calling Execute.
      var addCommand = objectStore.GetService<ICommandProvider>().GetCommand<IAddExternalFileCommand>(objectStore);

      try
      {
        externalFilesParent.Archive.BeginUpdate();
        foreach (string srcFileName in openDlgFile.FileNames)
        {
          try
          {
            FileInfo srcFile = new FileInfo(srcFileName);

            addCommand.SourcePath = srcFileName;

            // The comparison ignores case, so ".SRC" also counts as a KRL file.
            bool isKrlFile = IsKrlFileExtension(srcFile.Extension);

            // KRL files get the GeneralData element type and a target under the robot path, for
            // example "Main.src" becomes "KRC:\R1\Main.src". Any other file, such as "notes.txt",
            // becomes "C:\KRC\ROBOTER\notes.txt" with GeneralElement.
            addCommand.Manifest = new ExternalFileManifest
            {
              ElementType = isKrlFile ? KrcElementType.GeneralData.ToString() : KrcElementType.GeneralElement.ToString(),
              PostAction = String.Empty,
              PreAction = String.Empty,
              ActionParameter =
                isKrlFile
                  ? "KRC:\\R1\\" + srcFile.Name
                  : "C:\\KRC\\ROBOTER\\" + srcFile.Name
            };

            // The stored name is random but keeps the source extension in lower case. For example,
            // "Prog.SRC" is stored under a random name ending in ".src", so two sources with the
            // same file name do not collide in the archive.
            addCommand.ArchiveFolderPath = Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(srcFileName).ToLower());
            addCommand.OverwriteExisting = true;
            addCommand.Execute();
            template.Files.Add(addCommand.CreatedFile);
            // The created file is first attached to the template, then Remove is called on the
            // command's created file.
            addCommand.CreatedFile.Remove();
          }
          catch (OutOfMemoryException e)
          {
            // report exception in log file
            DebugLogger.WriteError(e);
            // Out-of-memory and invalid-operation failures stop the loop. Files already processed
            // stay in the template, and the template is still added to the catalog below.
            break;
          }
          catch (InvalidOperationException e)
          {
            // report exception in log file
            DebugLogger.WriteError(e);
            break;
          }
          catch (Exception ex)
          {
            // Any other failure is logged and only this file is skipped; the loop continues with
            // the next one.
            DebugLogger.WriteError(ex);
          }
        }

        // The template is added even if no file made it in, for example when the first file hit a
        // loop-ending exception.
        objectStore.Solution.WorkingCatalog.Add(template);
      }
      finally
      {
        // EndUpdate runs even when an exception escapes, so BeginUpdate is always balanced.
        externalFilesParent.Archive.EndUpdate();
      }

      // Reached only on normal completion, not after an early return or an escaping exception.
      uiFramework.StatusText = "Ready";
    }

    /// <summary>
    /// FileInfo.Extension includes the leading dot, so the comparisons include it too. A file
    /// without an extension yields an empty string and is not treated as KRL.
    /// </summary>
    private static bool IsKrlFileExtension(string extension)
    {
      extension = extension.ToLowerInvariant();
      return (extension == ".src" || extension == ".sub" || 
              extension == ".dat" || extension == ".pfc" 
              || extension == ".ibg"); 
    }
    
    private readonly ISite site;

    public AddExternalFileToCatalog(ISite site)
    {
      this.site = site;
      // OriginalName also names the transaction started in OnExecute.
      OriginalName = "Edit.AddExternalFileToCatalog";
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      return Syritia.Components.CommandStates.Available;
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      var objectStore = site.GetService(typeof(IObjectStore)) as IObjectStore;
      var uiFramework = site.GetService(typeof (IUIFramework2)) as IUIFramework2;

      // StartTransactionIf reports whether this call opened a transaction, and that flag is passed
      // to commit and rollback.
      bool transactionStarted = objectStore.CurrentTransactionDomain.StartTransactionIf(OriginalName);
      try
      {
        AddExternalFile(uiFramework, objectStore);
        objectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        objectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
      }
    }
  }
}
