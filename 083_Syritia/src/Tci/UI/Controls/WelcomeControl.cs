/*
 * User control that turns a designer checkbox into the ForceSetupOfCommunicationDtm setting of the
 * invocation interface. Initialize must be called with a non-null interface before the user
 * toggles the box, because the CheckedChanged handler writes to it. The designer sets Checked
 * before attaching the handler, so construction does not set the flag.
 */
using System;
using System.Windows.Forms;

using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.UI.Controls
{
  using System.Diagnostics.CodeAnalysis;

  public partial class WelcomeControl : UserControl
  {
    IInvocationInterface invocationInterface;

    /// <summary>
    /// Initializes a new instance of the <see cref="WelcomeControl"/> class.
    /// </summary>
    public WelcomeControl()
    {
      this.InitializeComponent();
    }

    public void Initialize(IInvocationInterface invocationInterface)
    {
      // Stored before the null check, so a null argument still replaces any earlier interface
      // before the throw.
      this.invocationInterface = invocationInterface;
      if (this.invocationInterface == null)
      {
        throw new ArgumentNullException("invocationInterface");
      }
    }

    /// <summary>
    /// Changes the ViewCommunicationSettings 
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event arguments</param>
    private void viewCommunicationSettingsStepCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox checkBox = sender as CheckBox;
      if (checkBox != null)
      {
        // The mapping is inverted: unchecking sets the flag to true, and checking sets it to
        // false.
        this.invocationInterface.ForceSetupOfCommunicationDtm = !checkBox.Checked;
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId="components",
      Justification="Is disposed via _disposableItems"
      )]
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
