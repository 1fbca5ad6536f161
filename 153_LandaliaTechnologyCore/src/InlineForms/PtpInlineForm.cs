/*
 * Inline form for a PTP motion. The shorter constructors fill in the default PTP parameter set and
 * basis configuration. All of them reach the main constructor, which adjusts the blending and
 * orientation-type parameters. The overrides supply the PTP code generator and the velocity text
 * shown for the form.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public class PtpInlineForm : MotionInlineForm
    {
        #region Constants

        public static readonly string Identifier = "PTP";

        #endregion

        #region Construction and Destruction

        public PtpInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
            : base(technology, parameters, configuration)
        {
            // Runs after the base constructor, so the parameters passed in are already registered
            // on the form.
            this.AdjustBlendingParameters();
            this.RemoveIgnoreFromOriType();
        }

        public PtpInlineForm(ITechnology technology, ITpBasisConfiguration configuration)
            : this(technology, ParameterBuilder.ForPtpMovement(), configuration)
        {
        }

        public PtpInlineForm(ITechnology technology)
            : this(technology, ParameterBuilder.ForPtpMovement(), TpBasisConfiguration.Default)
        {
        }

        #endregion

        #region Overrides of InlineFormBase

        public override Motion Motion { get; } = Motion.Ptp;

        public override string Name => Identifier;

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new PtpCodeGenerator(this.ParameterDictionary);
        }

        protected override string GetVelocity()
        {
            // The unit is always "%" here, whereas the PTP SPLINE block reads its unit from the
            // parameter. The delegate passed in returns 100.
            return " Vel=" + this.ParameterDictionary.GetPtpVelocityAsString(() => 100) + " %";
        }

        #endregion
    }
}
