/*
 * Lets the user pick a local project file through a file picker, then hands the merge a temporary
 * copy of it as a source. GetView builds the picker and wires its file-name event, which stores
 * the chosen path and raises a change notice for SelectedSource. ProvideSource checks that the
 * file still exists, copies it into the temp folder and pairs the copy with a controller selection
 * strategy bound to the target controller. Each copy is recorded so Dispose can delete it, and
 * copy failures are rethrown as merge context exceptions carrying a readable message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Security;
using System.Windows;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Controls.FilePicker;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.Properties;

namespace BelneVel.MergeComponent.Implementations
{
  internal class LocalProjectMergeSourceProvider : NotifyPropertyChanged, IMergeSourceProvider, IDisposable, IViewProvider
  {
    private readonly IDeviceController targetController;
    /// <summary>
    /// Paths of the temp copies made by CreateTemporaryCopy; Dispose deletes them one by one.
    /// </summary>
    private readonly IList<string> temporaryCopies = new List<string>();
    private bool disposed;
    private string filename;
    private OpenFilePicker filePicker;

    public LocalProjectMergeSourceProvider([NotNull] IDeviceController targetController)
    {
      if (targetController == null)
        throw new ArgumentNullException("targetController");

      this.targetController = targetController;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public string DisplayName
    {
      get { return Resources.LocalProject; }
    }

    public void Activate()
    {
      // Raises the notice again so a view bound to SelectedSource refreshes when this provider
      // becomes active.
      FirePropertyChanged(() => SelectedSource);
    }

    public object ProvideSource()
    {
      if (!CanProvideSource())
        return null;

      // Each call makes a fresh copy, so two calls copy the file twice to the same temp path and
      // record that path twice.
      return new SourceData(CreateTemporaryCopy(), new LocalControllerSelectionStrategy(targetController));
    }

    public bool CanProvideSource()
    {
      return filename != null && File.Exists(filename);
    }

    public FrameworkElement GetView()
    {
      // Unhooks the previous picker so an old view no longer writes into filename once a new
      // picker replaces it.
      if (filePicker != null)
        filePicker.FileNameChanged -= this.OnSelectedFileChanged;

      filePicker = new OpenFilePicker
      {
        Filter = FileTypes.FilterAllTypesProject,
        CheckFileExists = true,
        RecentFiles = new RecentFiles("LocalProjectsForMerge")
      };
      filePicker.FileNameChanged += this.OnSelectedFileChanged;

      // Restores the earlier choice when the view is rebuilt.
      if (filename != null)
        filePicker.FileName = filename;

      return filePicker;
    }

    public object SelectedSource
    {
      get { return filename != null ? new FileInfo(filename) : null; }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        // Each deletion is tried on its own, so a copy that cannot be deleted is logged and the
        // rest are still removed.
        if (disposing)
          foreach (var fileToDelete in temporaryCopies)
            try
            {
              File.Delete(fileToDelete);
            }
            catch (Exception e)
            {
              DebugLogger.WriteError(e);
            }
      }

      disposed = true;
    }

    private string CreateTempfileName()
    {
      string tempFilename = null;

      try
      {
        var projectFilename = Path.GetFileName(filename);
        if (projectFilename != null)
          tempFilename = Path.Combine(Path.GetTempPath(), projectFilename);
      }
      catch (ArgumentException e)
      {
        // An ArgumentException from bad path characters becomes NotSupportedException, which
        // CreateTemporaryCopy maps to the invalid-path message.
        throw new NotSupportedException("Source file contains invalid characters.", e);
      }

      return tempFilename;
    }

    private FileInfo CreateTemporaryCopy()
    {
      FileInfo tempCopyFileInfo;
      try
      {
        var tempFilename = this.CreateTempfileName();
        // Overwrite is on, so an existing temp file with the same name is replaced.
        File.Copy(filename, tempFilename, true);

        tempCopyFileInfo = new FileInfo(tempFilename);
        // Recorded only after the copy succeeded, so Dispose only tries files that this provider
        // created.
        temporaryCopies.Add(tempFilename);
      }
      catch (SecurityException se)
      {
        throw new MergeContextException(Resources.TemporaryCopyCouldNotBeCreated, se);
      }
      catch (NotSupportedException nse)
      {
        throw new MergeContextException(Resources.InvalidProjectPathOrInvalidSigns, nse);
      }
      catch (InvalidOperationException ioe)
      {
        throw new MergeContextException(Resources.InvalidProjectPathOrInvalidSigns, ioe);
      }
      catch (FileNotFoundException fnf)
      {
        throw new MergeContextException(Resources.ProjectFileNotFound, fnf);
      }
      catch (DirectoryNotFoundException dnf)
      {
        throw new MergeContextException(Resources.PathToProjectFileOrTemporaryFileDoesntExist, dnf);
      }
      catch (UnauthorizedAccessException uae)
      {
        throw new MergeContextException(Resources.NoAccessToProjectFileOrTempCopy, uae);
      }
      catch (PathTooLongException ptl)
      {
        throw new MergeContextException(Resources.InvalidProjectPathOrInvalidSigns, ptl);
      }
      catch (IOException ioe)
      {
        throw new MergeContextException(Resources.NoAccessToProjectFileOrTempCopy, ioe);
      }

      return tempCopyFileInfo;
    }

    private void OnSelectedFileChanged(object s, FileNameChangedEventArgs e)
    {
      // Takes the name from the picker itself rather than from the event arguments.
      this.filename = filePicker.FileName;
      FirePropertyChanged(() => SelectedSource);
    }
  }
}
