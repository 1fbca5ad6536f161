using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;

namespace LanviTix.Programming.TechnologyCore.TpBasis
{
    /// <summary>
    /// A technology provider that creates technology instances of the <see cref="Landalia.TechnologyCore.TpBasis"/> technology.
    /// </summary>
    [Export(typeof(ISimTechnologyProvider))]
    public class TpBasisTechnologyProvider : SimTechnologyProvider<Landalia.TechnologyCore.TpBasis>
    {
        private readonly IAdditionalMachineInfoProvider motionModeProvider;
        private readonly IToolBaseObserver toolBaseObserver;
        private readonly IRoboTeamManager roboTeamManager;

        /// <summary>
        /// One configuration per context, shared by every technology instance created for that
        /// context, until the context is destroyed.
        /// </summary>
        private readonly Dictionary<ISimTechnologyContext, LanviTixTpBasisConfiguration> configurations =
            new Dictionary<ISimTechnologyContext, LanviTixTpBasisConfiguration>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TpBasisTechnologyProvider" /> class.
        /// </summary>
        /// <param name="roboTeamManager">The robo team manager.</param>
        /// <param name="motionModeProvider">The motion mode provider.</param>
        /// <param name="toolBaseObserver">The tool base observer.</param>
        [ImportingConstructor]
        public TpBasisTechnologyProvider([Import(AllowDefault = true)] IRoboTeamManager roboTeamManager,
            [Import(AllowDefault = true)] IAdditionalMachineInfoProvider? motionModeProvider,
            [Import(AllowDefault = true)] IToolBaseObserver toolBaseObserver)
            : base()
        {
            this.roboTeamManager = roboTeamManager;
            this.motionModeProvider = motionModeProvider;
            this.toolBaseObserver = toolBaseObserver;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Landalia.TechnologyCore.TpBasis" /> technology.
        /// </summary>
        /// <param name="context"> The context.</param>
        /// <returns>
        /// A new technology instance.
        /// </returns>
        protected override Landalia.TechnologyCore.ITechnology CreateTechnology(ISimTechnologyContext context)
        {
            // The configuration is created lazily, on the first technology request for a context,
            // and is reused for later requests on the same context.
            if (!configurations.TryGetValue(context, out var configuration))
            {
                configuration = new LanviTixTpBasisConfiguration(context, roboTeamManager, toolBaseObserver, motionModeProvider);
                configurations.Add(context, configuration);
            }

            return new Landalia.TechnologyCore.TpBasis(configuration);
        }

        /// <summary>
        /// Called when the context is destroyed.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void OnContextDestroyedOverride(ISimTechnologyContext context)
        {
            // The base cleanup runs first; after it, the configuration owned by this provider is
            // disposed and forgotten, so a context seen again later gets a new one.
            base.OnContextDestroyedOverride(context);

            // A context that never asked for a technology has no entry, and nothing is disposed
            // for it.
            if (configurations.TryGetValue(context, out var configuration))
            {
                configuration.Dispose();
                configurations.Remove(context);
            }
        }
    }
}
