/*
 * Gives the property grid its services: the application, localization, user settings, and a pick
 * action that takes a callback receiving an ISimNode.
 */
namespace LanviTix.Properties
{
    using System;
    using TelveVo.Create3D;

    public interface IPropertyGridEnvironment
    {
        IApplication Application { get; }

        ILocalizationService LocalizationService { get; }

        Action<Action<ISimNode>> PickNodeAction { get; }

        IUserSettingService UserSettingService { get; }
    }
}
