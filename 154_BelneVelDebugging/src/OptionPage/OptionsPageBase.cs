using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Syritia.UIFramework;

namespace BelneVel.Debugging.OptionPage {
  /// <summary>
  /// Base class for option pages with wpf controls.
  /// </summary>
  public abstract class OptionsPageBase : System.Windows.Forms.UserControl, ISyritiaOptionsPage, IServiceProvider {
    #region Member variables
    /// <summary>
    /// True, if changes should be saved.
    /// </summary>
    private bool saveConfiguration;

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Hosts the WPF element returned by CreateOptionsControl and fills the whole page.
    /// </summary>
    private System.Windows.Forms.Integration.ElementHost elementHost;
    #endregion

    #region Construction / Destruction
    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsPageBase"/> class.
    /// </summary>
    public OptionsPageBase() {
      this.InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region ISyritiaOptionsPage Members
    /// <summary>
    /// Save the configuration.
    /// </summary>
    public virtual void Apply() {
      // This flag is later passed to OptionsDialogClosed. An override that does not call this base
      // method leaves it false.
      this.saveConfiguration = true;
    }

    /// <summary>
    /// This method is not reachable.
    /// </summary>
    /// <returns></returns>
    public virtual bool CanHelp() {
      return false;
    }

    /// <summary>
    /// This method is not reachable.
    /// </summary>
    public virtual void Help() {
    }

    /// <summary>
    /// Initializes the control.
    /// </summary>
    public virtual void Initialize() {
      // This expects the page's parent to sit directly in the dialog Form. With any other layout,
      // no close notification is received.
      this.AttachToDialogClosedEvent();

      // Each call creates a new control that replaces the previous child.
      var wpfOptionsUI = this.CreateOptionsControl();

      this.elementHost.Child = wpfOptionsUI;
    }

    /// <summary>
    /// This method is not reachable.
    /// </summary>
    public virtual void ShowError() {
    }

    /// <summary>
    /// Gets an service from the serviceprovider.
    /// </summary>
    /// <param name="serviceType">Type of the service.</param>
    /// <returns></returns>
    public object GetService(Type serviceType) {
      // Forwards to Component.GetService, which returns null when the control has no site.
      return base.GetService(serviceType);
    }

    /// <summary>
    /// Options dialog is closed. 
    /// </summary>
    /// <param name="save">If true, save the configuration.</param>
    protected virtual void OptionsDialogClosed(bool save) {
    }
    #endregion

    #region Non public methods
    /// <summary>
    /// Attaches to the closed event of the dialog.
    /// </summary>
    private void AttachToDialogClosedEvent() {
      Control control = this.Parent;

      if (control == null) {
        return;
      }

      Form parentForm = control.Parent as Form;

      if (parentForm == null) {
        return;
      }

      // The handler keeps this page reachable from the form until the form closes.
      parentForm.Closed += new EventHandler(this.OptionsDialogClosed);
    }

    /// <summary>
    /// Detaches from the closed event of the dialog.
    /// </summary>
    private void OptionsDialogClosed(object sender, EventArgs e) {
      // The handler is removed after the first close. The new delegate equals the one added, since
      // both share the same target and method.
      this.OptionsDialogClosed(this.saveConfiguration);

      ((Form)sender).Closed -= new EventHandler(this.OptionsDialogClosed);
    }

    /// <summary>
    /// Creates the UI element for the options page.
    /// </summary>
    /// <returns>
    /// Own created element.
    /// </returns>
    protected abstract UIElement CreateOptionsControl();

    #region ISyritiaOptionsPage Members

    bool ISyritiaOptionsPage.Validate() {
      // Maps the interface call onto ContainerControl.Validate.
      return this.Validate();
    }

    #endregion

    #endregion

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.elementHost = new System.Windows.Forms.Integration.ElementHost();
      this.SuspendLayout();
      // 
      // elementHost
      // 
      this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost.Location = new System.Drawing.Point(0, 0);
      this.elementHost.Margin = new System.Windows.Forms.Padding(5);
      this.elementHost.Name = "elementHost";
      this.elementHost.Size = new System.Drawing.Size(440, 320);
      this.elementHost.TabIndex = 0;
      this.elementHost.Text = "elementHost1";
      this.elementHost.Child = null;
      // 
      // OptionsPageBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.elementHost);
      this.Name = "XmlOptionsPage";
      this.Size = new System.Drawing.Size(440, 320);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
