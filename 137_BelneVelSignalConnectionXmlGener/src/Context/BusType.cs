/*
 * Describes one fieldbus for XML generation: the driver name for the device controller, and the
 * bus instances built from the context's communication DTMs for that fieldbus. The constructor
 * does all the work, so every property is fixed once construction ends. For each communication DTM
 * it works out an input name and an output name through GetDriverInstanceName. For five fieldbus
 * kinds it then appends a running number to both names. A DTM whose two names end up equal gives
 * one shared instance; otherwise it gives one input instance and one output instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Syritia.Fdt.Container;
using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.Context
{
  /// <summary>
  /// Provides information about a particular bus type that can be used by XML code generation components.
  /// </summary>
  internal class BusType : IBusType
  {
    #region fields and properties

    /// <summary>
    /// Holds one bus instance: its owning bus type, its communication DTM, the resolved instance
    /// name, and whether it carries the input, output or shared process image. All values are set
    /// once in the constructor.
    /// </summary>
    private class Instance : IBusInstance
    {
      #region fields and properties

      public IBusType Owner { get; private set; }

      public IDtmProxy CommunicationDtm { get; private set; }

      public string Name { get; private set; }

      public ProcessImageType ProcessImageType { get; private set; }

      #endregion

      #region construction and finalization

      internal Instance(BusType owner, IDtmProxy communicationDtm, string instanceName, ProcessImageType processImageType)
      {
          this.ProcessImageType = processImageType;
          this.Owner = owner;
          this.Name = instanceName;
          this.CommunicationDtm = communicationDtm;
      }

      #endregion
    }

    /// <summary>
    /// Gets the bus instances that are related to this bus type.
    /// </summary>
    public ReadOnlyCollection<IBusInstance> Instances { get; private set; }

    public Fieldbus Fieldbus { get; private set; }

    public string Name { get; private set; }

    public IXmlGenerationContext Context { get; private set; }

    #endregion

    #region construction and finalization

    /// <summary>
    /// Creates a new instance of the BusType class setting all its properties
    /// needed to initialize the XML code generator.
    /// </summary>
    internal BusType(IXmlGenerationContext context, Fieldbus fieldbus)
    {
        this.Context = context;
        this.Fieldbus = fieldbus;
        // The driver name comes from the generation service for this controller and fieldbus, and
        // no per-DTM data goes into it.
        this.Name = context.XmlGenerationService.GetDriverName(context.DeviceController, fieldbus);

        IList<IBusInstance> busInstances = new List<IBusInstance>();

        // The communication DTMs for this fieldbus are read from the context. Their order decides
        // which DTM gets which running number below.
        ReadOnlyCollection<IDtmProxy> communicationDtms = context.CommunicationDtms[fieldbus];

        // There is one counter per numbered fieldbus kind, starting at 1. A counter only advances
        // when a suffix was actually added, so numbers stay gapless within a fieldbus.
        int vspCount = 1;
        int xfcCount = 1;
        int kvpCount = 1;
        int ecbCount = 1;
        int ecbUsedCount = 1;

        foreach (var communicationDtm in communicationDtms)
        {
            string iPDriverInstanceName = GetDriverInstanceName(context, fieldbus, communicationDtm, ProcessImageType.Input);
            string oPDriverInstanceName = GetDriverInstanceName(context, fieldbus, communicationDtm, ProcessImageType.Output);

            switch (fieldbus)
            {
                case Fieldbus.Vsp:
                    {
                        // Only the output name is checked against this fixed name. When it
                        // differs, the same number goes onto both names. For example, input "A"
                        // and output "B" on the second numbered DTM become "A2" and "B2". An empty
                        // resolved name becomes just the number, for example "1".
                        if (!oPDriverInstanceName.Equals("SYS-X44"))
                        {
                            oPDriverInstanceName = string.Format("{0}{1}", oPDriverInstanceName, vspCount);
                            iPDriverInstanceName = string.Format("{0}{1}", iPDriverInstanceName, vspCount);
                            vspCount++;
                        }
                    }
                    break;
                case Fieldbus.Xfc:
                    {
                        if (!oPDriverInstanceName.Equals("SYS-X44"))
                        {
                            oPDriverInstanceName = string.Format("{0}{1}", oPDriverInstanceName, xfcCount);
                            iPDriverInstanceName = string.Format("{0}{1}", iPDriverInstanceName, xfcCount);
                            xfcCount++;
                        }
                    }
                    break;
                case Fieldbus.Kvp:
                    {
                        if (!oPDriverInstanceName.Equals("SYS-X44"))
                        {
                            oPDriverInstanceName = string.Format("{0}{1}", oPDriverInstanceName, kvpCount);
                            iPDriverInstanceName = string.Format("{0}{1}", iPDriverInstanceName, kvpCount);
                            kvpCount++;
                        }
                    }
                    break;
                case Fieldbus.Ecb:
                    {
                        if (!oPDriverInstanceName.Equals("SYS-X44"))
                        {
                            oPDriverInstanceName = string.Format("{0}{1}", oPDriverInstanceName, ecbCount);
                            iPDriverInstanceName = string.Format("{0}{1}", iPDriverInstanceName, ecbCount);
                            ecbCount++;
                        }
                    }
                    break;
                case Fieldbus.EcbUsed:
                    {
                        if (!oPDriverInstanceName.Equals("SYS-X44"))
                        {
                            oPDriverInstanceName = string.Format("{0}{1}", oPDriverInstanceName, ecbUsedCount);
                            iPDriverInstanceName = string.Format("{0}{1}", iPDriverInstanceName, ecbUsedCount);
                            ecbUsedCount++;
                        }
                    }
                    break;
            }

            // Equal names mean the DTM is described by a single Share instance. Otherwise,
            // separate Input and Output instances are added, input first.
            if (iPDriverInstanceName == oPDriverInstanceName)
            {
                busInstances.Add(new Instance(this, communicationDtm, iPDriverInstanceName, ProcessImageType.Share));
            }
            else
            {
                busInstances.Add(new Instance(this, communicationDtm, iPDriverInstanceName, ProcessImageType.Input));
                busInstances.Add(new Instance(this, communicationDtm, oPDriverInstanceName, ProcessImageType.Output));
            }
        }

        // The list is wrapped read-only, so callers can't add or remove instances after
        // construction.
        this.Instances = new ReadOnlyCollection<IBusInstance>(busInstances);
    }

    #endregion
    /// <summary>
    /// Asks the generation service for the DTM's own instance name first. Only if that is null or
    /// empty does it walk up the ParentDtm chain.
    /// </summary>
    private static string GetDriverInstanceName(IXmlGenerationContext context, Fieldbus fieldbus, IDtmProxy communicationDtm, ProcessImageType processImageType)
    {
      string name = context.XmlGenerationService.GetDriverInstanceName(context, communicationDtm, processImageType);
      if (!string.IsNullOrEmpty(name))
      {
        return name;
      }

      // nameSlots is used as a composite format string, and its {0} receives the first non-empty
      // name found on an ancestor, nearest parent first.
      string nameSlots = context.XmlGenerationService.GetFieldbusInstanceName(fieldbus);
      for (var walk = communicationDtm.ParentDtm; walk != null; walk = walk.ParentDtm)
      {
        name = context.XmlGenerationService.GetDriverInstanceName(context, walk, processImageType);
        if (!string.IsNullOrEmpty(name))
        {
          return string.Format(nameSlots, name);
        }
      }
      // String.Empty comes back when neither the DTM nor any ancestor yields a name.
      return string.Empty;
    }
  }
}
