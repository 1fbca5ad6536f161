/*
 * Builds the context action providers for editor file extensions from the
 * "BelneVel.TextEditor.ContextActionProviders" configuration. On first use each configured type
 * name is resolved and instantiated through a lazily built container holding the editor services
 * passed to the constructor. Each instance is then filed under every extension listed for it.
 * Later calls reuse that table, so configuration read after the first load is not picked up.
 */
using Syritia.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Analysers;
using BelneVel.EditorsAdapter;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Krl2.Contracts;
using BelneVel.Technology;
using LanviTix.Programming.Editor;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Adapter <see cref="IContextActionsManager"/> implementation.
	/// It replaces the original LANDALIA implementation in the application.
	/// </summary>
	[Export(typeof(IContextActionsManager))]
	public class SimContextActionsManager : IContextActionsManager
	{
		private readonly ISyritiaComponentFramework componentFramework;
		private readonly ISimEditorEnvironment editorEnvironment;
		private readonly IKrlModelManager krlModelManager;
		private readonly IControllerInfoProvider controllerInfoProvider;
		private readonly IInlineFormManager inlineFormManager;
		private readonly ITechnologyHandlerManager technologyHandlerManager;
		/// <summary>
		/// PublicationOnly lets concurrent first accesses each build a container, but only one is
		/// published and used from then on.
		/// </summary>
		private readonly Lazy<Container> typeLoader;

		/// <summary>
		/// Null until the first load; keyed case-insensitively, and one provider instance may be
		/// listed under several extensions.
		/// </summary>
		private Dictionary<string, IList<IContextActionsProvider>> contextActionsProviders;

		[ImportingConstructor]
		public SimContextActionsManager([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
			[Import] ISimEditorEnvironment editorEnvironment,
			[Import] IKrlModelManager krlModelManager,
			[Import] IControllerInfoProvider controllerInfoProvider,
			[Import] IInlineFormManager inlineFormManager,
			[Import] ITechnologyHandlerManager technologyHandlerManager)
		{
			this.componentFramework = componentFramework;
			this.editorEnvironment = editorEnvironment;
			this.krlModelManager = krlModelManager;
			this.controllerInfoProvider = controllerInfoProvider;
			this.inlineFormManager = inlineFormManager;
			this.technologyHandlerManager = technologyHandlerManager;
			typeLoader = new Lazy<Container>(CreateTypeLoader, System.Threading.LazyThreadSafetyMode.PublicationOnly);
		}

		/// <summary>
		/// As an iterator method, nothing runs, including the load, until the caller starts
		/// enumerating; an extension with no entry yields an empty sequence.
		/// </summary>
		public IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension)
		{
			LoadContextActionProviders();
			var key = extension.ToLowerInvariant();
			if (contextActionsProviders.ContainsKey(key))
			{
				foreach (IContextActionsProvider item in contextActionsProviders[key])
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Splits a comma list and trims spaces and tabs: " krl,\tsrc " gives "krl" and "src". Null
		/// or empty input gives nothing, while ",," gives empty strings.
		/// </summary>
		private static IEnumerable<string> GetProviderExtensions(string extensionsString)
		{
			if (string.IsNullOrEmpty(extensionsString))
			{
				yield break;
			}
			foreach (string extension in extensionsString.Split(','))
			{
				yield return extension.Trim(' ', '\t');
			}
		}

		private Container CreateTypeLoader()
		{
			Container container = new Container();
			// The analyzer manager is registered under both of its interfaces, so providers that
			// ask for either one get the same object.
			container.Register<IAnalyzerManager>(editorEnvironment.AnalyzerManager);
			container.Register<IResultIdProvider>(editorEnvironment.AnalyzerManager);
			container.Register<IEditorEnvironment>(editorEnvironment);
			container.Register<IRefactoringManager>(editorEnvironment.RefactoringManager);
			container.Register<IKrlModelManager>(krlModelManager);
			container.Register<IControllerInfoProvider>(controllerInfoProvider);
			container.Register<ITechnologyHandlerManager>(technologyHandlerManager);
			container.Register<IInlineFormManager>(inlineFormManager);
			return container;
		}

		private void LoadContextActionProviders()
		{
			if (contextActionsProviders != null)
			{
				return;
			}
			contextActionsProviders = new Dictionary<string, IList<IContextActionsProvider>>(System.StringComparer.InvariantCultureIgnoreCase);
			// Items whose type cannot be resolved or created are skipped silently.
			foreach (ContextActionProviderConfiguration configuredContextActionProvider in GetConfiguredContextActionProviders())
			{
				IContextActionsProvider contextActionsProvider = CreateType<IContextActionsProvider>(configuredContextActionProvider.Type);
				if (contextActionsProvider == null)
				{
					continue;
				}
				foreach (string providerExtension in GetProviderExtensions(configuredContextActionProvider.Extensions))
				{
					if (!contextActionsProviders.TryGetValue(providerExtension, out var value))
					{
						value = new List<IContextActionsProvider>();
						contextActionsProviders.Add(providerExtension, value);
					}
					value.Add(contextActionsProvider);
				}
			}
		}

		private IEnumerable<ContextActionProviderConfiguration> GetConfiguredContextActionProviders()
		{
			// Without the component framework, configuration comes from the built-in manager, and
			// a missing or mistyped entry gives an empty array.
			ISyritiaConfigurationService syritiaConfigurationService = (componentFramework != null) ? (ISyritiaConfigurationService)componentFramework.GetService(typeof(ISyritiaConfigurationService)) : Configuration.BuildInConfigManager.Instance;
			return syritiaConfigurationService.ReadConfiguration("BelneVel.TextEditor.ContextActionProviders") as ContextActionProviderConfiguration[] ?? System.Array.Empty<ContextActionProviderConfiguration>();
		}

		private T CreateType<T>(string typeName) where T : class
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			// Type.GetType returns null for names it cannot resolve (an unqualified name only
			// resolves against the calling assembly and mscorlib), and the caller then skips that
			// item.
			System.Type type = System.Type.GetType(typeName);
			if (type == null)
			{
				return null;
			}
			// The container builds the instance; if the object does not implement T, the 'as' cast
			// yields null, so the item is skipped.
			return typeLoader.Value.Create(type) as T;
		}
	}
}
