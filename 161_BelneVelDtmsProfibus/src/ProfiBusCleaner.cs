/*
 * Removes signal connections that touch ProfiBus GSD DTMs, but only once, and only when two things
 * hold: the project came from an older creation-tool build, and some connected device's configured
 * modules disagree with its GSD data. Clean puts the signal connection service into a field, which
 * the removal loop later needs to resolve signal providers, and then passes all connections to
 * CleanProfiBusConnections. That method skips the work when a ProfiBus.info marker already sits in
 * the FieldBusCorrections repository, when that repository cannot be reached, or when the creation
 * version is new enough. Otherwise it deletes, logs and reports the affected connections and
 * writes the marker, so later calls do nothing.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Dtms.Profibus.Resources;
using BelneVel.Dtms.Profibus.TalmevioAnalyseTool;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace BelneVel.Dtms.Profibus
{
  internal class ProfiBusCleaner
  {
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Set by Clean and read by the removal loop in CleanProfiBusConnections, so Clean must run
    /// before that loop.
    /// </summary>
    private ISignalConnectionService connectionService;
    /// <summary>
    /// Name of the marker entry in the routing repository; its presence means the cleanup has
    /// already run.
    /// </summary>
    private const string ProfibusInfoFileName = "ProfiBus.info";

    public ProfiBusCleaner(IServiceProvider serviceProvider)
    {
      this.serviceProvider = serviceProvider;
    }

    public void Clean()
    {
      connectionService =
        serviceProvider.GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
      CleanProfiBusConnections(connectionService.Connections);
    }

    private static string CreateProfiBusInfo()
    {
      // CloseOutput lets disposing the writer release the temp file, so the caller can add it and
      // then delete it. The content is an indented ProfiBus element holding a datum element, with
      // no XML declaration.
      var xmlWriterSettings = new XmlWriterSettings
      {
        Indent = true,
        IndentChars = "    ",
        CloseOutput = true,
        OmitXmlDeclaration = true
      };
      var temp = Path.GetTempFileName();
      using (var xmlWriter = XmlWriter.Create(temp, xmlWriterSettings))
      {
        xmlWriter.WriteStartElement("ProfiBus");
        xmlWriter.WriteElementString("datum", DateTime.Now.ToShortDateString());
        xmlWriter.WriteEndElement();
        xmlWriter.Flush();
      }
      return temp;
    }

    private static string GetDtmIdFromSignalSystemName(string signalSystemName)
    {
      // Only the first path segment counts: for "#G#12#abc/ch1" the segment is "#G#12#abc", and
      // the regex below yields "abc". A segment that starts with #G# but doesn't fit the pattern
      // is returned whole.
      var id = signalSystemName.Split(new[] { "/", @"\" }, StringSplitOptions.RemoveEmptyEntries)[0];
      if (id.StartsWith("#G#"))
      {
        var regex = new Regex("#G#\\d*#(?<guid>.*)");
        var match = regex.Match(id);
        if (match.Groups.Count != 0 && match.Groups["guid"].Success)
          return match.Groups["guid"].Value;
      }
      return id;
    }

    private static string GetProjectCreationVersion(IServiceProvider site)
    {
      var infoService =
        site.GetService(typeof(ISolutionInfoService)) as ISolutionInfoService;
      var metaData = infoService.GetMetadata();
      var extendedInfoField =
        SolutionMetadataManager.GetExtendedInfoField(metaData,
          SolutionMetadataManager.PredefinedFields.CreationTool);
      // The tools are tried in this order, and the first one found in the creation-tool field
      // supplies the version; the result is null if neither matches.
      return GetVersion(extendedInfoField, new List<string> { "WorkVisual", "ProjectGeneratorConsole" });
    }

    private static IArchiveFolder GetRoutingFolder(IServiceProvider site)
    {
      var provider = site.GetService(typeof(ICommandProvider)) as ICommandProvider;

      if (provider == null)
        return null;

      var context =
        DeviceControllerContext.GetContext(site.GetService(typeof(IUIFramework2)) as IUIFramework2);

      if (context.ActiveDeviceController == null)
        return null;

      var objectStore = site.GetService(typeof(Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore;
      // Asks for the repository of the "FieldBusCorrections" tool on the active device controller;
      // the marker file is stored there.
      var command = provider.GetCommand<IGetRepositoryForToolCommand>(objectStore);
      command.Execute(context.ActiveDeviceController, "FieldBusCorrections");
      return command.Repository;
    }

    private static string GetVersion(string info, IEnumerable<string> programms)
    {
      foreach (var programm in programms)
      {
        var version = GetVersion(info, programm);
        if (version != null)
          return version;
      }
      return null;
    }

    private static string GetVersion(string info, string programm)
    {
      // Greedy matching picks the last '(' or 'V' after the program name that is followed by a
      // ')'. For "WorkVisual (V5.0.3_Build377)" the captured ver is "5.0.3_Build377".
      var regexVersion = new Regex(
        string.Format(
          @".*{0}.*[(V](?<ver>.*)[)]",
          programm));
      if (info == null)
        return null;
      var matchVersion = regexVersion.Match(info);
      if (matchVersion.Groups.Count != 0 && matchVersion.Groups["ver"].Success)
        return matchVersion.Groups["ver"].Value;
      return null;
    }

    /// <summary>
    /// A connection counts as ProfiBus if the DTM at either end does; the To end is checked first.
    /// </summary>
    private static bool HasConnectionProfiBus(ISyritiaFdtContainer container, IConnection connection) 
    {
      var toId = GetDtmIdFromSignalSystemName(connection.To.SignalSystemName);
      if (IsDtmProfiBus(container, toId))
        return true;
      var fromId = GetDtmIdFromSignalSystemName(connection.From.SignalSystemName);
      if (IsDtmProfiBus(container, fromId))
        return true;
      return false;
    }

    private static bool IsDtmProfiBus(ISyritiaFdtContainer container, string dtmId)
    {
      var dtm = container.GetDtmProxyBySystemTag(dtmId);
      // Only the exact FdtTag "GsdDtm DTM" marks a ProfiBus DTM; a null proxy gives false.
      if (dtm?.FdtTag != null && dtm.FdtTag.Equals("GsdDtm DTM"))
        return true;
      return false;
    }

    private void CleanProfiBusConnections(IConnectionList list)
    {
      var container = serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
      var creationVersion = GetProjectCreationVersion(serviceProvider);
      // The && order runs the cheap marker and version checks before the scans over all
      // connections and DTMs.
      if (
        !IsProfiBusCorrected() && !IsVersionAfterFix(creationVersion)
        && HasProfiBus(container, list.AllConnections) && HasWrongModules(list.AllConnections))
      {
        // ToList takes a snapshot before any RemoveConnection call, so the removals don't change
        // the sequence being filtered.
        var connectionsToDelete = list.AllConnections.Where(c => HasConnectionProfiBus(container, c)).ToList();
        if (connectionsToDelete.Any())
        {
          var provider = serviceProvider.GetService(typeof(IMessageLogs2)) as IMessageLogs2;
          var log = provider.GetMessageLog("General");
          log.FormattedMessage(ProfibusDtmResources.ProfiBusFatalError, null, null,
            new Uri("SyritiaMsgHelp://ProfiBusDDParserModifications#0001"), MessageSeverity.Information);

          foreach (var id in connectionsToDelete)
          {
            var from = connectionService.GetSignalProvider(id.From.SignalProviderSystemName);
            var to = connectionService.GetSignalProvider(id.To.SignalProviderSystemName);
            var fromName = SetDeviceNameFrom(@from, id);
            var toName = SetDeviceNameTo(to, id);
            // Each removed connection gets one error entry that names both signals and both
            // devices.
            log.LocalizableMessage("ConnectionInvalid@SignalConnectionResources", null, null,
              new Uri("SyritiaMsgHelp://ProfiBusDDParserModifications#0002"), MessageSeverity.Error, id.From.DisplayName,
              id.To.DisplayName, fromName, toName);
            list.RemoveConnection(id);
          }
          var messageBox = serviceProvider.GetService(typeof(IMessageBox)) as IMessageBox;
          // The dialog is shown only when an IMessageBox service is registered.
          messageBox?.Show(ProfibusDtmResources.ProfiBusFatalErrorMessageBox, "ProfiBus",
            MessageBoxButton.OK);
        }
        // The marker is written even when no connection matched, so the check isn't repeated on
        // later calls.
        SetProfiBusCorrected();
      }
    }

    private int GetBuildNum(string version)
    {
      // \d* can match nothing, so "Build" with no digits gives an empty group; TryParse then fails
      // and -1 is returned, just as when "Build" is absent.
      var regexBuildNum = new Regex(@".*Build(?<buildnr>\d*)");
      var matchBuildNum = regexBuildNum.Match(version);
      int buildNum;
      if (matchBuildNum.Groups.Count != 0 && matchBuildNum.Groups["buildnr"].Success && int.TryParse(matchBuildNum.Groups["buildnr"].Value, out buildNum))
        return buildNum;
      return -1;
    }

    private IEnumerable<string> GetConfiguredModules(IDtmProxy dtm)
    {
      foreach (var internalChannel in dtm.GetParameters().DtmDevice.InternalTopology.InternalChannels)
        yield return internalChannel.Module.VersionInformation.Name;
    }

    private string GetConnectedDeviceName(ConnectedSignal signal)
    {
      return GetConnectedDtm(signal).Name;
    }

    private IDtmProxy GetConnectedDtm(ConnectedSignal signal)
    {
      var syritiaFdtContainer = serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
      return syritiaFdtContainer.GetDtmProxyBySystemTag(GetDtmIdFromSignalSystemName(signal.SignalSystemName));
    }

    private string GetGsd(IDtmProxy dtm)
    {
      return dtm.DeviceTypeInfo;
    }

    private bool HasProfiBus(ISyritiaFdtContainer container, IEnumerable<IConnection> connections)
    {
      return container != null && connections.Any(connection => HasConnectionProfiBus(container, connection));
    }

    private bool HasWrongModules(IList<IConnection> listAllConnections)
    {
      // Each DTM, ProfiBus or not, is checked once by SystemTag, and the scan stops at the first
      // one reported wrong.
      var usedIds = new List<string>();
      foreach (var id in listAllConnections)
      {
        var toDtm = GetConnectedDtm(id.To);

        if (toDtm != null && !usedIds.Contains(toDtm.SystemTag))
        {
          if (IsDtmWrong(toDtm))
            return true;
          usedIds.Add(toDtm.SystemTag);
        }

        var fromDtm = GetConnectedDtm(id.From);
        if (fromDtm != null && !usedIds.Contains(fromDtm.SystemTag))
        {
          if (IsDtmWrong(fromDtm))
            return true;
          usedIds.Add(fromDtm.SystemTag);
        }
      }
      return false;
    }

    private bool IsDtmWrong(IDtmProxy dtm)
    {
      if (dtm == null)
        return false;

      var gsdXml = GetGsd(dtm);
      var configuredModules = GetConfiguredModules(dtm);

      var handler = new HandleGsd(gsdXml);
      // Any entry returned by CheckModules counts as a mismatch; it compares the configured module
      // names against the GSD text taken from DeviceTypeInfo.
      if (handler.CheckModules(configuredModules).Any()) 
        return true;
      return false;
    }

    private bool IsProfiBusCorrected()
    {
      // Returns null when there is no command provider or no active device controller, and then
      // the cleanup is skipped.
      var folder = GetRoutingFolder(serviceProvider);
      if (folder == null)
        return true;
      var archivFiles = folder.Files;
      return archivFiles.Any(x => x.Name.Equals(ProfibusInfoFileName));
    }

    /// <summary>
    /// Null means no version could be read, and the cleanup may still run. For example,
    /// "5.0.3_Build377" starts with 5 and 377 ≥ 377, so it gives true, while "4.0_Build318" gives
    /// false. A missing build number (-1) fails both thresholds.
    /// </summary>
    private bool IsVersionAfterFix(string version)
    {
      if (version == null)
        return false;

      if (version.StartsWith("6"))
      {
        return true;
      }
      if (version.StartsWith("4"))
      {
        return GetBuildNum(version) >= 319;
      }
      if (version.StartsWith("5"))
      {
        return GetBuildNum(version) >= 377;
      }
      return false;
    }

    private string SetDeviceNameFrom(ISignalProvider providerFrom, IConnection connectionToDelete)
    {
      var name = providerFrom.DisplayName;

      // An end on the KrcIoAdapter provider is named by the provider's display name; any other end
      // is named by the DTM found from the signal's system name.
      if (connectionToDelete.From.SignalProviderSystemName.Equals("KrcIoAdapter"))
        return name;

      return GetConnectedDeviceName(connectionToDelete.From);
    }

    private string SetDeviceNameTo(ISignalProvider providerTo, IConnection connectionToDelete)
    {
      var name = providerTo.DisplayName;

      if (connectionToDelete.To.SignalProviderSystemName.Equals("KrcIoAdapter"))
        return name;

      return GetConnectedDeviceName(connectionToDelete.To);
    }

    private void SetProfiBusCorrected()
    {
      // IsProfiBusCorrected also reports true when no routing folder exists, so this return stops
      // the Add below from running against a missing folder and prevents a second marker.
      if (IsProfiBusCorrected())
        return;

      var folder = GetRoutingFolder(serviceProvider);
      var info = CreateProfiBusInfo();
      var infoFile = folder.Add(new FileInfo(info));
      infoFile.Name = ProfibusInfoFileName;
      // Once the entry is added and renamed, the temporary file that CreateProfiBusInfo left on
      // disk is removed.
      File.Delete(info);
    }
  }
}
