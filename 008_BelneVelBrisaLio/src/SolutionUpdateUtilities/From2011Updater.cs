/*
 * Migrates a controller's project data from an older format. It fills in a missing firmware
 * version and moves signal connections from an I/O adapter to a signal adapter. It also reworks
 * the FDT project: it renames a PROFINET DTM ProgId, replaces PROFINET device DTMs under
 * communication DTMs with the communication DTM's own device stack, and renames two bus DTMs. Two
 * per-controller tables link these steps: FdtSignalTable maps FDT signal names to channel paths,
 * and DtmReroutingTable maps each removed device DTM's system tag to its replacement's. Both are
 * cleared before the base update runs, and the VC connection and split files are then rewritten
 * from what the tables hold.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Syritia.Archive;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.Commands;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.SignalConnection;
using BelneVel.CoreUtil.Logging;
using IFdtProject = Syritia.Fdt.Container.IProject;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
  public class From2011Updater : SolutionUpdaterBase
  {
    /// <summary>
    /// Maps a removed device DTM's system tag to the system tag of the communication DTM that took
    /// its place; filled by ReplaceProfinetDeviceStack.
    /// </summary>
    private Dictionary<string, string> DtmReroutingTable = new Dictionary<string, string>();
    /// <summary>
    /// Maps an FDT signal's full name to its channel path, starting at the owning DTM's system tag;
    /// filled by InitializeFdtTable.
    /// </summary>
    private Dictionary<string, string> FdtSignalTable = new Dictionary<string, string>();

    private static void ProcessXml(
      IArchiveFolder folder,
      string filename,
      Action<XElement> action,
      string elementName)
    {
      // A missing file is not an error: the method returns and nothing is written.
      var file = folder.GetFile(filename);
      if (!file.Exists)
      {
        return;
      }

      XDocument document;
      // The whole document is loaded and the read stream closed before the same file is opened for
      // writing.
      using (var stream = file.OpenRead())
      using (var reader = XmlReader.Create(stream))
      {
        document = XDocument.Load(reader);
      }

      // Only direct children of the root with the given name reach the action, which edits them in
      // place before the document is saved back.
      foreach (var signal in document.Root.Elements(elementName))
      {
        action(signal);
      }

      using (var stream = file.OpenWrite())
      using (var writer = XmlWriter.Create(stream))
      {
        document.WriteTo(writer);
      }
    }

    protected override IDeviceController UpdateDeviceController(IDeviceController deviceController)
    {
      // Only a controller with no firmware version and language "8.1" gets the default "8.1.0";
      // any other controller is returned unchanged.
      if (string.IsNullOrEmpty(deviceController.FirmwareVersion) && deviceController.Language == "8.1")
      {
        deviceController.FirmwareVersion = "8.1.0";
      }

      return deviceController;
    }

    protected override void UpdateToolsForController(IDeviceController newController, IDeviceController oldController)
    {
      // Clearing first keeps entries from a previously updated controller out of this one.
      DtmReroutingTable.Clear();
      FdtSignalTable.Clear();

      base.UpdateToolsForController(newController, oldController);

      string root = ExternalFilesUtilities.GetRootPath(newController);
      var vcFolder = HelperArchiveFolder.GetFolder(root).GetFolder("VC");

      // Connections hold the FDT signal name in the SignalSystemName attribute of Signal1 and
      // Signal2; splits hold it in the SplitSourceSystemName child element.
      ProcessXml(vcFolder, "vc.cnl", UpdateSignals, "Connection");
      ProcessXml(vcFolder, "vc.spl", UpdateSplits, "SplitSignal");
    }

    private string ConvertFdtSignalName(string oldName)
    {
      string pathName;
      // Names not recorded from the FDT project are returned unchanged.
      if (!FdtSignalTable.TryGetValue(oldName, out pathName))
      {
        return oldName;
      }

      // The part before the first '/' is the DTM's system tag, and if that DTM was replaced it is
      // swapped for the communication DTM's tag. Example: "Dev7/In/Sig3" with Dev7 mapped to
      // "Comm1" gives "Comm1/In/Sig3".
      int slashIndex = pathName.IndexOf('/');
      string dtmPath = pathName.Substring(0, slashIndex);
      if (DtmReroutingTable.ContainsKey(dtmPath))
      {
        pathName = DtmReroutingTable[dtmPath] + pathName.Substring(slashIndex);
      }

      return pathName;
    }

    private void UpdateSignal(XElement signal)
    {
      // Only signals from the FDT signal adapter are renamed; all others keep their names.
      if (signal.Attribute("SignalProviderSystemName").Value != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
      {
        return;
      }

      var attribute = signal.Attribute("SignalSystemName");
      attribute.Value = ConvertFdtSignalName(attribute.Value);
    }

    private void UpdateSignals(XElement connection)
    {
      UpdateSignal(connection.Element("Signal1"));
      UpdateSignal(connection.Element("Signal2"));
    }

    private void UpdateSplits(XElement split)
    {
      // Unlike connections, splits hold the provider and source name as child elements rather than
      // attributes.
      if (split.Element("SignalProviderSystemName").Value != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
      {
        return;
      }

      var element = split.Element("SplitSourceSystemName");
      element.Value = ConvertFdtSignalName(element.Value);
    }

    protected override void ProcessSignals(
      IDeviceController oldController,
      IDeviceController newController,
      XElement oldConnections,
      XElement newConnections,
      XElement oldGroups,
      XElement newGroups,
      XElement oldSplits,
      XElement newSplits)
    {
      // newConnections is rebuilt from scratch and ends up holding only connections with at least
      // one converted signal.
      newConnections.RemoveAll();
      var processedConnections = new List<XElement>();

      foreach (var connection in oldConnections.Elements("Connection"))
      {
        var oldSignal1 = connection.Element("Signal1");
        var oldSignal2 = connection.Element("Signal2");
        var newSignal1 = ProcessSignal(oldSignal1);
        var newSignal2 = ProcessSignal(oldSignal2);

        // A side that ProcessSignal left alone keeps its old element. Because that element still
        // has a parent, LINQ to XML adds a copy of it.
        if (newSignal1 != null || newSignal2 != null)
        {
          var newConnection = new XElement("Connection");
          newConnection.Add(newSignal1 ?? oldSignal1, newSignal2 ?? oldSignal2);
          newConnections.Add(newConnection);
          processedConnections.Add(connection);
        }
      }

      // Converted connections are taken out of oldConnections only after the loop, because
      // removing them while Elements() is being enumerated would disturb the iteration.
      foreach (var processed in processedConnections)
      {
        processed.Remove();
      }
    }

    protected override void UpdateFdtProject(IFdtProject fdtProject, IDeviceController newController)
    {
      // The ProgId rename runs over the whole tree before any DTM below is initialized.
      fdtProject.UpdateProgIdOfDtm(
        "BelneVel.Dtms.Profinet.ProfinetWrapperDtm",
        "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm");

      // Signal names are recorded for every DTM before any device DTM is removed, so the table
      // still holds the channel paths of the DTMs that get replaced.
      foreach (IDtmProxy child in fdtProject.Children)
      {
        InitializeFdtTable(child);
      }

      // For each DTM whose single channel is named "PROFINET IO" (case ignored), device DTMs with
      // vendor id 411 and device type ids 768 and 769 are replaced. Only the second call sets
      // isVkrc.
      var communicationDtms = fdtProject.GetDtmsWithSingleCommunicationChannel("PROFINET IO", true);
      foreach (var dtm in communicationDtms)
      {
        var channel = dtm.Children[0] as IFdtChannelProxy;
        var wrapper = channel.GetDtm(411, 768, Logger, FdtContainer);
        ReplaceProfinetDeviceStack(dtm, wrapper, false);

        wrapper = channel.GetDtm(411, 769, Logger, FdtContainer);
        ReplaceProfinetDeviceStack(dtm, wrapper, true);
      }

      // Renames the first top-level DTM with the given exact original name, if there is one.
      fdtProject.UpdateOriginalName("ECAT-CTRLBUS", "LANDALIA Controller Bus (KCB)");
      fdtProject.UpdateOriginalName("SYS-X48", "LANDALIA System Bus (SYS-X48)");
    }

    private void InitializeFdtTable(IDtmProxy dtm)
    {
      // A DTM that fails to initialize is logged and skipped together with its whole subtree.
      if (!FdtContainer.EnsureIsInitialized(dtm))
      {
        Logger.WriteError(
          string.Format(
            CultureInfo.InvariantCulture,
            "Failed to initialize DTM '{0}': ProgId {1}, ClassId {2}",
            dtm.Name,
            dtm.ProgId,
            dtm.ClassId));
        return;
      }

      foreach (IDtmSignal dtmSignal in dtm.FieldbusSignals)
      {
        string channelPath = dtmSignal.ChannelPath;
        // Signals without a channel path are not recorded, so ConvertFdtSignalName leaves their
        // names unchanged.
        if (channelPath == string.Empty)
        {
          continue;
        }

        // The prefix before the DTM's own system tag is cut off. Example: channel path
        // "Bus/Dev7/In/Sig3" with tag "Dev7" stores "Dev7/In/Sig3". Each full name may be added
        // only once, since Add throws on a repeated key.
        int offset1 = channelPath.IndexOf(dtm.SystemTag, StringComparison.Ordinal);
        FdtSignalTable.Add(dtmSignal.FullName, channelPath.Substring(offset1));
      }

      foreach (var child in dtm.DtmChildren)
      {
        InitializeFdtTable(child);
      }
    }

    private ushort GetNoOfProfinetIos(IDtmProxy deviceDtm)
    {
      // Returns 0 unless the chain from parameters down to the module list is non-null throughout.
      // It also needs exactly one bus information, one user-defined bus, one PROFINET device and
      // one AR.
      IDtmParameters parameters = deviceDtm.GetParameters();
      if (parameters == null)
      {
        return 0;
      }

      IDtmDevice device = parameters.DtmDevice;
      if (device == null)
      {
        return 0;
      }

      if (device.BusInformations == null)
      {
        return 0;
      }

      if (device.BusInformations.Count != 1)
      {
        return 0;
      }

      IBusInformation busInformation = device.BusInformations[0];
      if (busInformation == null)
      {
        return 0;
      }

      if (busInformation.UserDefinedBusses == null)
      {
        return 0;
      }

      if (busInformation.UserDefinedBusses.Count != 1)
      {
        return 0;
      }

      IUserDefinedBus bus = busInformation.UserDefinedBusses[0];
      if (bus == null)
      {
        return 0;
      }

      IProfinetDeviceList profinetDeviceList = bus.ProfinetDeviceList;
      if (profinetDeviceList == null)
      {
        return 0;
      }

      if (profinetDeviceList.Devices == null)
      {
        return 0;
      }

      if (profinetDeviceList.Devices.Count != 1)
      {
        return 0;
      }

      IProfinetDevice device8 = profinetDeviceList.Devices[0];
      if (device8 == null)
      {
        return 0;
      }

      if (device8.AR == null)
      {
        return 0;
      }

      if (device8.AR.Count != 1)
      {
        return 0;
      }

      IProfinetAR profinetAr = device8.AR[0];
      if (profinetAr == null)
      {
        return 0;
      }

      IProfinetModuleList moduleList = profinetAr.ModuleList;
      if (moduleList == null)
      {
        return 0;
      }

      if (moduleList.Modules == null)
      {
        return 0;
      }

      foreach (IProfinetModule module in moduleList.Modules)
      {
        // Only the module in slot 2 decides the result. Its ident number may have set bits only in
        // bits 8 through 18; any other set bit returns 0.
        if (module.SlotNumber != 2)
        {
          continue;
        }

        if ((module.ModuleIdentNumber & 0xFFFFFFFFFFF800FF) != 0)
        {
          return 0;
        }

        // Shifting right by 4 gives the count, e.g. 0x200 gives 0x20 = 32. The largest value that
        // passes the mask, 0x7FF00, gives 0x7FF0, so the cast to ushort does not truncate.
        return (ushort)(module.ModuleIdentNumber >> 4);
      }

      return 0;
    }

    private XElement ProcessSignal(XElement signal)
    {
      // Null means the signal stays as it is: it is missing, comes from another provider, or is
      // one of the digital or analog input/output signals.
      if (signal == null)
      {
        return null;
      }

      if (signal.Attribute("SignalProviderSystemName").Value != "KrcIoAdapter")
      {
        return null;
      }

      string signalName = signal.Attribute("SignalSystemName").Value;
      if (signalName.StartsWith("KrcIoAdapter/DigitalInput"))
      {
        return null;
      }

      if (signalName.StartsWith("KrcIoAdapter/DigitalOutput"))
      {
        return null;
      }

      if (signalName.StartsWith("KrcIoAdapter/AnalogInput"))
      {
        return null;
      }

      if (signalName.StartsWith("KrcIoAdapter/AnalogOutput"))
      {
        return null;
      }

      // A new element with the same name is built: the provider becomes KrcSignalAdapter, the
      // system and display names are copied, and any other attributes of the old signal are
      // dropped.
      var newSignal = new XElement(signal.Name);
      newSignal.Add(new XAttribute("SignalProviderSystemName", "KrcSignalAdapter"));
      newSignal.Add(new XAttribute("SignalSystemName", signalName));
      newSignal.Add(new XAttribute("DisplayName", signal.Attribute("DisplayName").Value));

      return newSignal;
    }

    private void ReplaceProfinetDeviceStack(
      IDtmProxy communicationDtm,
      IDtmProxy deviceDtm,
      bool isVkrc)
    {
      // No matching device DTM under the channel means there is nothing to replace.
      if (deviceDtm == null)
      {
        return;
      }

      if (!FdtContainer.EnsureIsInitialized(communicationDtm))
      {
        Logger.WriteError("Failed to initializie " + communicationDtm.OriginalName);
        return;
      }

      object instance = communicationDtm.EncapsulatedObject;
      if (instance == null)
      {
        Logger.WriteError("No instance for " + communicationDtm.Name);
        return;
      }

      // The IO count is read from the device DTM before it is removed.
      ushort noOfIos = GetNoOfProfinetIos(deviceDtm);

      // These properties are set by name on the communication DTM's encapsulated object. A failing
      // set is logged, and the remaining steps still run.
      SetProperty(instance, "IsVKRC", isVkrc);
      SetProperty(instance, "UseDeviceStack", true);
      SetProperty(instance, "NumberOfIOs", noOfIos);
      // Dialogs and DTM controls are turned off only for the removal. Because every exception from
      // it is caught, both flags are restored afterwards in all cases.
      FdtContainer.ShowDtmControls = false;
      FdtContainer.PrivateDialogsEnabled = false;
      // The rename happens before removal, so a failure message shows the replacement name.
      deviceDtm.Name = "(Replaced Old Master Circuit)";
      try
      {
        if (!FdtContainer.RemoveChild(deviceDtm))
        {
          Logger.WriteError("Failed to remove DTM " + deviceDtm.Name);
        }
      }
      catch (Exception ex)
      {
        Logger.WriteException(ex);
      }

      FdtContainer.PrivateDialogsEnabled = true;
      FdtContainer.ShowDtmControls = true;

      // The rerouting entry is added even if removal failed, so the device DTM's signals are
      // redirected to the communication DTM either way.
      DtmReroutingTable.Add(deviceDtm.SystemTag, communicationDtm.SystemTag);
    }

    private void SetProperty(object instance, string name, object value)
    {
      // A failing SetValue is logged and swallowed, so one rejected property does not stop the
      // others.
      var property = instance.GetType().GetProperty(name);
      try
      {
        property.SetValue(instance, value, null);
      }
      catch (Exception ex)
      {
        Logger.WriteException(ex);
      }
    }
  }
}
