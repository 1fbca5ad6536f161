/*
 * Gathers documentation files from documentation providers named in configuration and returns them
 * as one sequence sorted by priority. The first time GetDocumentation is enumerated,
 * GetOrCreateProviders reads the provider section through the configuration service. It resolves
 * each configured type name, builds an instance through the dependency container and caches the
 * instances that were created. Later enumerations reuse that cached list without reading
 * configuration again. The files of all providers are flattened, ordered ascending by Priority and
 * traced one by one as they are yielded.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Common;
using Landalia.WorkVisual.Scripting.Documentation;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.Documentation
{
   public class DocumentationManager : IScriptingDocumentationManager
   {
      /// <summary>
      /// Null until the first GetOrCreateProviders call; from then on it holds only the providers
      /// that were built successfully (possibly none) and is never rebuilt.
      /// </summary>
      private List<IScriptingDocumentationProvider> providers;
      private readonly ILogger logger = LoggerFactory.GetLogger<DocumentationManager>();

      public DocumentationManager(IContainer container, [NotNull] ISyritiaConfigurationService configurationService)
      {
         if (configurationService == null)
         {
            throw new System.ArgumentNullException("configurationService");
         }

         Container = container;
         ConfigurationService = configurationService;
      }

      /// <summary>
      /// Lazy iterator: provider creation and sorting happen only when a caller enumerates. OrderBy
      /// is stable, so files with equal Priority keep provider order: provider A yielding
      /// priorities 2, 1 and provider B yielding 1 give A's 1, B's 1, then A's 2.
      /// </summary>
      public IEnumerable<IDocumentationFile> GetDocumentation()
      {
         logger.Trace("Printing documentation files order");
         foreach (var scriptingDocumentationFile in GetOrCreateProviders().SelectMany(provider => provider.GetDocumentations()).OrderBy(file => file.Priority))
         {
            logger.Trace($"Found documentation file Priority[{scriptingDocumentationFile.Priority}], Name: {scriptingDocumentationFile.FileName}");
            yield return scriptingDocumentationFile;
         }
      }

      protected IContainer Container { get; }
      private ISyritiaConfigurationService ConfigurationService { get; }

      private IEnumerable<IScriptingDocumentationProvider> GetOrCreateProviders()
      {
         // The cached list, even an empty one, short-circuits all further configuration reads.
         if (providers != null)
         {
            return providers;
         }

         providers = new List<IScriptingDocumentationProvider>();

         var configuredProviders = LoadConfiguredProviders();

         foreach (var configuredProvider in configuredProviders)
         {
            try
            {
               // The lookup ignores case and returns null instead of throwing when the name cannot
               // be resolved.
               var type = System.Type.GetType(configuredProvider.Type, false, true);
               var provider = Container.Create(type) as IScriptingDocumentationProvider;
               if (provider != null)
               {
                  providers.Add(provider);
               }
               else
               {
                  logger.Error(string.Format("Could not create instance of type {0}, or type does not implement {1} interface.", type, typeof (IScriptingDocumentationProvider).Name));
               }
            }
            catch (System.Exception t)
            {
               // A failing entry is logged and skipped, so the remaining configured providers
               // still load.
               logger.Error("Error while loading configured documentation provider " + configuredProvider.Type, t);
            }
         }
         return providers;
      }

      private DocumentationProviderConfiguration[] LoadConfiguredProviders()
      {
         var configuration = ConfigurationService.ReadConfiguration(DocumentationProviderConfiguration.SectionName) as DocumentationProviderConfiguration[];
         // A missing section, or a result that is not a provider configuration array, becomes an
         // empty array, so no providers are created.
         return configuration ?? new DocumentationProviderConfiguration[0];
      }
   }
}
