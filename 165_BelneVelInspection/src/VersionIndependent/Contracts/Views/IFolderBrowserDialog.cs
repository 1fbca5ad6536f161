/*
 * Abstracts a folder picker so callers need no concrete dialog; ShowDialog returns a Windows Forms
 * DialogResult.
 */
using System.Windows.Forms;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface IFolderBrowserDialog
    {
        string SelectedPath { get; set; }

        string Description { get; set; }

        DialogResult ShowDialog();

        void Reset();
    }
}
