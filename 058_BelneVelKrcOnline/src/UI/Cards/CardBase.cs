namespace BelneVel.KrcOnline.UI.Cards
{
  using System;
  using System.ComponentModel;
  using System.Net.NetworkInformation;
  using System.Windows.Forms;

  using BelneVel.Contracts;
  using BelneVel.Contracts.DeviceInfoService;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.KrcOnline.UI;
  using BelneVel.OnlineServicesFacade;

  /// <summary>
  /// Provides a base class for an installation card.
  /// Implementes Template Pattern.
  /// </summary>
  public class CardBase : UserControl
  {
    /// <summary>
    /// Contains definitions for a collection of image keys.
    /// </summary>
    protected static class ImageKeys
    {
      /// <summary>
      /// Device controller for NC connection.
      /// </summary>
      public const string DeviceController = "DeviceController";

      /// <summary>
      /// Target cell.
      /// </summary>
      public const string TargetCell = "TargetCell";

      /// <summary>
      /// Target Controller offline.
      /// </summary>
      public const string TargetOffline = "TargetOffline";

      /// <summary>
      /// Target Controller online.
      /// </summary>
      public const string TargetOnline = "TargetOnline";

      /// <summary>
      /// Target unknown state.
      /// </summary>
      public const string TargetUnknown = "TargetUnknown";
    }

    /// <summary>
    /// Notify if the card process is finished.
    /// </summary>
    internal event EventHandler<DeploymentCardResultEventArgs> Finished;

    /// <summary>
    /// Gets the flag showing whether the card is being checked for internal state.
    /// </summary>
    internal bool CancellationPending
    {
      get
      {
        // This returns false until the worker exists. It becomes true only after CancelAsync, and
        // the work code must poll it to stop.
        return this.backgroundWorker != null && this.backgroundWorker.CancellationPending;
      }
    }

    /// <summary>
    /// Gets a reference to the workflow state.
    /// </summary>
    internal DeploymentWorkFlow Workflow { get; private set; }

    /// <summary>
    /// Debug logger for Target Deployment Online.
    /// </summary>
    protected static readonly DebugLogger OnlineDebugLog =
      new DebugLogger("BelneVel.Online", 0, System.Diagnostics.TraceEventType.Information, "Deployment Card:", -1);

    /// <summary>
    /// The List of Images to show as state to a device. 
    /// </summary>
    protected readonly ImageList ImageListSmall;

    /// <summary>
    /// Described for features in the design.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Button to setup Next workflow.
    /// </summary>
    protected Button buttonAdvNext;

    /// <summary>
    /// Button to setup Cancel workflow.
    /// </summary>
    protected Button buttonAdvCancel;

    /// <summary>
    /// The panel on the foot of the card.
    /// </summary>
    protected Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanelBottom;

    /// <summary>
    /// Background worker task to manage the card tasks. Synrchonous process run with some target.
    /// </summary>
    protected BackgroundWorker backgroundWorker;

    /// <summary>
    /// Initializes a new instance of the <see cref="CardBase"/> class.
    /// </summary>
    public CardBase()
      : this(null) 
    { 
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CardBase"/> class.
    /// </summary>
    /// <param name="workflow">Workflow state.</param>
    protected CardBase(DeploymentWorkFlow workflow)
    {
      // Workflow is set before the designer code runs. The parameterless constructor leaves it
      // null, so members that use Workflow need the other constructor.
      this.Workflow = workflow;

      this.InitializeComponent();

      // Initialize the imagelist
      this.ImageListSmall = new ImageList
      {
        TransparentColor = System.Drawing.Color.Transparent
      };
      // These keys are the values GetImageKey returns, so the two must stay in step.
      this.ImageListSmall.Images.Add(ImageKeys.TargetCell, global::BelneVel.KrcOnline.UI.Properties.Resources.TreeCell);
      this.ImageListSmall.Images.Add(ImageKeys.TargetOnline, global::BelneVel.KrcOnline.UI.Properties.Resources.TreeDeviceControllerReal);
      this.ImageListSmall.Images.Add(ImageKeys.TargetOffline, global::BelneVel.KrcOnline.UI.Properties.Resources.TreeDeviceControllerOffline);
      this.ImageListSmall.Images.Add(ImageKeys.TargetUnknown, global::BelneVel.KrcOnline.UI.Properties.Resources.TreeDeviceControllerUnknown);
      this.ImageListSmall.Images.Add(ImageKeys.DeviceController, global::BelneVel.KrcOnline.UI.Properties.Resources.TreeDeviceControllerVirtual);
    }

    /// <summary>
    /// Method to cancel or stop the background worker running project.
    /// </summary>
    public void CancelAsync()
    {
      // This only raises the cancellation flag and does not stop the work. The worker must be
      // running with cancellation support, which InitializeComponent enables.
      this.backgroundWorker.CancelAsync();
    }

    /// <summary>
    /// Method to report a progress of the background worker to be runned.
    /// </summary>
    /// <param name="percentProgress">Progress percent.</param>
    /// <param name="userState">User state of the worker.</param>
    public void ReportProgress(int percentProgress, CardState userState)
    {
      // This is meant to be called from the worker thread. The ProgressChanged handler then runs
      // on the thread that started the worker.
      this.backgroundWorker.ReportProgress(percentProgress, userState);
    }

    /// <summary>
    /// Display Event handler.
    /// </summary>
    internal void Display()
    {
      // Derived cards do their setup and start their worker in OnDisplaying.
      this.OnDisplaying();
    }

    /// <summary>
    /// Enents executed before the card leave visibility.
    /// </summary>
    protected internal virtual void OnUnDisplaying()
    {
      ////#### Do nothing.
    }

    /// <summary>
    /// Find a device by its IP.
    /// </summary>
    /// <param name="baseAddress">IP of the device to found.</param>
    /// <returns>Device information.</returns>
    protected FullDeviceInfo FindDeviceByIp(string baseAddress)
    {
      // The provider is null if no such service is available, and it is passed on unchanged.
      var credentialProvider = this.GetService(typeof(ICredentialProvider)) as ICredentialProvider;

      // Try to ping the controller to check if the controller is visible in the network.
      var ping = new Ping();
      // Send blocks until a reply or timeout. It throws for a null or empty address.
      var reply = ping.Send(baseAddress);

      FullDeviceInfo deviceInfo;
      // An unreachable address returns null without querying the device.
      if (reply != null && reply.Status == IPStatus.Success)
      {
        // Get Device Information.
        DeviceInfo target = new DeviceInfo();
        target.BaseAddress = baseAddress;

        // The facade is disposed as soon as the device info has been read.
        using (DeviceInfoFacade facade = new DeviceInfoFacade(target, credentialProvider))
        {
          deviceInfo = facade.GetDeviceInfo();
        }
      }
      else
      {
        return null;
      }

      return deviceInfo;
    }

    /// <summary>
    /// Method to get an image for each state of device.
    /// </summary>
    /// <param name="device">Information regarding device list on client side.</param>
    /// <returns>Text representing Image at <see cref="ImageKeys"/> type.</returns>
    protected string GetImageKey(FullDeviceInfo device)
    {
      // A null device is a caller error. A device without an address is reported as unknown
      // instead.
      if (device == null)
      {
        throw new ArgumentNullException("device");
      }

      if (string.IsNullOrEmpty(device.BaseAddress))
      {
        return ImageKeys.TargetUnknown;
      }

      // An address is present here, so only the online state decides between online and offline.
      if (this.Workflow.OnlineDevices.IsOnline(device))
      {
        return ImageKeys.TargetOnline;
      }

      return ImageKeys.TargetOffline;
    }

    /// <summary>
    /// Event implementation to do work for the background worker. 
    /// Is invoked when an asynchronous operation is started 
    /// with the RunWorkerAsync method, and raises the DoWork event.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Arguments of event.</param>
    protected virtual void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      ////#### Do nothing.
    }

    /// <summary>
    /// Event incocated when the progress of the worker change.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Arguments of event.</param>
    protected virtual void OnBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      ////#### Do nothing.
    }

    /// <summary>
    /// Event incicated when the process of the worker is ending.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Arguments of event.</param>
    protected virtual void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      ////#### Do nothing.
    }
    #region Methods

    /// <summary>
    /// Method executed when cancel event is detected.
    /// </summary>
    protected virtual void OnCancel()
    {

      // While the worker runs, Cancel is disabled so the request is sent once. Finished is raised
      // later by the derived completion handler. When idle, the card finishes at once.
      if (this.backgroundWorker.IsBusy)
      {
        this.buttonAdvCancel.Enabled = false;
        this.CancelAsync();
      }
      else
      {
        this.OnRaiseFinished(new DeploymentCardResultEventArgs(DeploymentWorkflowCommand.Cancel));
      }
    }

    /// <summary>
    /// Event incicated when the card is going to be visible.
    /// </summary>
    protected virtual void OnDisplaying()
    {
      ////#### Do nothing.
    }

    /// <summary>
    /// Method executed when event notify to do next process is detected.
    /// </summary>
    protected virtual void OnNext()
    {
      // Default - Next Command.
      this.OnRaiseFinished(new DeploymentCardResultEventArgs(DeploymentWorkflowCommand.Next));
    }

    /// <summary>
    /// Run the finished event to notify the state of the card execution. Used by deriver classes.
    /// </summary>
    /// <param name="cmd">Command of event to be executed.</param>
    protected void OnRaiseFinished(DeploymentWorkflowCommand cmd)
    {
      // This wraps the command so derived cards need not build the event arguments.
      this.OnRaiseFinished(new DeploymentCardResultEventArgs(cmd));
    }

    /// <summary>
    /// Run the finished event to notify the state of the card execution.
    /// </summary>
    /// <param name="e">Event arguments encapsulate Command of event to be executed.</param>
    protected void OnRaiseFinished(DeploymentCardResultEventArgs e)
    {
      // With no subscriber, nothing happens.
      this.Finished?.Invoke(this, e);
    }

    #endregion

    /// <summary>
    /// Cancel Event
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Arguments of event.</param>
    private void ButtonAdvCancelClick(object sender, EventArgs e)
    {
      this.OnCancel();
    }

    /// <summary>
    /// Next Event.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Arguments of event.</param>
    private void ButtonAdvNextClick(object sender, EventArgs e)
    {
      this.OnNext();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only designer components are disposed here. The image list is not added to this container.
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CardBase));
      this.buttonAdvNext = new System.Windows.Forms.Button();
      this.gradientPanelBottom = new Syncfusion.Windows.Forms.Tools.GradientPanel();
      this.buttonAdvCancel = new System.Windows.Forms.Button();
      this.backgroundWorker = new BackgroundWorker();
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
      this.gradientPanelBottom.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonAdvNext
      // 
      resources.ApplyResources(this.buttonAdvNext, "buttonAdvNext");
      this.buttonAdvNext.Name = "buttonAdvNext";
      this.buttonAdvNext.Click += new System.EventHandler(this.ButtonAdvNextClick);
      // 
      // gradientPanelBottom
      // 
      resources.ApplyResources(this.gradientPanelBottom, "gradientPanelBottom");
      this.gradientPanelBottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo(System.Drawing.Color.Transparent);
      this.gradientPanelBottom.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
      this.gradientPanelBottom.BorderColor = System.Drawing.Color.Black;
      this.gradientPanelBottom.BorderSides = System.Windows.Forms.Border3DSide.Top;
      this.gradientPanelBottom.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
      this.gradientPanelBottom.Controls.Add(this.buttonAdvNext);
      this.gradientPanelBottom.Controls.Add(this.buttonAdvCancel);
      this.gradientPanelBottom.Name = "gradientPanelBottom";
      // 
      // buttonAdvCancel
      // 
      resources.ApplyResources(this.buttonAdvCancel, "buttonAdvCancel");
      this.buttonAdvCancel.Name = "buttonAdvCancel";
      this.buttonAdvCancel.Click += new System.EventHandler(this.ButtonAdvCancelClick);
      // 
      // backgroundWorker
      // 
      this.backgroundWorker.WorkerReportsProgress = true;
      this.backgroundWorker.WorkerSupportsCancellation = true;
      this.backgroundWorker.DoWork += new DoWorkEventHandler(this.OnBackgroundWorkerDoWork);
      this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnBackgroundWorkerRunWorkerCompleted);
      this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.OnBackgroundWorkerProgressChanged);
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Gainsboro;
      this.Controls.Add(this.gradientPanelBottom);
      this.Name = "CardBase";
      ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).EndInit();
      this.gradientPanelBottom.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
