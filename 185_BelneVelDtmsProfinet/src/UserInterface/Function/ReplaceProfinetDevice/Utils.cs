/*
 * Builds the slot view model for a device DTM by chaining a parameters provider, a module mapper
 * and a slot view model provider over the device's GSDML proxy, then mapping the module list from
 * GetAr.
 */
using System.Linq;
using BelneVel.CoreUtil;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.Mappers;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common;

namespace BelneVel.Dtms.Profinet.UserInterface.Function.ReplaceProfinetDevice
{
    internal static class Utils
    {
        public static SlotDescription GetMappedSlotDescriptions(IGenericProfinetDeviceDtm deviceDtm)
        {
            ParametersProvider parametersProvider = new ParametersProvider(deviceDtm.GsdmlProxy, deviceDtm.DtmMessageNotifier);
            DtmModuleToViewModelMapper dtmModuleToViewModelMapper = new DtmModuleToViewModelMapper(deviceDtm.GsdmlProxy, parametersProvider);
            SlotViewModelsProvider slotViewModelsProvider = new SlotViewModelsProvider(deviceDtm.GsdmlProxy, dtmModuleToViewModelMapper);
            var deviceDtmModuleList = deviceDtm.GetAr().ModuleList;
            // Only the first slot view model is returned; if the provider yields none,
            // FirstOrDefault gives null, so callers must handle that case.
            return slotViewModelsProvider.GetSlotViewModels(deviceDtmModuleList, new ModuleEditorViewModel()).FirstOrDefault();
        }
    }
}
