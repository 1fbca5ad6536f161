using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
  /// <summary>
  /// Control showing the DTM catalog; hosted by <see cref="Syritia.Fdt.OSUI.Controls.DtmCatalogControlContainer"/>.
  /// </summary>
  public partial class DtmCatalogCtrl : UserControl
  {
  }
}
