/*
 * Shared helpers for mappers that build module-editor view models from GSDML module and submodule
 * descriptions. Names, info texts and categories go through the GSDML proxy's text translation. A
 * submodule's module info is chosen by its kind, with a fallback built from its text id.
 */
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Profinet.UserInterface.Mappers
{
	public abstract class ViewModelMapperBase
	{
		protected ViewModelMapperBase(IGsdmlProxy gsdmlProxy, IParametersProvider parametersProvider)
		{
			GsdmlProxy = gsdmlProxy;
			ParametersProvider = parametersProvider;
		}
// ReSharper disable InconsistentNaming
		protected IGsdmlProxy GsdmlProxy { get; set; }
		protected IParametersProvider ParametersProvider { get; set; }
// ReSharper restore InconsistentNaming

		protected ModuleDescriptionViewModel GetModuleViewModel(
			IModuleInfo moduleInfo,
			string moduleId,
			bool isSubmodule = false)
		{
			// moduleInfo must not be null here, because its OrderNumber and CategoryRef are read
			// directly below, even though the name and description helpers tolerate null.
			var module = new ModuleDescriptionViewModel(isSubmodule)
			{
				Id          = moduleId, 
				DisplayName = GetDisplayName(moduleInfo),
				Description = GetModuleInfoDescription(moduleInfo)
			};
			module.OrderNumber = moduleInfo.OrderNumber == null ? null : moduleInfo.OrderNumber.Value;
			module.Category = GsdmlProxy.TranslateGsdmlText(moduleInfo.CategoryRef);
			return module;
		}

		protected ModuleDescriptionViewModel MapGsdmlSubmoduleToModuleViewModel(
			IAnySubmoduleItemBase gsdmlSubmodule,
			string defaultOrderNumber = null)
		{
			IModuleInfo moduleInfo = GetGsdmlSubmoduleModuleInfo(gsdmlSubmodule,  defaultOrderNumber);
			ModuleDescriptionViewModel module = GetModuleViewModel(moduleInfo, gsdmlSubmodule.Id, true);
			// Submodules are always listed under the usable-submodules category, overriding the
			// translated GSDML category.
			module.Category = BelneVel.Dtms.Base.Resources.Resources.DeviceDtm_UsableSubmodules;
			return module;
		}

		private static IModuleInfo GetGsdmlSubmoduleModuleInfo(
			IAnySubmoduleItemBase gsdmlSubmodule,
			string defaultOrderNumber = null)
		{
			IModuleInfo gsdmlModuleInfo = null;
			var submoduleItem = gsdmlSubmodule as ISubmoduleItemBase;
			var portSubmoduleItem = gsdmlSubmodule as IPortSubmoduleItemPluggable;
			if (submoduleItem != null)
			{
				gsdmlModuleInfo = submoduleItem.ModuleInfo;

				// Only virtual submodules with a missing or empty order number take the caller's
				// default order number.
				if ((gsdmlModuleInfo != null) 
					&& (defaultOrderNumber != null) 
					&& (submoduleItem is VirtualSubmoduleItem 
						&& ((gsdmlModuleInfo.OrderNumber == null) || string.IsNullOrEmpty(gsdmlModuleInfo.OrderNumber.Value))))
				{
					gsdmlModuleInfo.OrderNumber = new OrderNumber
					{
						Value = defaultOrderNumber
					};
				}
			} 
			else if (portSubmoduleItem != null)
			{
				gsdmlModuleInfo = portSubmoduleItem.ModuleInfo;
			}

			// A submodule without module info gets one named by its own text id, so a display name
			// can still be translated.
			return gsdmlModuleInfo ?? new ModuleInfo {Name = new Name{TextId = gsdmlSubmodule.TextId} };
		}

		private string GetDisplayName(IModuleInfo info)
		{
			// The name, hardware release and software release are joined with spaces; for example,
			// a translated name "DI 8" with releases "V1" and "V2" gives "DI 8 V1 V2". An empty
			// result becomes null.
			string toReturn = info != null && info.Name != null ? GsdmlProxy.TranslateGsdmlText(info.Name.TextId) : string.Empty;
			if (info != null && info.HardwareRelease != null)
			{
				toReturn = toReturn + " " + info.HardwareRelease.Value;
			}

			if (info != null && info.SoftwareRelease != null)
			{
				toReturn = toReturn + " " + info.SoftwareRelease.Value;
			}
			return string.IsNullOrEmpty(toReturn) ? null : toReturn;
		}

		private string GetModuleInfoDescription(IModuleInfo moduleInfo)
		{
			return moduleInfo == null || moduleInfo.InfoText == null
				       ? null
				       : GsdmlProxy.TranslateGsdmlText(moduleInfo.InfoText.TextId);
		}
	}
}
