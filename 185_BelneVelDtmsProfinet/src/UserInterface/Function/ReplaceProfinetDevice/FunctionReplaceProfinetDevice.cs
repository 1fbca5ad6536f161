/*
 * Replaces a PROFINET device DTM's configuration with that of another project device. RunFunction
 * offers candidates with the same vendor ID and product code, lets the user pick one and asks an
 * optional handler for permission. ReplaceProfinetDevice first maps both devices' first slot into
 * slot descriptions. It then copies the picked device's module 0, device access point, device
 * description and parameters into dtmTo. Finally it writes the mapped slot description back into
 * dtmTo. Mapping comes before SetParameters, so it still sees dtmTo's own module 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.Mappers;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Util;
using GenericProfinetDeviceDtm = BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm;

namespace BelneVel.Dtms.Profinet.UserInterface.Function.ReplaceProfinetDevice;

public class FunctionReplaceProfinetDevice
{
    /// <summary>
    /// Optional; when null, RunFunction replaces without asking for permission.
    /// </summary>
    private readonly EventHandler<BoolEventArgs> onCanCallReplaceDtm;

    public FunctionReplaceProfinetDevice(EventHandler<BoolEventArgs> onCanCallReplaceDtm)
    {
        this.onCanCallReplaceDtm = onCanCallReplaceDtm;
    }

    public void ReplaceProfinetDevice(IDtmProxy dtmProxyFrom, GenericProfinetDeviceDtm dtmTo,
        ISyritiaFdtContainer container)
    {
        container.EnsureIsInitialized(dtmProxyFrom);

        // An as-cast, so a node wrapping another type gives null here, and the handler constructor
        // below then throws ArgumentNullException.
        var dtmFrom = ((IProjectNode)dtmProxyFrom).EncapsulatedObject as GenericProfinetDeviceDtm;

        // dtmTo goes in as the handler's source and dtmFrom as its target. The returned
        // description therefore has dtmFrom's layout, with values taken from dtmTo wherever
        // parameter Ids match.
        var slotDescriptionValuesHandler = new SlotDescriptionValuesHandler(dtmTo, dtmFrom);

        var mappedSlotDescriptions = slotDescriptionValuesHandler.SetSlotDescriptionValues();

        SetParameters(dtmProxyFrom, dtmTo);

        WriteSlot0Parameters(mappedSlotDescriptions, dtmTo);
    }

    public bool RunFunction(ISyritiaFdtContainer container, GenericProfinetDeviceDtm dtmTo)
    {
        var devices = DeviceReplacer.GetDevicesToReplaceWith(dtmTo, container, dtmTo.VendorID, dtmTo.ProductCode);

        // With no IDtmSelectionService in the container, the null-conditional call gives null and
        // the function returns false below.
        var selectedDevice = (container.Site.GetService(typeof(IDtmSelectionService)) as IDtmSelectionService)
            ?.SelectDtm(devices);

        if (selectedDevice == null)
        {
            return false;
        }

        var eventArgs = new BoolEventArgs();

        onCanCallReplaceDtm?.Invoke(this, eventArgs);

        // With no subscriber, replacement goes ahead; with subscribers, it goes ahead only if a
        // handler has set Value to true.
        if (onCanCallReplaceDtm != null && !eventArgs.Value)
        {
            return false;
        }

        ReplaceProfinetDevice(selectedDevice, dtmTo, container);

        return true;
    }

    private void ReplaceDeviceDescriptionFile(string xmlDtmInfo, GenericProfinetDeviceDtm dtmTo)
    {
        var deviceDescriptionFile = System.Xml.Linq.XDocument.Parse(xmlDtmInfo)
            .GetAttributeValue("DtmDeviceType", "deviceTypeInformationPath");
        // No deviceTypeInformationPath attribute means the current description file is kept.
        // XDocument.Parse throws if the XML is malformed.
        if (deviceDescriptionFile is null)
            return;

        dtmTo.Dtm.DeviceDescription.DeviceDescriptionFile = deviceDescriptionFile;
        // The path is stored even when the file is missing, but the description is only reloaded
        // from a file that exists.
        if (!File.Exists(deviceDescriptionFile))
            return;

        dtmTo.UpdateDeviceDescriptionWithFileName(deviceDescriptionFile, false);
    }

    private void SetParameters(IDtmProxy dtmProxyFrom, GenericProfinetDeviceDtm dtmTo)
    {
        // Parsed first so dtmTo's UserDefinedBus can be put into the source's first bus
        // information before the parameters are written to dtmTo. This needs at least one
        // BusInformation entry.
        var parameterFrom = DTMParameterRoot.Parse(dtmProxyFrom.GetParameters().ToString());

        parameterFrom.DtmDevice.BusInformation[0].UserDefinedBus = dtmTo.UserDefinedBus;

        // Saved before module 0 is overwritten and restored after, so dtmTo keeps its own watchdog
        // factor. This needs a module with at least one submodule.
        var watchdogFactor = dtmTo.Dtm.GetAr().ModuleList[0].SubModuleList[0].watchdogFactor;

        var projectNode = dtmProxyFrom as IProjectNode;
        // If the proxy does not wrap a GenericProfinetDeviceDtm, nothing is copied and the parsed
        // parameters are discarded.
        if (projectNode?.EncapsulatedObject is not GenericProfinetDeviceDtm dtmFrom)
            return;
        dtmTo.Dtm.GetAr().ModuleList[0] = dtmFrom.GetAr().ModuleList[0];
        dtmTo.Dtm.GetAr().ModuleList[0].SubModuleList[0].watchdogFactor = watchdogFactor;

        dtmTo.SetDeviceAccessPointItem(dtmFrom.DeviceAccessPointItem);

        UpdateDeviceDescription(dtmProxyFrom, dtmFrom.Dtm, dtmTo);

        // Written last, after the module, access point and device description have been replaced.
        dtmTo.Dtm.DtmProxy.SetParameters(parameterFrom.ToString());
    }

    private void UpdateDeviceDescription(IDtmProxy dtmProxyFrom, Base.Base.IDtmBase dtmFrom,
        GenericProfinetDeviceDtm dtmTo)
    {
        dtmTo.Dtm.DeviceDescription.DtmSpecificData = dtmFrom.DeviceDescription.DtmSpecificData;
        dtmTo.Dtm.DeviceDescription.Name = dtmFrom.DeviceDescription.Name;
        dtmTo.Dtm.DeviceDescription.Version = dtmFrom.DeviceDescription.Version;

        // The sub-device type is copied only if it parses as an unsigned number: "42" sets 42,
        // while "abc" or an empty string leaves the old value.
        if (uint.TryParse(dtmProxyFrom.SubDeviceType, out var deviceType))
        {
            dtmTo.Dtm.DeviceDescription.SubDeviceTypeId = deviceType;
        }

        ReplaceDeviceDescriptionFile(dtmProxyFrom.XmlDtmInfo, dtmTo);
    }

    /// <summary>
    /// Turns the single slot description into DTM module wrappers over dtmTo's module list. It then
    /// serialises its values into dtmTo's AR through a ParametersWriter built on the wrappers'
    /// original modules.
    /// </summary>
    private void WriteSlot0Parameters(SlotDescription slotDescription, GenericProfinetDeviceDtm dtmTo)
    {
        var moduleWrapperProvider = new DtmModuleWrappersProvider(dtmTo.GsdmlProxy);
        var mapper = new SlotViewModelToDtmModuleMapper(dtmTo.GsdmlProxy, moduleWrapperProvider,
            dtmTo.GetAr().ModuleList);
        var allDtmModuleWrappers = mapper.MapSlotViewModelsToDtmModules(new List<SlotDescription> { slotDescription });

        var originalModules = allDtmModuleWrappers.Select(m => m.OriginalModule).ToList();

        var parameterSerializer = new ProfinetParameterSerializer();
        var parameterReader = new ParametersWriter(dtmTo.GetAr(), originalModules, dtmTo.GsdmlProxy,
            parameterSerializer);

        parameterReader.WriteParameterDataToDtm(new List<SlotDescription> { slotDescription });
    }
}
