/*
 * A component that, once framework startup has completed, builds a dependency container with the
 * scripting services and hands out selected ones through GetService, passing other requests to the
 * base component. Until startup completes, the fields returned by GetService stay null. Startup
 * resolves the extension, documentation and template managers as singletons and then creates the
 * script execution service from the same container.
 */
using Syritia.Components;
using Syritia.UIFramework;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Documentation;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.Templates;
using Landalia.WorkVisual.ScriptingComponent.Documentation;
using Landalia.WorkVisual.ScriptingComponent.Templates;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.DeploymentPackage;
using BelneVel.OnlineServicesFacade;
using System;

namespace Landalia.WorkVisual.ScriptingComponent
{
    public class WorkVisualScriptingComponent : SyritiaComponent, IServiceProvider
    {
        /// <summary>
        /// Exact type matches only; a request for a derived or other interface type falls through
        /// to the base.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (typeof(ICredentialProvider) == serviceType)
            {
                return CredentialProvider;
            }
            if (typeof(IScriptExecutionService) == serviceType)
            {
                return scriptExecutionService;
            }

            if (typeof(IScriptingExtensionManager) == serviceType)
            {
                return extensionManager;
            }

            if (typeof(IScriptingDocumentationManager) == serviceType)
            {
                return documentationManager;
            }

            if (typeof(IScriptingTemplateManager) == serviceType)
            {
                return templateManager;
            }
            return base.GetService(serviceType);
        }

        private IScriptingDocumentationManager documentationManager;
        private IScriptingExtensionManager extensionManager;
        private ScriptExecutionService scriptExecutionService;
        private IUIFramework2 uiFramework;
        private IScriptingTemplateManager templateManager;
        private ICredentialProvider credentialProvider;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public ICredentialProvider CredentialProvider => this.credentialProvider ?? (this.credentialProvider = new SimpleCredentialProvider());

        /// <summary>
        /// IUIFramework2 is not handled by this class's checks, so the lookup reaches the base; a
        /// null result is not cached and the lookup repeats on the next access.
        /// </summary>
        public IUIFramework2 UiFramework => this.uiFramework ?? (this.uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2);

        public override void Initialize()
        {
            base.Initialize();

            // Building the container waits for startup completion, so services of other components
            // are available by then.
            ComponentFramework.StartupCompleted += this.OnStartupCompleted;
        }

        private void OnStartupCompleted(object sender, EventArgs eventArgs)
        {
            // Set before the container is built, so ProjectAccess lookups reach this component's
            // GetService.
            ProjectAccess.SetServiceProvider(this);

            var container = new Container(ComponentFramework);
            // Types without a lifetime keep the container's default, so each resolution may get a
            // new instance.
            container.Register<IDomainObjectService, DomainObjectService>().WithLifetime(Lifetime.Singleton);
            container.Register<IScriptingSolution, ScriptingObjects.ScriptingSolution>();
            container.Register<IScriptRunnerEnvironment, ScriptRunnerEnvironment>();
            container.Register<IOptionPackageScripting, ScriptingObjects.OptionPackageScripting>();

            container.Register<IScriptRunner, ScriptRunner>();

            // As singletons, the managers resolved below are the instances that later resolutions
            // from this container return.
            container.Register<IScriptingExtensionManager, ScriptingExtensionManager>().WithLifetime(Lifetime.Singleton);
            container.Register<IScriptingDocumentationManager, DocumentationManager>().WithLifetime(Lifetime.Singleton);
            container.Register<IScriptingTemplateManager, TemplateManager>().WithLifetime(Lifetime.Singleton);

            this.extensionManager = container.Resolve<IScriptingExtensionManager>();
            this.documentationManager = container.Resolve<IScriptingDocumentationManager>();
            this.templateManager = container.Resolve<IScriptingTemplateManager>();

            // ScriptExecutionService itself is not registered, so Create builds it; its
            // constructor resolves the extension manager and registers the extension exports.
            this.scriptExecutionService = container.Create<ScriptExecutionService>();
        }
    }
}
