/*
 * Wraps a DTM tree node as an EtherCAT config. Bus data and variables are read once at
 * construction, the toolkit config is resolved lazily and cached, and the CTK hash is requested
 * from the nearest enclosing Device node for this node's bus address.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using Syritia.Fdt.Container;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices
{
  internal class EtherCatConfig : IEtherCatConfig
  {
    private readonly IActiveDtmTreeNode dtmNode;

    private IEtherCatDeviceConfig device;

    internal EtherCatConfig(IActiveDtmTreeNode dtm)
    {
      this.dtmNode = dtm;
      // The null-conditional yields a null bus when the node has no user-defined bus.
      this.EtherCatUserDefinedBus = dtm.GetUserDefinedBus()?.ecat_EtherCAT;
      this.DtmVariables = dtm.GetDtmVariables();
    }

    public DtmType NodeType => this.dtmNode.DtmType;

    public string GetCtkHashConfig()
    {
      var masterNode = this.dtmNode.Parent;
      // Walks up through the parents to the first ancestor of type Device, which is treated as the
      // master.
      while (masterNode.DtmType != DtmType.Device)
      {
        masterNode = masterNode.Parent;
      }

      // Both nodes are initialized before the master's proxy object is cast and queried.
      masterNode.Initialize();
      this.dtmNode.Initialize();
      var deviceConfig = masterNode.DtmProxy.EncapsulatedObject as IEtherCatStack;
      if (deviceConfig != null)
      {
        var slaveAddress = this.GetPhysicalAddress();
        return deviceConfig.GetConfigHashOfDtm(slaveAddress);
      }
      // Returns null when the master's object is not an IEtherCatStack.
      return null;
    }

    public EtherCAT EtherCatUserDefinedBus { get; }

    public DtmVariables DtmVariables { get; }

    public bool Save()
    {
      return this.dtmNode.Save();
    }

    public IEtherCatDeviceConfig ToolkitConfig
    {
      get
      {
        // The cast result is cached only once it is non-null, so a failed cast is tried again on
        // the next access.
        return device ?? (device = dtmNode.GetDtmInstance as IEtherCatDeviceConfig);
      }
    }

    private uint GetPhysicalAddress()
    {
      // A non-numeric address, or one outside the ushort range such as "70000", yields address 0.
      if (!ushort.TryParse(this.EtherCatUserDefinedBus.EtherCATDeviceIdentity.fdt_busAddress, out var physicalAddr))
        return 0;
      return physicalAddr;
    }
  }
}
