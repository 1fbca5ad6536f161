using System;
using BelneVel.SignalConnection.Common.HelperClasses;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
  /// <summary>
  ///   Provides methods to get an instance of a <see cref="IChannelProxyFactory"/>. 
  /// </summary>
  internal class ChannelProxyFactoryManager : IChannelProxyFactoryManager
  {
    /// <summary>
    /// Gets an instance of a dedicated channel proxy factory.
    /// </summary>
    /// <param name="dtm">The dtm proxy of a bus master dtm.</param>
    /// <param name="busCategory">The bus category.</param>
    /// <param name="xmlNamespace">The XML namespace.</param>
    /// <returns>
    /// A dedicated channel proxy factory.
    /// </returns>
    public IChannelProxyFactory GetChannelProxyFactory(
      IDtmProxy dtm,
      Guid busCategory,
      string xmlNamespace)
    {
      return CreateNewChannelProxyFactory(dtm, busCategory, xmlNamespace);
    }

    /// <summary>
    /// Selects a factory by the channel parameter schema namespace. The CIP schema yields null, so
    /// callers must handle a missing factory. Unknown schemas get the generic factory.
    /// </summary>
    private static IChannelProxyFactory CreateNewChannelProxyFactory(IDtmProxy dtm, Guid busCategory, string xmlNamespace)
    {
      switch (xmlNamespace)
      {
        case "x-schema:FDTProfinetIOChannelParameterSchema.xml":
          return new ProfinetChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTInterbusChannelParameterSchema.xml":
          return new InterbusChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTEtherCATChannelParameterSchema.xml":
          return new EtherCatChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTProfibusChannelParameterSchema.xml":
          return new ProfibusChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTProgrammableFocusingChannelParameterSchema.xml":
          return new ProgrammableChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTDevIOChannelParameterSchema.xml":
          return new DeviceIOChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTEtherCatEniChannelParameterSchema.xml":
          return new EtherCatEniChannelProxyFactory(dtm, busCategory);
        case "x-schema:LANDALIADeviceNetChannelParameterSchema.xml":
          return new DeviceNetChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTArcLinkChannelParameterSchema.xml":
          return new ArcLinkChannelProxyFactory(dtm, busCategory);
        case "x-schema:FDTCIPChannelParameterSchema.xml":
          return null;
        default:
          return new ChannelProxyFactory(dtm, busCategory);
      }
    }
  }
}
