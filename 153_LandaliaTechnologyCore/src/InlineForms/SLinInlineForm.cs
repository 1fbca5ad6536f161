/*
 * Defines the SLIN spline element inline form. The two shorter constructors build the parameters
 * with SplineParameterBuilder.ForSLinMovement() and use TpBasisConfiguration.Default when no
 * configuration is given. KRL output goes through an SLinCodeGenerator over the form's parameter
 * dictionary, and the constant-velocity action is shown only while the element is inside a block.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms {
    using BelneVel.Krl2.Contracts;

    public class SLinInlineForm : SplineInlineForm {
        public SLinInlineForm([NotNull] ITechnology technology, [NotNull] ITpBasisConfiguration configuration)
            : this(technology, SplineParameterBuilder.ForSLinMovement(), configuration) {
        }

        public SLinInlineForm([NotNull] ITechnology technology)
            : this(technology, SplineParameterBuilder.ForSLinMovement(), TpBasisConfiguration.Default) {
        }

        public SLinInlineForm([NotNull] ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters,
                              [NotNull] ITpBasisConfiguration configuration) : base(technology, parameters, configuration) {
        }

        public override Motion Motion => Motion.SLin;
        public override string Name => Identifier;

        /// <summary>
        /// The is-test accepts SplineBlockInlineForm and its subclasses only; any other block type,
        /// or null, gives false.
        /// </summary>
        public override bool CanBeAdded(ISplineBlockInlineForm splineBlock) {
            return splineBlock is SplineBlockInlineForm;
        }

        [NotNull]
        protected override ISplineElementCodeGenerator CreateKrlCodeGenerator() {
            return new SLinCodeGenerator(ParameterDictionary);
        }

        protected override void UpdateParametersOnBlockChange() {
            base.UpdateParametersOnBlockChange();

            // Runs after the base update so that the block state it has just applied decides this
            // visibility.
            SetIsVisible("SplineActions.ConstantVelocity", InsideBlock);
        }

        public static readonly string Identifier = "SLIN";
    }
}
