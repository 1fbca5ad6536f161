namespace BelneVel.Dtms.EtherCat.UserInterface
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// User interface for generic EtherCat DTM.
  /// </summary>
  [ToolboxItem(false)]
  [ComVisible(true)]
  [Guid("1AF6532D-76A0-487A-AD8D-6FEAB48FD80A")]
  public class GenericDeviceDtmSettings : EtherCatDeviceSettings {
    /// <summary>
    /// Initializes a new instance of the <see cref="GenericDeviceDtmSettings" /> class.
    /// </summary>
    public GenericDeviceDtmSettings()
    {
      // Turn on temporary slave support for PDO configuration.
      this.EnableTempSlaveSupport = true;

      // The table may not exist yet at construction time; the flag is then only kept on the
      // settings object.
      if (this.ProcessDataTable != null)
      {
        // Passing the temp slave support to the PDO table to handle its drag&drop.
        this.ProcessDataTable.EnableTempSlaveSupport = true;
      }
    }
  }
}
