/*
 * Defines the SPLINE block inline form. The constructors build block parameters via
 * SplineParameterBuilder.ForSplineBlock and fall back to TpBasisConfiguration.Default. A callback
 * registered on MotionSync reconfigures motion sync and then the team member list after each
 * change. Code generation wraps the block parameters in a SplineBlockCodeGenerator and adds each
 * contained element's KRL generator in element order.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms {
    public class SplineBlockInlineForm : SplineBlockInlineFormBase {
        public SplineBlockInlineForm([NotNull] ITechnology technology) : this(technology,
            SplineParameterBuilder.ForSplineBlock(), TpBasisConfiguration.Default) {
        }

        public SplineBlockInlineForm([NotNull] ITechnology technology, [NotNull] ITpBasisConfiguration configuration)
            : this(technology, SplineParameterBuilder.ForSplineBlock(), configuration) {
        }

        public SplineBlockInlineForm([NotNull] ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters,
                                     [NotNull] ITpBasisConfiguration configuration) : base(technology, parameters, configuration) {
            // Registered here so that every construction path, including the two shorter
            // constructors, reacts to MotionSync changes.
            RegisterParameterChangedCallback("MotionSync", OnMotionSyncChanged);
        }

        private void OnMotionSyncChanged(IParameterChangedContext context) {
            // Motion sync is configured first, and the team list is then rebuilt from the
            // configuration.
            ConfigureMotionSync();
            ConfigureTeamMembers();
        }

        private void ConfigureTeamMembers() {
            // Forms without a MotionSync.SyncList parameter skip the team update.
            ICommandParameter teamMembersParameter = GetParameter("MotionSync.SyncList");
            if (teamMembersParameter != null) {
                MotionSync.UpdateTeamMembers(teamMembersParameter, Configuration);
            }
        }

        public static readonly string Identifier = "SPLINE";
        public override string Name => Identifier;

        [NotNull]
        protected override SplineBlockCodeGeneratorBase BuildCodeGenerator() {
            var generator = new SplineBlockCodeGenerator(ParameterDictionary);
            // Elements are added in list order, which sets the order of the generated segment
            // code.
            foreach (ISplineBlockElement splineBlockElement in Elements) {
                var codeGenerator = splineBlockElement.GetCodeGenerator("Krl") as ISplineElementCodeGenerator;
                generator.Add(codeGenerator);
            }
            return generator;
        }

        protected override string GetSplineDisplayName() {
            return "SPLINE";
        }
    }
}
