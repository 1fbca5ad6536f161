/*
 * Folder-browser contract with a selected path and a description, returning a Windows Forms
 * DialogResult.
 */
using System.Windows.Forms;

namespace BelneVel.AFApplicationCore.View
{
  public interface IFolderBrowserDialog
  {
    string SelectedPath { get; set; }

    string Description { get; set; }

    DialogResult ShowDialog();
    void Reset();
  }
}
