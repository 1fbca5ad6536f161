/*
 * Declares a service provider that, besides GetService, exposes typed properties for resource
 * access, inline forms, parameter lists, common resources and configuration.
 */
using Syritia.Components;
using BelneVel.Common.KfdXml.InlineForms;
using BelneVel.Common.KfdXml.ParameterLists;


namespace LanviTix.TechnologyManager.Ilf
{
    public interface ISimIlfServiceProvider : System.IServiceProvider
    {
        SyritiaComponent ResourceAccessorComponent { get; }
        IInlineFormFactory InlineFormFactory { get; }
        IParameterList ParameterList { get; }
        ICommonResourceService2 CommonResourceService { get; }
        ISyritiaConfigurationService ConfigService { get; }
    }
}
