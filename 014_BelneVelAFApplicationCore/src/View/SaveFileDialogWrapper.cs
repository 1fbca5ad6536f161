/*
 * Exposes a SaveFileDialog through ISaveFileDialog by forwarding each member to it.
 */
using Microsoft.Win32;

namespace BelneVel.AFApplicationCore.View
{
  public class SaveFileDialogWrapper : ISaveFileDialog
  {
    /// <summary>
    /// Each wrapper creates and owns its own dialog. Values set before one ShowDialog therefore
    /// remain for the next call until Reset restores the dialog's defaults.
    /// </summary>
    public SaveFileDialogWrapper()
    {
      this.saveFileDialog = new SaveFileDialog();
    }

    public string FileName
    {
      get
      {
        return this.saveFileDialog.FileName;
      }

      set
      {
        this.saveFileDialog.FileName = value;
      }
    }

    public string Filter
    {
      get
      {
        return this.saveFileDialog.Filter;
      }

      set
      {
        this.saveFileDialog.Filter = value;
      }
    }

    /// <summary>
    /// When true, the dialog asks for confirmation before an existing file is chosen to be
    /// overwritten.
    /// </summary>
    public bool OverwritePrompt
    {
      get
      {
        return this.saveFileDialog.OverwritePrompt;
      }

      set
      {
        this.saveFileDialog.OverwritePrompt = value;
      }
    }

    public string Title
    {
      get
      {
        return this.saveFileDialog.Title;
      }

      set
      {
        this.saveFileDialog.Title = value;
      }
    }

    public void Reset()
    {
      this.saveFileDialog.Reset();
    }

    public bool? ShowDialog()
    {
      return this.saveFileDialog.ShowDialog();
    }
    
    private readonly SaveFileDialog saveFileDialog;
  }
}
