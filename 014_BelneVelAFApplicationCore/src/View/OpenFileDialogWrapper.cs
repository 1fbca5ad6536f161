/*
 * Exposes a caller-supplied OpenFileDialog through IOpenFileDialog by forwarding each property and
 * method to it. The wrapper adds no state of its own, and every value lives in the wrapped dialog.
 */
using Microsoft.Win32;

namespace BelneVel.AFApplicationCore.View
{
  public class OpenFileDialogWrapper : IOpenFileDialog
  {
    /// <summary>
    /// The dialog is shared with whoever created it, so settings made there or here are seen by
    /// both.
    /// </summary>
    public OpenFileDialogWrapper(OpenFileDialog fileDialog)
    {
      this.fileDialog = fileDialog;
    }

    public string FileName
    {
      get
      {
        return this.fileDialog.FileName;
      }

      set
      {
        this.fileDialog.FileName = value;
      }
    }

    public string[] FileNames
    {
      get
      {
        return this.fileDialog.FileNames;
      }
    }

    public string InitialDirectory
    {
      get
      {
        return this.fileDialog.InitialDirectory;
      }

      set
      {
        this.fileDialog.InitialDirectory = value;
      }
    }

    /// <summary>
    /// Maps to the dialog's Multiselect property. When it is true, FileNames holds every chosen
    /// file.
    /// </summary>
    public bool MultiSelect
    {
      get
      {
        return this.fileDialog.Multiselect;
      }

      set
      {
        this.fileDialog.Multiselect = value;
      }
    }

    public string Filter
    {
      get
      {
        return this.fileDialog.Filter;
      }

      set
      {
        this.fileDialog.Filter = value;
      }
    }

    public string Title
    {
      get
      {
        return this.fileDialog.Title;
      }

      set
      {
        this.fileDialog.Title = value;
      }
    }

    public bool? ShowDialog()
    {
      return this.fileDialog.ShowDialog();
    }

    /// <summary>
    /// Restores the wrapped dialog's properties to their defaults, which clears values such as
    /// FileName, Filter and Title.
    /// </summary>
    public void Reset()
    {
      this.fileDialog.Reset();
    }
    
    private readonly OpenFileDialog fileDialog;
  }
}
