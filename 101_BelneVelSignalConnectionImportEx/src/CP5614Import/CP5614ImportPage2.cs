/*
 * Wizard page showing the import filter's communication tree and a progress bar with status label.
 * The constructor fills the tree via UpdateUI; UseProgressBar then picks the phase, marquee for
 * loading a file or block steps for importing with the tree hidden, and SetProgressBarVisible plus
 * repeated SetProgress calls drive the block steps.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.SignalConnection.ImportExportWizards.Properties;

namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  using Resources = BelneVel.SignalConnection.ImportExportWizards.Properties.Resources;
  [ToolboxItem(false)]
  public partial class CP5614ImportPage2 : UserControl
  {
    private readonly CP5614ImportFilter filter;

    /// <summary>
    /// Initializes a new instance of the <see cref="CP5614ImportPage2" /> class.
    /// </summary>
    /// <param name="filter">The import filter that is referenced.</param>
    public CP5614ImportPage2(CP5614ImportFilter filter)
      : this()
    {
      this.filter = filter;

      // UpdateUI reads the filter, so it must be assigned first.
      this.UpdateUI();
    }

    private CP5614ImportPage2()
    {
      this.InitializeComponent();
    }

    internal bool ImportVisible
    {
      set
      {
        this.progressBarDevices.Visible = value;
        this.progressLabel.Visible = value;
      }
    }

    public void SetProgress()
    {
      this.progressBarDevices.Value++;
    }

    public void SetProgressBarVisible(int startValue, int maxValue)
    {
      this.progressBarDevices.Value = startValue;
      this.progressBarDevices.Maximum = maxValue;

      this.ImportVisible = true;
    }

    internal void UpdateUI()
    {
      // Clearing detaches the filter's node first, so repeat calls can re-add it; a TreeNode may
      // belong to only one tree.
      this.treeView1.Nodes.Clear();

      if (this.filter.CommunicationDtmTreeNode != null)
      {
        this.treeView1.Nodes.Add(this.filter.CommunicationDtmTreeNode);
      }

      this.treeView1.ExpandAll();
    }

    internal void UseProgressBar(string reason)
    {
      // Matching is exact and case-sensitive; any other reason only shows the controls.
      if (reason.Equals("File"))
      {
        this.progressBarDevices.Style = ProgressBarStyle.Marquee;
        this.progressLabel.Text = Resources.LoadingNodes;
      }
      else if (reason.Equals("Import"))
      {
        this.progressBarDevices.Style = ProgressBarStyle.Blocks;
        this.progressLabel.Text = Resources.ImportingDevices;
        this.progressLabel.BackColor = this.BackColor;
        this.treeView1.Visible = false;
      }

      this.ImportVisible = true;
    }
  }
}
