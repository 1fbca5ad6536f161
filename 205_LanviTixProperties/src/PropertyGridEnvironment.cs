/*
 * Bundles the application, localization and user-setting services with a node-picking callback,
 * which takes a continuation that receives an ISimNode. All four are passed in once and exposed
 * read-only, and none is null-checked. Three of the four getters are virtual, so a subclass can
 * supply other values.
 */
using System;
using LanviTix.Utils;
using TelveVo.Create3D;

namespace LanviTix.Properties
{
    public class PropertyGridEnvironment : IPropertyGridEnvironment
    {
        public PropertyGridEnvironment(IApplication application, ILocalizationService localizationService,
            IUserSettingService userSettingService, Action<Action<ISimNode>> pickNodeAction)
        {
            Application = application;
            LocalizationService = localizationService;
            UserSettingService = userSettingService;
            PickNodeAction = pickNodeAction;
        }

        public virtual IApplication Application { get; }

        public virtual ILocalizationService LocalizationService { get; }

        public IUserSettingService UserSettingService { get; }

        public virtual Action<Action<ISimNode>> PickNodeAction { get; }
    }
}
