/*
 * Shows the project, cell and target devices that the deployment workflow will act on, and sets
 * which actions the user may take next. OnDisplaying reads the workflow's current project, cell,
 * targets and parameter flags on each display and rebuilds the target list from scratch. The flags
 * pick one of two modes. In activation-only mode, merging is off and Next depends on the targets
 * being online. In deployment mode, merging depends on the targets being online and Next also
 * depends on the merge check. The cell, mapping and merge buttons pass control back to the
 * workflow.
 */
namespace BelneVel.KrcOnline.UI.Cards
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using BelneVel.Contracts;
  using BelneVel.Contracts.DeviceInfoService;
  using BelneVel.KrcOnline.UI.Properties;
  using BelneVel.Online;
  using Syncfusion.Windows.Forms.Tools;

  public class DeploymentInfoCard : CardBase
  {
    public DeploymentInfoCard(DeploymentWorkFlow workflow)
      : base(workflow)
    {
      this.InitializeComponent();
      // The image keys chosen in OnDisplaying are looked up in this list, so it must be set before
      // any item is added.
      this.listViewTargets.SmallImageList = ImageListSmall;
    }

    protected override void OnDisplaying()
    {
      // The list is cleared first so that showing the card again does not add the same targets
      // twice.
      listViewTargets.Items.Clear();
      ProjectInfo project = this.Workflow.CurrentProjectInfo;
      CellDescription currentCell = this.Workflow.CurrentTargetCell;

      // The text reads as "Name, Version".
      this.textBoxProject.Text = project.Name + ", " + project.Version;
      this.textBoxCell.Text = currentCell.Name;

      // This is true if either flag is set. For example, a Parameter of NoDeployment alone gives a
      // nonzero result, so both change buttons are disabled.
      bool generationDisabled = (Workflow.Parameter & (WorkFlowParameters.NoCodeGeneration | WorkFlowParameters.NoDeployment)) != 0;
      this.buttonAdvCellChange.Enabled = !generationDisabled;
      this.buttonAdvTargetChange.Enabled = !generationDisabled;

      // create and add list items
      var amendedTargets = this.Workflow.GetCurrentTargets();
      // This branch runs only when the NoDeployment bit is set, whatever other bits are also set.
      if ((Workflow.Parameter & WorkFlowParameters.NoDeployment) == WorkFlowParameters.NoDeployment)
      {
        this.buttonAdvMerge.Enabled = false;
        this.buttonAdvNext.Enabled =
          this.Workflow.OnlineDevices.AllDeviceWatcher.TestOnline(amendedTargets);
        pictureBoxWarning.Visible = true;
        labelWarning.Text = UserMessageResource.DeploymentMeansActivateWarning;
        labelWarning.Visible = true;
        this.labelTitel.Text = UserMessageResource.DeploymentInfoTextActivation;
      }
      else
      {
        // When this check returns true, a merge warning is shown and Next stays disabled, which
        // leaves Merge as the only way forward.
        var mergeConditionOk = this.Workflow.CheckDemandSolutionMerge();
        this.buttonAdvMerge.Enabled =
          this.Workflow.OnlineDevices.AllDeviceWatcher.TestOnline(amendedTargets);
        // If the merge check returns false and TestOnline returns true, Next is enabled. In every
        // other case it is disabled.
        this.buttonAdvNext.Enabled = !mergeConditionOk && buttonAdvMerge.Enabled;
        pictureBoxWarning.Visible = mergeConditionOk;
        labelWarning.Text = mergeConditionOk ? UserMessageResource.DeploymentMergeWarning: string.Empty;
        labelWarning.Visible = mergeConditionOk;
        this.labelTitel.Text = UserMessageResource.DeploymentInfoTextDeployment;
      }

      foreach (FullDeviceInfo deviceInfo in amendedTargets)
      {
        // A null entry in the target list is skipped and produces no item.
        if (deviceInfo == null)
        {
          continue;
        }

        string imageName = GetImageKey(deviceInfo);
        string caption = deviceInfo.Name + "(" + deviceInfo.BaseAddress + ")";

        // The controller lookup happens only when generation is enabled. A target with no
        // controller then gets the "TargetUnknown" image in place of its normal key.
        if (!generationDisabled && Workflow.GetDeviceController(deviceInfo) == null)
        {
          imageName = "TargetUnknown";
        }

        // The device info is kept in Tag so that each list item can be traced back to its target.
        ListViewItem item = new ListViewItem(caption, imageName)
                              {
                                Tag = deviceInfo
                              };

        this.listViewTargets.Items.Add(item);
      }
    }

    private void ButtonAdvCellChangeClick(object sender, EventArgs e)
    {
        OnRaiseFinished(DeploymentWorkflowCommand.ChangeCell);
    }

    private void ButtonAdvTargetChangeClick(object sender, EventArgs e)
    {
        OnRaiseFinished(DeploymentWorkflowCommand.ChangeMapping);
    }

    private void ButtonAdvMergeClick(object sender, EventArgs e)
    {
      // This card is cancelled before the merge editor is opened, not after.
      this.OnCancel();
      this.Workflow.OpenMergeEditor();
    }

    private void ListViewTargetsSelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Disposing the components container also releases the tooltip that was created with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Label labelTitel;
    private TextBox textBoxProject;
    private AutoLabel autoLabelProject;
    private AutoLabel autoLabelCell;
    private PictureBox pictureBoxWarning;
    private TextBox textBoxCell;
    private Button buttonAdvCellChange;
    private AutoLabel autoLabelTargets;
    private Button buttonAdvTargetChange;
    private ListView listViewTargets;
    private Label labelWarning;
    private ToolTip toolTipButton;
    private Button buttonAdvMerge;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeploymentInfoCard));
      this.labelTitel = new System.Windows.Forms.Label();
      this.textBoxProject = new System.Windows.Forms.TextBox();
      this.autoLabelProject = new Syncfusion.Windows.Forms.Tools.AutoLabel();
      this.autoLabelCell = new Syncfusion.Windows.Forms.Tools.AutoLabel();
      this.textBoxCell = new System.Windows.Forms.TextBox();
      this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
      this.buttonAdvCellChange = new System.Windows.Forms.Button();
      this.autoLabelTargets = new Syncfusion.Windows.Forms.Tools.AutoLabel();
      this.listViewTargets = new System.Windows.Forms.ListView();
      this.buttonAdvTargetChange = new System.Windows.Forms.Button();
      this.labelWarning = new System.Windows.Forms.Label();
      this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
      this.buttonAdvMerge = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
      this.gradientPanelBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonAdvNext
      // 
      this.toolTipButton.SetToolTip(this.buttonAdvNext, resources.GetString("buttonAdvNext.ToolTip"));
      // 
      // buttonAdvCancel
      // 
      this.toolTipButton.SetToolTip(this.buttonAdvCancel, resources.GetString("buttonAdvCancel.ToolTip"));
      // 
      // labelTitel
      // 
      resources.ApplyResources(this.labelTitel, "labelTitel");
      this.labelTitel.Name = "labelTitel";
      // 
      // textBoxProject
      // 
      resources.ApplyResources(this.textBoxProject, "textBoxProject");
      this.textBoxProject.Name = "textBoxProject";
      this.textBoxProject.ReadOnly = true;
      // 
      // autoLabelProject
      // 
      this.autoLabelProject.DX = -86;
      this.autoLabelProject.DY = 3;
      resources.ApplyResources(this.autoLabelProject, "autoLabelProject");
      this.autoLabelProject.LabeledControl = this.textBoxProject;
      this.autoLabelProject.Name = "autoLabelProject";
      this.autoLabelProject.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Left;
      // 
      // autoLabelCell
      // 
      this.autoLabelCell.DX = -86;
      this.autoLabelCell.DY = 3;
      resources.ApplyResources(this.autoLabelCell, "autoLabelCell");
      this.autoLabelCell.LabeledControl = this.textBoxCell;
      this.autoLabelCell.Name = "autoLabelCell";
      this.autoLabelCell.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Left;
      // 
      // textBoxCell
      // 
      resources.ApplyResources(this.textBoxCell, "textBoxCell");
      this.textBoxCell.Name = "textBoxCell";
      this.textBoxCell.ReadOnly = true;
      // 
      // pictureBoxWarning
      // 
      resources.ApplyResources(this.pictureBoxWarning, "pictureBoxWarning");
      this.pictureBoxWarning.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.DialogProblem;
      this.pictureBoxWarning.MinimumSize = new System.Drawing.Size(50, 50);
      this.pictureBoxWarning.Name = "pictureBoxWarning";
      this.pictureBoxWarning.TabStop = false;
      // 
      // buttonAdvCellChange
      // 
      resources.ApplyResources(this.buttonAdvCellChange, "buttonAdvCellChange");
      this.buttonAdvCellChange.Name = "buttonAdvCellChange";
      this.toolTipButton.SetToolTip(this.buttonAdvCellChange, resources.GetString("buttonAdvCellChange.ToolTip"));
      this.buttonAdvCellChange.Click += new System.EventHandler(this.ButtonAdvCellChangeClick);
      // 
      // autoLabelTargets
      // 
      this.autoLabelTargets.DX = -86;
      this.autoLabelTargets.DY = 3;
      resources.ApplyResources(this.autoLabelTargets, "autoLabelTargets");
      this.autoLabelTargets.LabeledControl = this.listViewTargets;
      this.autoLabelTargets.Name = "autoLabelTargets";
      this.autoLabelTargets.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Left;
      // 
      // listViewTargets
      // 
      resources.ApplyResources(this.listViewTargets, "listViewTargets");
      this.listViewTargets.BackColor = System.Drawing.SystemColors.Control;
      this.listViewTargets.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.listViewTargets.Name = "listViewTargets";
      this.listViewTargets.UseCompatibleStateImageBehavior = false;
      this.listViewTargets.View = System.Windows.Forms.View.List;
      this.listViewTargets.SelectedIndexChanged += new System.EventHandler(this.ListViewTargetsSelectedIndexChanged);
      // 
      // buttonAdvTargetChange
      // 
      resources.ApplyResources(this.buttonAdvTargetChange, "buttonAdvTargetChange");
      this.buttonAdvTargetChange.Name = "buttonAdvTargetChange";
      this.toolTipButton.SetToolTip(this.buttonAdvTargetChange, resources.GetString("buttonAdvTargetChange.ToolTip"));
      this.buttonAdvTargetChange.Click += new System.EventHandler(this.ButtonAdvTargetChangeClick);
      // 
      // labelWarning
      // 
      resources.ApplyResources(this.labelWarning, "labelWarning");
      this.labelWarning.Name = "labelWarning";
      // 
      // buttonAdvMerge
      // 
      resources.ApplyResources(this.buttonAdvMerge, "buttonAdvMerge");
      this.buttonAdvMerge.Name = "buttonAdvMerge";
      this.toolTipButton.SetToolTip(this.buttonAdvMerge, resources.GetString("buttonAdvMerge.ToolTip"));
      this.buttonAdvMerge.Click += new System.EventHandler(this.ButtonAdvMergeClick);
      // 
      // DeploymentInfoCard
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonAdvMerge);
      this.Controls.Add(this.listViewTargets);
      this.Controls.Add(this.buttonAdvTargetChange);
      this.Controls.Add(this.autoLabelTargets);
      this.Controls.Add(this.buttonAdvCellChange);
      this.Controls.Add(this.autoLabelCell);
      this.Controls.Add(this.textBoxCell);
      this.Controls.Add(this.autoLabelProject);
      this.Controls.Add(this.textBoxProject);
      this.Controls.Add(this.labelTitel);
      this.Controls.Add(this.pictureBoxWarning);
      this.Controls.Add(this.labelWarning);
      this.Name = "DeploymentInfoCard";
      this.Controls.SetChildIndex(this.labelWarning, 0);
      this.Controls.SetChildIndex(this.pictureBoxWarning, 0);
      this.Controls.SetChildIndex(this.gradientPanelBottom, 0);
      this.Controls.SetChildIndex(this.labelTitel, 0);
      this.Controls.SetChildIndex(this.textBoxProject, 0);
      this.Controls.SetChildIndex(this.autoLabelProject, 0);
      this.Controls.SetChildIndex(this.textBoxCell, 0);
      this.Controls.SetChildIndex(this.autoLabelCell, 0);
      this.Controls.SetChildIndex(this.buttonAdvCellChange, 0);
      this.Controls.SetChildIndex(this.autoLabelTargets, 0);
      this.Controls.SetChildIndex(this.buttonAdvTargetChange, 0);
      this.Controls.SetChildIndex(this.listViewTargets, 0);
      this.Controls.SetChildIndex(this.buttonAdvMerge, 0);
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).EndInit();
      this.gradientPanelBottom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
