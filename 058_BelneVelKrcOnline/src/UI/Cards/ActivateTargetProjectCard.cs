/*
 * Shows one progress tile per target controller while a project is activated on a target cell, and
 * runs that activation on the card's background worker. OnDisplaying reads the project, cell and
 * targets from the workflow, rebuilds the tiles keyed by device id in targetMap, and then starts
 * the worker. DoWork hands control to the workflow's current state, which sends ActivateCardState
 * objects back through ReportProgress. The progress handler finds the tile by device id and turns
 * the reported project state into a tile state and message. The completion handler sets the result
 * image, logs errors and enables Next, while the resize handler keeps the grid from shrinking
 * below a minimum size.
 */
namespace BelneVel.KrcOnline.UI.Cards
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using BelneVel.Contracts;
  using BelneVel.Contracts.Activation;
  using BelneVel.Contracts.DeviceInfoService;
  using BelneVel.CoreUtil.ExceptionHandling;
  using BelneVel.KrcOnline.UI;
  using BelneVel.KrcOnline.UI.Controls;
  using BelneVel.KrcOnline.UI.States;
  using BelneVel.Contracts.Properties;
  using BelneVel.Online;
  using System.Windows.Forms.Design;

  /// <summary>
  /// The Card represents the activation of an Project to a Target Cell.
  /// </summary>
  public class ActivateTargetProjectCard : CardBase
  {
    #region Constants

    /// <summary>
    /// Minimum Layout height.
    /// </summary>
    private const int minLayoutHeight = 200;

    /// <summary>
    /// Minimum Layout width.
    /// </summary>
    private const int minLayoutWidth = 300;

    #endregion

    #region Attributes

    /// <summary>
    /// Map with target progress membership.
    /// </summary>
    private readonly Dictionary<string, TargetActivationProgress> targetMap;

    /// <summary>
    /// Container of controls.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Container for the Progress Layout.
    /// </summary>
    private global::System.Windows.Forms.Panel panelLayoutContainer;

    /// <summary>
    /// Grid Layout manager.
    /// </summary>
    private Syncfusion.Windows.Forms.Tools.GridLayout gridLayout1;

    /// <summary>
    /// Third Layout TargetActivationProgress
    /// </summary>
    private TargetActivationProgress targetActivationProgress3;

    /// <summary>
    /// Second Layout TargetActivationProgress
    /// </summary>
    private TargetActivationProgress targetActivationProgress2;

    /// <summary>
    /// Image box with activating project state.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBoxActivation;

    /// <summary>
    /// Label for activating project and version.
    /// </summary>
    private System.Windows.Forms.Label labelProject;

    /// <summary>
    /// Label for activation to cell and description.
    /// </summary>
    private System.Windows.Forms.Label labelCell;

    /// <summary>
    /// Fourth Layout TargetActivationProgress
    /// </summary>
    private TargetActivationProgress targetActivationProgress4;

    /// <summary>
    /// First Layout TargetActivationProgress
    /// </summary>
    private TargetActivationProgress targetActivationProgress1;

    /// <summary>
    /// Tooltip for next cancel buttons.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTipButtons;
    
    #endregion

    #region Initialization

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateTargetProjectCard"/> class.
    /// </summary>
    /// <param name="state">The current state of worfklow in which this card is incocated.</param>
    public ActivateTargetProjectCard(DeploymentWorkFlow state) : base(state)
    {
      // The designer creates four placeholder tiles inside panelLayoutContainer; OnDisplaying
      // clears them before it adds the real tiles.
      this.InitializeComponent();
      // Keys are device ids. AddProgessInfo fills the map and the progress handler reads it.
      this.targetMap = new Dictionary<string, TargetActivationProgress>();
    }

    #endregion

    #region BackgroundWorker Events

    /// <summary>
    /// Event implementation to do work for the background worker. 
    /// Is invoked when an asynchronous operation is started 
    /// with the RunWorkerAsync method, and raises the DoWork event.
    /// </summary>
    /// <param name="sender">Origin of event call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      // The card passes itself so the current state can report progress and check
      // CancellationPending through it. This runs on the worker thread, so it must not touch
      // controls directly.
      State.Current.DoWork(this.Workflow, this);
    }

    /// <summary>
    /// Event implementation for ProgressChanged returned by the background worker.
    /// </summary>
    /// <param name="sender">Origin of event call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // Progress whose user state is not an ActivateCardState, including a null user state, is
      // ignored.
      ActivateCardState workerState = e.UserState as ActivateCardState;
      if (workerState == null)
      {
        return;
      }

      ReportActivationState activationState = workerState.ActivationState;

      // A report without a device cannot be matched to a tile, so it is dropped.
      if (activationState == null || activationState.Device == null)
      {
        return;
      }

      // Search for the progress target
      TargetActivationProgress progress;
      // A device id with no tile, such as a target that was null when the list was built, produces
      // no update.
      if (this.targetMap.TryGetValue(activationState.Device.Id, out progress))
      {
        // Update Progress Information.
        progress.Progress = e.ProgressPercentage;

        // Update controller state.
        switch (activationState.State.State)
        {
          // NotActivated is shown as a problem, like Error, but unlike Error it still goes on to
          // the normal message update below.
          case ProjectState.NotActivated:
            progress.WorkflowActivationState = WorkflowActivationState.Problem;
            break;
          case ProjectState.Activated:
            progress.WorkflowActivationState = WorkflowActivationState.Activated;
            break;
          // Activation, Createprojectstructure and Userinstallation all show as progress, the same
          // as the default case.
          case ProjectState.Activation:
            progress.WorkflowActivationState = WorkflowActivationState.Progress;
            break;
          case ProjectState.Createprojectstructure:
            progress.WorkflowActivationState = WorkflowActivationState.Progress;
            break;
          case ProjectState.Userinstallation:
            progress.WorkflowActivationState = WorkflowActivationState.Progress;
            break;
          case ProjectState.Error:
            progress.WorkflowActivationState = WorkflowActivationState.Problem;
            // On Error the Info line gets the translated text: the device message if there is one,
            // otherwise the progress indicator's key and attributes.
            if (workerState.Message != null)
            {
              progress.Info = ErrorHelper.GetTranslatedErrorMessage(workerState.Message);
            }
            else
            {
              progress.Info = ErrorHelper.GetTranslatedProgressMessage(
              activationState.ProgressIndicator.ProgressMessageKey,
              activationState.ProgressIndicator.ProgressAttributes);
            }

            progress.ProgressMessage = Resources.Error;
            // The message line is fixed to the generic error text, and this return skips the
            // message update below so that text is not overwritten.
            return;
          // Rollback is the only state with its own tile state apart from Activated and the
          // problem states.
          case ProjectState.Rollback:
            progress.WorkflowActivationState = WorkflowActivationState.Rollback;
            break;
          // Any project state not listed here is shown as in progress.
          default:
            progress.WorkflowActivationState = WorkflowActivationState.Progress;
            break;
        }

        // Update message.
        if (workerState.Message != null)
        {
          // A device message takes precedence over the progress indicator, whose key and
          // attributes are used only when no message was sent.
          progress.ProgressMessage = ErrorHelper.GetTranslatedErrorMessage(workerState.Message);
        }
        else
        {
          progress.ProgressMessage = ErrorHelper.GetTranslatedProgressMessage(
            activationState.ProgressIndicator.ProgressMessageKey,
            activationState.ProgressIndicator.ProgressAttributes);
        }
      }
    }

    /// <summary>
    /// Event implementation for DoWork shutdown process in the background worker has been finished.
    /// </summary>
    /// <param name="sender">Origin of event call.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // A cancelled run forwards a Cancel command to the Finished listeners and leaves Next
      // disabled.
      if (e.Cancelled)
      {
        this.OnRaiseFinished(new DeploymentCardResultEventArgs(DeploymentWorkflowCommand.Cancel));
      }
      else if (e.Error != null)
      {
        this.pictureBoxActivation.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.Deployment_Error_IR;

        // A LocalizableException is logged under the activation error key together with the
        // project text; any other exception logs only its raw message.
        if (e.Error is LocalizableException)
        {
          string errormessage = ErrorHelper.GetTranslatedErrorMessage(e.Error as LocalizableException);
          this.Workflow.OnlineMessageLog.AddError(
            ErrorHelper.GetResourceKey(ErrorCode.ProjektActivationException),
            new object[] { this.Workflow.CurrentProjectInfo.ToString(), errormessage });
        }
        else
        {
          this.Workflow.OnlineMessageLog.AddError(e.Error.Message);
        }

        // Next is enabled after an error as well, so the user can move on from the card.
        this.buttonAdvNext.Enabled = true;
      }  
      else 
      {
        this.pictureBoxActivation.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.Deployment_Ready;
        this.buttonAdvNext.Enabled = true;
      }  
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Display Event handler.
   /// </summary>
    protected override void OnDisplaying()
    {
      base.OnDisplaying();
    
      // Next stays disabled until the worker completes without being cancelled.
      this.buttonAdvNext.Enabled = false;
      
      // Info data
      ProjectInfo projectInfo = this.Workflow.CurrentProjectInfo;
      CellDescription targetCell = this.Workflow.CurrentTargetCell;
      DeviceInfoCollection targets = this.Workflow.GetCurrentTargets();

    #region Progress

      // This only chooses the starting image. The worker still starts even when some targets are
      // unreachable.
      bool allDevicesReachable = this.Workflow.OnlineDevices.AllDeviceWatcher.TestOnline(targets);

      // Progress layout
      // Ready or error
      this.pictureBoxActivation.Image = allDevicesReachable ?
        global::BelneVel.KrcOnline.UI.Properties.Resources.Deployment_Ready :
        global::BelneVel.KrcOnline.UI.Properties.Resources.Deployment_Error_IR;

      // Project labels
      this.labelProject.Text = projectInfo.Name + "\n" + projectInfo.Version;
      this.labelCell.Text = targetCell.Name + "\n" + targetCell.Description;

      // Layout rows
      this.gridLayout1.Rows = (int)Math.Ceiling((double)targets.Count / 2);

      // Map
      this.targetMap.Clear();

      // List of targets.
      this.panelLayoutContainer.Controls.Clear();

      // The grid has two columns and its rows were set to half the target count, rounded up; for
      // example, 5 targets give ceil(2.5) = 3 rows. Null entries are skipped, so they get no tile
      // and no map entry.
      foreach (FullDeviceInfo target in targets)
      {
        if (target != null)
        {
          this.AddProgessInfo(target);
        }
      }

      #endregion

      // Start background worker.
      this.backgroundWorker.RunWorkerAsync();
    }

    #endregion

    /// <summary>
    /// Add the controller to the list of activation targets.
    /// </summary>
    /// <param name="target">Controller information.</param>
    private void AddProgessInfo(FullDeviceInfo target)
    {
      TargetActivationProgress targetActivationprogress = new TargetActivationProgress();
      // Dictionary.Add throws on a duplicate key, so two targets with the same id would abort
      // OnDisplaying before the worker starts.
      this.targetMap.Add(target.Id, targetActivationprogress);
      this.panelLayoutContainer.Controls.Add(targetActivationprogress);
      targetActivationprogress.BackColor = Color.Gainsboro;
      targetActivationprogress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      targetActivationprogress.MinimumSize = new System.Drawing.Size(185, 100);

      // The tile must be registered with gridLayout1 to be placed in the grid, with a preferred
      // size of 302x100 and a minimum of 185x100.
      this.gridLayout1.SetParticipateInLayout(targetActivationprogress, true);
      this.gridLayout1.SetPreferredSize(targetActivationprogress, new System.Drawing.Size(302, 100));

      // Title
      if (this.Workflow.OnlineDevices.IsOnline(target))
      {
        // A reachable target starts as an empty bar in the progress state.
        targetActivationprogress.WorkflowActivationState = WorkflowActivationState.Progress;
        targetActivationprogress.Progress = 0;
        targetActivationprogress.ProgressMessage = Resources.StartActivation;
      }
      else
      {
        // An unreachable target is shown as a full bar in the problem state. Its map entry still
        // exists, so later reports can overwrite this.
        targetActivationprogress.WorkflowActivationState = WorkflowActivationState.Problem;
        targetActivationprogress.Progress = 100;
        targetActivationprogress.ProgressMessage = Properties.Resources.TargetIsNotReachableByNetwork;
      }

      // The header shows the device name followed by its base address in parentheses.
      targetActivationprogress.Header = target.Name + " (" + target.BaseAddress + ")";

      // Device Information.
      targetActivationprogress.Info = target.Description;
    }

    /// <summary>
    /// Updates the layout coordinates.
    /// </summary>
    private void OnResizePanelLayoutContainer(object sender, System.EventArgs e)
    {
      // Get client rectangle.
      Rectangle layoutBounds = this.panelLayoutContainer.ClientRectangle;

      // If the display rectangle has different X and Y origins, 
      // use them.
      if (this.panelLayoutContainer.DisplayRectangle != layoutBounds)
      {
        // DisplayRectangle's origin follows the panel's scroll offset, so using it keeps the tiles
        // in step with scrolling.
        layoutBounds.X = this.panelLayoutContainer.DisplayRectangle.X;
        layoutBounds.Y = this.panelLayoutContainer.DisplayRectangle.Y;
      }

      // If containers have smaller margins than expected,
      // increase them to minimums when calculating the
      // new layout rectangle.
      if (this.panelLayoutContainer.ClientRectangle.Width < minLayoutWidth)
      {
        // For example, a 250x150 client area becomes layout bounds of 300x200, so tiles keep a
        // usable size instead of being squeezed.
        layoutBounds.Width = minLayoutWidth;
      }

      if (this.panelLayoutContainer.ClientRectangle.Height < minLayoutHeight)
      {
        layoutBounds.Height = minLayoutHeight;
      }

      // Set custom layout rectangle.
      if (this.panelLayoutContainer.ClientRectangle != layoutBounds)
      {
        // Custom bounds are set only when they differ from the client area. Otherwise
        // Rectangle.Empty clears them.
        this.gridLayout1.CustomLayoutBounds = layoutBounds;
      }
      else
      {
        this.gridLayout1.CustomLayoutBounds = Rectangle.Empty;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components owns the grid layout and the tooltip, which are disposed here; base.Dispose
      // then releases the controls from CardBase.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ActivateTargetProjectCard));
      this.panelLayoutContainer = new Panel();
      this.targetActivationProgress4 = new TargetActivationProgress();
      this.targetActivationProgress3 = new TargetActivationProgress();
      this.targetActivationProgress2 = new TargetActivationProgress();
      this.targetActivationProgress1 = new TargetActivationProgress();
      this.gridLayout1 = new Syncfusion.Windows.Forms.Tools.GridLayout(this.components);
      this.pictureBoxActivation = new PictureBox();
      this.labelProject = new Label();
      this.labelCell = new Label();
      this.toolTipButtons = new ToolTip(this.components);
      ((ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
      this.gradientPanelBottom.SuspendLayout();
      this.panelLayoutContainer.SuspendLayout();
      ((ISupportInitialize)(this.gridLayout1)).BeginInit();
      ((ISupportInitialize)(this.pictureBoxActivation)).BeginInit();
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
      // panelLayoutContainer
      // 
      resources.ApplyResources(this.panelLayoutContainer, "panelLayoutContainer");
      this.panelLayoutContainer.Controls.Add(this.targetActivationProgress4);
      this.panelLayoutContainer.Controls.Add(this.targetActivationProgress3);
      this.panelLayoutContainer.Controls.Add(this.targetActivationProgress2);
      this.panelLayoutContainer.Controls.Add(this.targetActivationProgress1);
      this.panelLayoutContainer.Name = "panelLayoutContainer";
      this.panelLayoutContainer.Resize += new System.EventHandler(this.OnResizePanelLayoutContainer);
      // 
      // targetActivationProgress4
      // 
      this.targetActivationProgress4.BackColor = Color.Gainsboro;
      this.targetActivationProgress4.BorderStyle = BorderStyle.FixedSingle;
      this.targetActivationProgress4.Header = "";
      this.targetActivationProgress4.Info = "";
      resources.ApplyResources(this.targetActivationProgress4, "targetActivationProgress4");
      this.targetActivationProgress4.MaximumSize = new Size(370, 100);
      this.gridLayout1.SetMinimumSize(this.targetActivationProgress4, ((Size)(resources.GetObject("targetActivationProgress4.MinimumSize"))));
      this.targetActivationProgress4.MinimumSize = new Size(185, 100);
      this.targetActivationProgress4.Name = "targetActivationProgress4";
      this.gridLayout1.SetParticipateInLayout(this.targetActivationProgress4, ((bool)(resources.GetObject("targetActivationProgress4.ParticipateInLayout"))));
      this.gridLayout1.SetPreferredSize(this.targetActivationProgress4, ((Size)(resources.GetObject("targetActivationProgress4.PreferredSize"))));
      this.targetActivationProgress4.Progress = 50;
      this.targetActivationProgress4.ProgressMessage = "Move to Save Position";
      this.targetActivationProgress4.WorkflowActivationState = WorkflowActivationState.Progress;
      // 
      // targetActivationProgress3
      // 
      this.targetActivationProgress3.BackColor = Color.Gainsboro;
      this.targetActivationProgress3.BorderStyle = BorderStyle.FixedSingle;
      this.targetActivationProgress3.Header = "";
      this.targetActivationProgress3.Info = "";
      resources.ApplyResources(this.targetActivationProgress3, "targetActivationProgress3");
      this.targetActivationProgress3.MaximumSize = new Size(370, 100);
      this.gridLayout1.SetMinimumSize(this.targetActivationProgress3, ((Size)(resources.GetObject("targetActivationProgress3.MinimumSize"))));
      this.targetActivationProgress3.MinimumSize = new Size(185, 100);
      this.targetActivationProgress3.Name = "targetActivationProgress3";
      this.gridLayout1.SetParticipateInLayout(this.targetActivationProgress3, ((bool)(resources.GetObject("targetActivationProgress3.ParticipateInLayout"))));
      this.gridLayout1.SetPreferredSize(this.targetActivationProgress3, ((Size)(resources.GetObject("targetActivationProgress3.PreferredSize"))));
      this.targetActivationProgress3.Progress = 50;
      this.targetActivationProgress3.ProgressMessage = "Move to Save Position";
      this.targetActivationProgress3.WorkflowActivationState = WorkflowActivationState.Progress;
      // 
      // targetActivationProgress2
      // 
      this.targetActivationProgress2.BackColor = Color.Gainsboro;
      this.targetActivationProgress2.BorderStyle = BorderStyle.FixedSingle;
      this.targetActivationProgress2.Header = "";
      this.targetActivationProgress2.Info = "";
      resources.ApplyResources(this.targetActivationProgress2, "targetActivationProgress2");
      this.targetActivationProgress2.MaximumSize = new Size(370, 100);
      this.gridLayout1.SetMinimumSize(this.targetActivationProgress2, ((Size)(resources.GetObject("targetActivationProgress2.MinimumSize"))));
      this.targetActivationProgress2.MinimumSize = new Size(185, 100);
      this.targetActivationProgress2.Name = "targetActivationProgress2";
      this.gridLayout1.SetParticipateInLayout(this.targetActivationProgress2, ((bool)(resources.GetObject("targetActivationProgress2.ParticipateInLayout"))));
      this.gridLayout1.SetPreferredSize(this.targetActivationProgress2, ((Size)(resources.GetObject("targetActivationProgress2.PreferredSize"))));
      this.targetActivationProgress2.Progress = 50;
      this.targetActivationProgress2.ProgressMessage = "Move to Save Position";
      this.targetActivationProgress2.WorkflowActivationState = WorkflowActivationState.Progress;
      // 
      // targetActivationProgress1
      // 
      this.targetActivationProgress1.BackColor = Color.Gainsboro;
      this.targetActivationProgress1.BorderStyle = BorderStyle.FixedSingle;
      this.targetActivationProgress1.Header = "";
      this.targetActivationProgress1.Info = "";
      resources.ApplyResources(this.targetActivationProgress1, "targetActivationProgress1");
      this.targetActivationProgress1.MaximumSize = new Size(370, 100);
      this.gridLayout1.SetMinimumSize(this.targetActivationProgress1, ((Size)(resources.GetObject("targetActivationProgress1.MinimumSize"))));
      this.targetActivationProgress1.MinimumSize = new Size(185, 100);
      this.targetActivationProgress1.Name = "targetActivationProgress1";
      this.gridLayout1.SetParticipateInLayout(this.targetActivationProgress1, ((bool)(resources.GetObject("targetActivationProgress1.ParticipateInLayout"))));
      this.gridLayout1.SetPreferredSize(this.targetActivationProgress1, ((Size)(resources.GetObject("targetActivationProgress1.PreferredSize"))));
      this.targetActivationProgress1.Progress = 30;
      this.targetActivationProgress1.ProgressMessage = "Move to Save Position";
      this.targetActivationProgress1.WorkflowActivationState = WorkflowActivationState.Progress;
      // 
      // gridLayout1
      // 
      this.gridLayout1.Columns = 2;
      this.gridLayout1.ContainerControl = this.panelLayoutContainer;
      this.gridLayout1.HGap = 2;
      this.gridLayout1.HorzFarMargin = 2;
      this.gridLayout1.HorzNearMargin = 2;
      this.gridLayout1.Rows = 2;
      this.gridLayout1.VGap = 2;
      // 
      // pictureBoxActivation
      // 
      resources.ApplyResources(this.pictureBoxActivation, "pictureBoxActivation");
      this.pictureBoxActivation.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.Deployment_Ready;
      this.pictureBoxActivation.Name = "pictureBoxActivation";
      this.pictureBoxActivation.TabStop = false;
      // 
      // labelProject
      // 
      resources.ApplyResources(this.labelProject, "labelProject");
      this.labelProject.Name = "labelProject";
      // 
      // labelCell
      // 
      resources.ApplyResources(this.labelCell, "labelCell");
      this.labelCell.Name = "labelCell";
      // 
      // ActivateTargetProjectCard
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelCell);
      this.Controls.Add(this.labelProject);
      this.Controls.Add(this.pictureBoxActivation);
      this.Controls.Add(this.panelLayoutContainer);
      this.Name = "ActivateTargetProjectCard";
      this.Controls.SetChildIndex(this.gradientPanelBottom, 0);
      this.Controls.SetChildIndex(this.panelLayoutContainer, 0);
      this.Controls.SetChildIndex(this.pictureBoxActivation, 0);
      this.Controls.SetChildIndex(this.labelProject, 0);
      this.Controls.SetChildIndex(this.labelCell, 0);
      ((ISupportInitialize)(this.gradientPanelBottom)).EndInit();
      this.gradientPanelBottom.ResumeLayout(false);
      this.panelLayoutContainer.ResumeLayout(false);
      ((ISupportInitialize)(this.gridLayout1)).EndInit();
      ((ISupportInitialize)(this.pictureBoxActivation)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
