/*
 * Finds scripting templates across a list of template providers that is built once, on first use.
 * The list holds the providers named in the configuration service, followed by a
 * DefaultTemplateProvider appended last. Name lookups ask providers in list order and use the
 * first one that claims the name. Listing gathers templates from all providers in reverse order,
 * so the default provider's templates come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.Tool;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Templates;

namespace Landalia.WorkVisual.ScriptingComponent.Templates
{
  /// <summary>
  /// Implementation of <see cref="IScriptingTemplateManager"/> which allows to load IScriptingTemplateProvider
  /// instances specified in the configuration files of the application.
  /// </summary>
  public class TemplateManager : IScriptingTemplateManager
  {
    private readonly ILogger logger = LoggerFactory.GetLogger<TemplateManager>();

    /// <summary>
    /// Null until GetOrCreateProviders first runs; after that the same list is returned and the
    /// configuration is never read again.
    /// </summary>
    private List<IScriptingTemplateProvider> providers;
    
    public TemplateManager(IContainer container, [NotNull] ISyritiaConfigurationService configurationService)
    {
      if (configurationService == null)
        throw new ArgumentNullException(nameof(configurationService));

      this.Container = container;
      ConfigurationService = configurationService;
    }

    protected IContainer Container { get; }

    private ISyritiaConfigurationService ConfigurationService { get; }

    public IScriptingTemplate GetTemplate(string name)
    {
      // Configured providers are asked before the default one, whose ContainsTemplate accepts any
      // name, so the default provider takes every name that no configured provider claims.
      var template = GetOrCreateProviders()
        .Select(templateProvider => templateProvider)
        .FirstOrDefault(temlateProvider => temlateProvider.ContainsTemplate(name));
      if (template != null)
        return template.GetTemplate(name);
      throw new ScriptException($"A template with the name {name} could not be found.");
    }

    public IEnumerable<IScriptingTemplate> GetTemplates()
    {
      return GetOrCreateProviders().Reverse().SelectMany(templateProvider => templateProvider.GetTemplates());
    }

    private IEnumerable<IScriptingTemplateProvider> GetOrCreateProviders()
    {
      if (providers != null)
        return providers;

      providers = new List<IScriptingTemplateProvider>();
      // Each configured type name is resolved with Type.GetType and built by the container. A type
      // that fails to load or does not implement the interface is logged and skipped, so one bad
      // entry does not stop the others.
      foreach (var providerConfiguration in LoadConfiguredProviders())
      {
        try
        {
          // Create the instance using container mechanism and add to collection of providers.
          Type providerType = Type.GetType(providerConfiguration.Type);
          var provider = this.Container.Create(providerType) as IScriptingTemplateProvider;
          if (provider != null)
            providers.Add(provider);
          else
            logger.Error($"Could not create instance of type {providerType}, or type does not implement {nameof(IScriptingTemplateProvider)} interface.");
        }
        catch (Exception e)
        {
          logger.Error("Error while loading configured provider " + providerConfiguration.Type, e);
        }
      }

      // Appended after the configured providers, so it is consulted last in name lookups.
      providers.Add(new DefaultTemplateProvider());
      return providers;
    }

    /// <summary>
    /// Loads the configured <see cref="TemplateProviderConfiguration"/> instances retrieved from the configuration files.
    /// </summary>
    /// <returns>An array of template providers given in the configured sections or an empty array.</returns>
    private TemplateProviderConfiguration[] LoadConfiguredProviders()
    {
      // The as cast yields null when the result is null or not this array type, and that case
      // becomes an empty array.
      var providers = ConfigurationService.ReadConfiguration(TemplateProviderConfiguration.SectionName) as TemplateProviderConfiguration[];
      return providers ?? new TemplateProviderConfiguration[0];
    }
  }
}
