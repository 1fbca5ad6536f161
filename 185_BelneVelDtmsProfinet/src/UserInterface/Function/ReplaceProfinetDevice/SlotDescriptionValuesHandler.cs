/*
 * Copies parameter values between the first slot of two device DTMs. Each DTM's modules go through
 * ParametersProvider, DtmModuleToViewModelMapper and SlotViewModelsProvider, and the first
 * resulting slot description is kept. Subslots are paired by Index, and within each pair values
 * move only for parameter categories whose Id exists on both sides. The target's slot description
 * receives the values and is returned.
 */
using System;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.Mappers;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common;
using BelneVel.Dtms.Profinet.Xml.Util;

namespace BelneVel.Dtms.Profinet.UserInterface.Function.ReplaceProfinetDevice;

public class SlotDescriptionValuesHandler
{
    private readonly IGenericProfinetDeviceDtm dtmSource;
    private readonly IGenericProfinetDeviceDtm dtmTarget;

    public SlotDescriptionValuesHandler(IGenericProfinetDeviceDtm dtmSource, IGenericProfinetDeviceDtm dtmTarget)
    {
        this.dtmSource = dtmSource ?? throw new ArgumentNullException(nameof(dtmSource));
        this.dtmTarget = dtmTarget ?? throw new ArgumentNullException(nameof(dtmTarget));
    }

    public SlotDescription SetSlotDescriptionValues()
    {
        // GetMappedSlotDescriptions gives null when a device yields no slots. Both results are
        // dereferenced below, so each DTM must produce at least one slot.
        var deviceSlotFrom = GetMappedSlotDescriptions(dtmSource);
        var deviceSlotTo = GetMappedSlotDescriptions(dtmTarget);

        deviceSlotFrom.Subslots.ForEach(subSlotFrom =>
        {
            // A source subslot with no target of the same Index passes null, which SetValues
            // treats as nothing to copy.
            var subSlotTo = deviceSlotTo.Subslots.FirstOrDefault(x => x.Index == subSlotFrom.Index);
            SetValues(subSlotFrom, subSlotTo);
        });

        return deviceSlotTo;
    }

    private void SetValues(SlotDescription deviceSlotFrom, SlotDescription deviceSlotTo)
    {
        deviceSlotFrom.Parameters.ForEach(parameterCategory =>
        {
            var idFrom = parameterCategory.Id;

            // Categories missing from the target subslot are skipped and keep the target's
            // existing value.
            if (deviceSlotTo?.Parameters == null || !deviceSlotTo.Parameters.Any(x => x.Id == idFrom))
            {
                return;
            }

            // Values is indexed in parallel with Parameters. For example, with source categories
            // [A, B] and target [B, C], B has indexFrom 1 and indexTo 0, so target Values[0] takes
            // source Values[1]. If the target holds the same Id twice, only the first gets the
            // value.
            var indexFrom = Array.IndexOf(deviceSlotFrom.Parameters.ToArray(), parameterCategory);
            var indexTo = Array.IndexOf(deviceSlotTo.Parameters.ToArray(),
                deviceSlotTo.Parameters.FirstOrDefault(x => x.Id == idFrom));

            // Guards against IndexOf returning -1.
            if (indexFrom >= 0 && indexTo >= 0)
            {
                deviceSlotTo.Values[indexTo] = deviceSlotFrom.Values[indexFrom];
            }
        });
    }

    private SlotDescription GetMappedSlotDescriptions(IGenericProfinetDeviceDtm deviceDtm)
    {
        var parameterProvider =
            new ParametersProvider(deviceDtm.GsdmlProxy, deviceDtm.DtmMessageNotifier);
        var mapper =
            new DtmModuleToViewModelMapper(deviceDtm.GsdmlProxy, parameterProvider);
        var slotProvider = new SlotViewModelsProvider(deviceDtm.GsdmlProxy, mapper);
        var modules = deviceDtm.GetAr().ModuleList;

        // A fresh ModuleEditorViewModel per call keeps the two devices' mappings apart.
        var source = slotProvider.GetSlotViewModels(modules, new ModuleEditorViewModel());

        return source.FirstOrDefault();
    }
}
