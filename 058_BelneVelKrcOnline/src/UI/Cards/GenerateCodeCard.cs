/*
 * Runs code generation on a background worker while this card is shown, and reports the result.
 * OnDisplaying resets the progress display, disables the action buttons and starts the worker,
 * unless the worker is already running. DoWork hands the workflow and this card to the shared
 * current state. Progress reports move the bar and show a translated message. On completion, the
 * card either logs an error, raises Cancel, or enables Show Code and Activate when packages are
 * available. Next is enabled in every case once the worker finishes.
 */
namespace BelneVel.KrcOnline.UI.Cards
{
  using System;
  using System.Windows.Forms;
  using BelneVel.CoreUtil.ExceptionHandling;
  using BelneVel.KrcOnline.UI.Properties;
  using BelneVel.KrcOnline.UI.States;
  using Syncfusion.Windows.Forms.Tools;
  using System.ComponentModel;

  public class GenerateCodeCard : CardBase
  {
    public GenerateCodeCard(DeploymentWorkFlow state)
      : base(state)
    {
      this.InitializeComponent();
    }

    protected override void OnDisplaying()
    {
      base.OnDisplaying();
      this.pictureBoxAnimation.Image = Resources.CodeGeneration_Ready;

      // BackgroundWorker throws if it is started while still busy. Because of this check, showing
      // the card again during a run leaves that run going without a second start.
      if (!this.backgroundWorker.IsBusy)
      {
        this.progressBarAdv2.Value = 0;
        this.labelProgressInfo.Text = string.Empty;
        this.pictureBoxWarning.Visible = false;
        this.labelWarning.Visible = false;

        // Next, Activate and Show Code stay disabled until the worker completes. Cancel remains
        // available throughout.
        buttonAdvNext.Enabled = false;
        buttonAdvActivate.Enabled = false;
        buttonAdvShowCode.Enabled = false;
        buttonAdvCancel.Enabled = true;

        this.backgroundWorker.RunWorkerAsync();
      }
    }

    protected override void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      // This runs on the worker thread and reads the shared State.Current at that moment.
      State.Current.DoWork(Workflow, this);
    }

    protected override void OnBackgroundWorkerProgressChanged(
      object sender,
      ProgressChangedEventArgs e)
    {
      base.OnBackgroundWorkerProgressChanged(sender, e);
      // If UserState is not a CardState, or it has a null Message, only the bar moves and the text
      // label is left unchanged.
      CardState state = e.UserState as CardState;
      this.progressBarAdv2.Value = e.ProgressPercentage;

      if (state != null && state.Message != null)
      {
        string translatedMessage = ErrorHelper.GetTranslatedErrorMessage(state.Message);
        this.labelProgressInfo.Text = translatedMessage;
      }
    }

    protected override void OnBackgroundWorkerRunWorkerCompleted(
      object sender, RunWorkerCompletedEventArgs e)
    {
      base.OnBackgroundWorkerRunWorkerCompleted(sender, e);

      // Errors go to the message log. A LocalizableException is logged with a location key: the
      // Codegeneration key if no code has been generated yet, otherwise the ProjektDeployException
      // key. Any other exception is logged by its message only.
      if (e.Error != null)
      {
        this.pictureBoxAnimation.Image = Resources.CodeGeneration_Error_IR;

        if (e.Error is LocalizableException)
        {
          string msg = ErrorHelper.GetTranslatedErrorMessage(e.Error as LocalizableException);
          string location = !this.Workflow.HasCodeGenerated
                              ? ErrorHelper.GetResourceKey(ErrorCode.Codegeneration)
                              : ErrorHelper.GetResourceKey(ErrorCode.ProjektDeployException);

          this.Workflow.OnlineMessageLog.AddError(
            location,
            this.Workflow.CurrentProjectInfo.ToString(),
            msg);
        }
        else
        {
          this.Workflow.OnlineMessageLog.AddError(e.Error.Message);
        }
      }
      else if (e.Cancelled)
      {
        // A cancelled run hands the Cancel command to the workflow.
        OnRaiseFinished(DeploymentWorkflowCommand.Cancel);
      }
      else
      {
        pictureBoxAnimation.Image = Resources.CodeGeneration_Ready;
        progressBarAdv2.Value = 100;
        pictureBoxWarning.Visible = true;
        labelWarning.Visible = true;
        // If ArePackagesAvailable throws a DeploymentException, it is only written to the debug
        // log. Show Code and Activate then stay disabled as OnDisplaying left them.
        try
        {
          buttonAdvShowCode.Enabled = this.Workflow.ArePackagesAvailable();
          // Activate is enabled exactly when Show Code is.
          buttonAdvActivate.Enabled = buttonAdvShowCode.Enabled;
        }
        catch (DeploymentException de)
        {
          OnlineDebugLog.WriteException(de);
        }
      }

      // Next is enabled after an error, a cancel or a success, so the user can always move on once
      // the worker stops.
      buttonAdvNext.Enabled = true;

      this.Refresh();
    }

    private void buttonAdvShowCode_Click(object sender, EventArgs e)
    {
      OnRaiseFinished(DeploymentWorkflowCommand.Show);
    }

    private void buttonAdvActivate_Click(object sender, EventArgs e)
    {
      OnRaiseFinished(DeploymentWorkflowCommand.Activate);
    }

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
    /// This container owns the grid layout and the tooltip, and Dispose releases them through it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Button buttonAdvActivate;
    private Label labelTitel;
    private PictureBox pictureBoxAnimation;
    private Button buttonAdvShowCode;
    private Label labelProgressInfo;
    private PictureBox pictureBoxWarning;
    private ProgressBarAdv progressBarAdv2;
    private Syncfusion.Windows.Forms.Tools.GridBagLayout gridBagLayout1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label labelWarning;
    private System.Windows.Forms.Label labelProgress;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panelSpace;
    private System.Windows.Forms.ToolTip toolTipButtons;

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateCodeCard));
      this.buttonAdvActivate = new System.Windows.Forms.Button();
      this.labelTitel = new System.Windows.Forms.Label();
      this.buttonAdvShowCode = new System.Windows.Forms.Button();
      this.labelProgressInfo = new System.Windows.Forms.Label();
      this.pictureBoxAnimation = new System.Windows.Forms.PictureBox();
      this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
      this.progressBarAdv2 = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
      this.panel1 = new System.Windows.Forms.Panel();
      this.labelWarning = new System.Windows.Forms.Label();
      this.panelSpace = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.labelProgress = new System.Windows.Forms.Label();
      this.gridBagLayout1 = new Syncfusion.Windows.Forms.Tools.GridBagLayout(this.components);
      this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
      this.gradientPanelBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAnimation)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.progressBarAdv2)).BeginInit();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridBagLayout1)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonAdvNext
      // 
      resources.ApplyResources(this.buttonAdvNext, "buttonAdvNext");
      this.toolTipButtons.SetToolTip(this.buttonAdvNext, resources.GetString("buttonAdvNext.ToolTip"));
      // 
      // buttonAdvCancel
      // 
      resources.ApplyResources(this.buttonAdvCancel, "buttonAdvCancel");
      this.toolTipButtons.SetToolTip(this.buttonAdvCancel, resources.GetString("buttonAdvCancel.ToolTip"));
      // 
      // buttonAdvActivate
      // 
      resources.ApplyResources(this.buttonAdvActivate, "buttonAdvActivate");
      this.buttonAdvActivate.Name = "buttonAdvActivate";
      this.toolTipButtons.SetToolTip(this.buttonAdvActivate, resources.GetString("buttonAdvActivate.ToolTip"));
      this.buttonAdvActivate.Click += new System.EventHandler(this.buttonAdvActivate_Click);
      // 
      // labelTitel
      // 
      resources.ApplyResources(this.labelTitel, "labelTitel");
      this.labelTitel.Name = "labelTitel";
      // 
      // buttonAdvShowCode
      // 
      resources.ApplyResources(this.buttonAdvShowCode, "buttonAdvShowCode");
      this.buttonAdvShowCode.Name = "buttonAdvShowCode";
      this.buttonAdvShowCode.Visible = false;
      this.toolTipButtons.SetToolTip(this.buttonAdvShowCode, resources.GetString("buttonAdvShowCode.ToolTip"));
      this.buttonAdvShowCode.Click += new System.EventHandler(this.buttonAdvShowCode_Click);
      // 
      // labelProgressInfo
      // 
      resources.ApplyResources(this.labelProgressInfo, "labelProgressInfo");
      this.labelProgressInfo.Name = "labelProgressInfo";
      // 
      // pictureBoxAnimation
      // 
      resources.ApplyResources(this.pictureBoxAnimation, "pictureBoxAnimation");
      this.gridBagLayout1.SetConstraints(this.pictureBoxAnimation, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("pictureBoxAnimation.Constraints"))));
      this.pictureBoxAnimation.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.CodeGeneration_Ready;
      this.pictureBoxAnimation.Name = "pictureBoxAnimation";
      this.gridBagLayout1.SetPreferredSize(this.pictureBoxAnimation, ((System.Drawing.Size)(resources.GetObject("pictureBoxAnimation.PreferredSize"))));
      this.pictureBoxAnimation.TabStop = false;
      // 
      // pictureBoxWarning
      // 
      resources.ApplyResources(this.pictureBoxWarning, "pictureBoxWarning");
      this.gridBagLayout1.SetConstraints(this.pictureBoxWarning, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("pictureBoxWarning.Constraints"))));
      this.pictureBoxWarning.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.DialogProblem;
      this.pictureBoxWarning.MinimumSize = new System.Drawing.Size(50, 50);
      this.pictureBoxWarning.Name = "pictureBoxWarning";
      this.gridBagLayout1.SetPreferredSize(this.pictureBoxWarning, ((System.Drawing.Size)(resources.GetObject("pictureBoxWarning.PreferredSize"))));
      this.pictureBoxWarning.TabStop = false;
      // 
      // progressBarAdv2
      // 
      resources.ApplyResources(this.progressBarAdv2, "progressBarAdv2");
      this.progressBarAdv2.BackColor = System.Drawing.Color.White;
      this.progressBarAdv2.BackGradientEndColor = System.Drawing.Color.White;
      this.progressBarAdv2.BackGradientStartColor = System.Drawing.Color.LightGray;
      this.progressBarAdv2.BackMultipleColors = new System.Drawing.Color[0];
      this.progressBarAdv2.BackSegments = false;
      this.progressBarAdv2.BackTubeEndColor = System.Drawing.Color.White;
      this.progressBarAdv2.BackTubeStartColor = System.Drawing.Color.LightGray;
      this.progressBarAdv2.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
      this.progressBarAdv2.BorderColor = System.Drawing.Color.Black;
      this.progressBarAdv2.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
      this.progressBarAdv2.CustomText = null;
      this.progressBarAdv2.CustomWaitingRender = false;
      this.progressBarAdv2.FontColor = System.Drawing.Color.White;
      this.progressBarAdv2.ForeColor = System.Drawing.Color.SpringGreen;
      this.progressBarAdv2.ForegroundImage = null;
      this.progressBarAdv2.GradientEndColor = System.Drawing.Color.Lime;
      this.progressBarAdv2.GradientStartColor = System.Drawing.Color.Red;
      this.progressBarAdv2.MultipleColors = new System.Drawing.Color[0];
      this.progressBarAdv2.Name = "progressBarAdv2";
      this.progressBarAdv2.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.Metro;
      this.progressBarAdv2.SegmentWidth = 6;
      this.progressBarAdv2.ThemesEnabled = true;
      this.progressBarAdv2.TubeEndColor = System.Drawing.Color.DarkGreen;
      this.progressBarAdv2.TubeStartColor = System.Drawing.Color.Lime;
      this.progressBarAdv2.WaitingGradientWidth = 400;
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.labelWarning);
      this.panel1.Controls.Add(this.panelSpace);
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Controls.Add(this.pictureBoxWarning);
      this.panel1.Controls.Add(this.pictureBoxAnimation);
      this.panel1.Name = "panel1";
      // 
      // labelWarning
      // 
      resources.ApplyResources(this.labelWarning, "labelWarning");
      this.gridBagLayout1.SetConstraints(this.labelWarning, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("labelWarning.Constraints"))));
      this.labelWarning.Name = "labelWarning";
      // 
      // panelSpace
      // 
      this.gridBagLayout1.SetConstraints(this.panelSpace, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("panelSpace.Constraints"))));
      resources.ApplyResources(this.panelSpace, "panelSpace");
      this.gridBagLayout1.SetMinimumSize(this.panelSpace, ((System.Drawing.Size)(resources.GetObject("panelSpace.MinimumSize"))));
      this.panelSpace.MinimumSize = new System.Drawing.Size(0, 60);
      this.panelSpace.Name = "panelSpace";
      this.gridBagLayout1.SetPreferredSize(this.panelSpace, ((System.Drawing.Size)(resources.GetObject("panelSpace.PreferredSize"))));
      // 
      // panel2
      // 
      this.gridBagLayout1.SetConstraints(this.panel2, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("panel2.Constraints"))));
      this.panel2.Controls.Add(this.labelProgress);
      this.panel2.Controls.Add(this.labelProgressInfo);
      this.panel2.Controls.Add(this.progressBarAdv2);
      resources.ApplyResources(this.panel2, "panel2");
      this.gridBagLayout1.SetMinimumSize(this.panel2, ((System.Drawing.Size)(resources.GetObject("panel2.MinimumSize"))));
      this.panel2.MinimumSize = new System.Drawing.Size(612, 60);
      this.panel2.Name = "panel2";
      this.gridBagLayout1.SetPreferredSize(this.panel2, ((System.Drawing.Size)(resources.GetObject("panel2.PreferredSize"))));
      // 
      // labelProgress
      // 
      resources.ApplyResources(this.labelProgress, "labelProgress");
      this.labelProgress.Name = "labelProgress";
      // 
      // gridBagLayout1
      // 
      this.gridBagLayout1.ContainerControl = this.panel1;
      this.gridBagLayout1.HorzFarMargin = 10;
      this.gridBagLayout1.HorzNearMargin = 10;
      // 
      // GenerateCodeCard
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.buttonAdvShowCode);
      this.Controls.Add(this.buttonAdvActivate);
      this.Controls.Add(this.labelTitel);
      this.Name = "GenerateCodeCard";
      this.Controls.SetChildIndex(this.gradientPanelBottom, 0);
      this.Controls.SetChildIndex(this.labelTitel, 0);
      this.Controls.SetChildIndex(this.buttonAdvActivate, 0);
      this.Controls.SetChildIndex(this.buttonAdvShowCode, 0);
      this.Controls.SetChildIndex(this.panel1, 0);
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).EndInit();
      this.gradientPanelBottom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAnimation)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.progressBarAdv2)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridBagLayout1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
