/*
 * User control that only displays one label whose text and layout come from the control's
 * resources. It builds its designer components and disposes the designer container when explicitly
 * disposed.
 */
using System.Windows.Forms;

namespace Syritia.Tci.UI.Controls
{
  using System.Diagnostics.CodeAnalysis;

  public partial class FinishControl : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FinishControl"/> class.
    /// </summary>
    public FinishControl()
    {
      this.InitializeComponent();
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
