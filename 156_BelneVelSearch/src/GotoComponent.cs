/*
 * Exposes a global Edit.GoTo command whose handler opens the dialog of a go-to manager that is
 * built lazily on first use. Building reads provider type names from the BelneVel.Search.Goto
 * configuration section and registers the shared output window logger in a dependency container.
 * It then loads each configured provider type through an interface loader and adds each one to the
 * manager. The manager is also returned as a service to callers asking for IGotoManager, so the
 * first such request or the first command builds it.
 */
using System;
using System.Collections;
using System.Linq;
using Syritia.Components;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Search.Goto;

namespace BelneVel.Search
{
    /// <summary>
    ///     Component providing the go-to command.
    /// </summary>
    public class GotoComponent : SyritiaComponent
    {
        #region Fields
        private IGotoManager gotoManager;
        private IOutputWindow logger;
        #endregion
        #region Properties
        public override IEnumerable Commands
        {
            get
            {
                var command = new GlobalSyritiaCommand(
                    "Edit.GoTo",
                    GoTo,
                    CanGoTo
                );
                // The command is always enabled, because CanGoTo returns Enabled without any
                // condition.
                yield return command;

            }
        }

        public IGotoManager GotoManager => gotoManager ?? (gotoManager = CreateGotoManager());

        public IOutputWindow TraceLogger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.Search")); }
        }
        #endregion

        #region SyritiaComponent members
        protected override object GetService(Type service)
        {
            if (service == typeof(IGotoManager))
                return GotoManager;

            return base.GetService(service);
        }
        #endregion

        #region Command handler
        private CommandStates CanGoTo()
        {
            return CommandStates.Enabled;
        }

        private IGotoManager CreateGotoManager()
        {
            var container = new Container(ComponentFramework);
            var gotoProviderConfigurations =
                ConfigurationService.ReadConfiguration("BelneVel.Search.Goto") as GotoProviderConfiguration[] ??
                new GotoProviderConfiguration[0];
            var gotoManager = container.Create<GotoManager>();

            // The logger is registered before the interface loader is created, so the loader comes
            // from a container that already holds it.
            container.Register(TraceLogger);

            var typeLoader = container.Create<InterfaceLoader>();
            var providers = typeLoader.LoadTypes<IGotoProvider>(gotoProviderConfigurations.Select(c => c.Type));

            foreach (var gotoProvider in providers)
            {
                gotoManager.AddGotoProvider(gotoProvider);
            }

            return gotoManager;
        }

        private void GoTo()
        {
            GotoManager.OpenDialog();
        }
        #endregion
    }
}
