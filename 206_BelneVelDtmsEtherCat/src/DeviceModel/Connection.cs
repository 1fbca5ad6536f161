using System;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  /// <summary>
  /// Represents the Dtm-Connection from WovDtm-Bus to Bus-Coupler.
  /// It keeps the information, how to identify the Bus Coupler, besides the ICommChannel instance is stored.
  /// This enables the Bus Coupler to communicate over the same ICommChannel.
  /// </summary>
  internal class Connection
  {
    // The Reference ID of the connection from the EtherCAT DTM to the Bus Coupler buschannel branch (not in the bus)
    public Guid Reference { get; private set; }
    public IDtm Dtm { get;  private set;}

    // The Reference ID of the Bus Coupler in the bus branch for identifying the concerning Bus Coupler during communication calls.
    //  (Communication may take place with multiple Bus Couplers after logging in once over the same ICommChannel Instance.)
    public Guid ReferenceOfBusCoupler { get; private set; }

    /// <summary>
    /// Parameterless constructor kept private, so other code must supply all three values.
    /// </summary>
    private Connection() { }

    public Connection(Guid reference, Guid referenceOfBusCoupler, IDtm dtm)
    {
      this.Reference = reference;
      this.ReferenceOfBusCoupler = referenceOfBusCoupler;
      this.Dtm = dtm;
    }
  }
}
