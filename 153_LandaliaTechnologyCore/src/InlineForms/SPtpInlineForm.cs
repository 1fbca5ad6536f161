using BelneVel.Krl2.Annotations;
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <summary>
    ///   This is an inline form for the SPTP (Spline PTP) motion type. SPTP is an asynchronous axis-specific motion
    ///   type for spline blocks. The robot can traverse the programmed or learned Cartesian positions axis-specifically
    ///   at fast movement, similar to PTP.
    /// </summary>
    /// <seealso cref="Landalia.TechnologyCore.InlineForms.SplineInlineForm" />
    public class SPtpInlineForm : SplineInlineForm
    {
        /// <summary>
        ///   PTP Touch up identifier (T)
        /// </summary>
        public new static readonly string Identifier = @"SPTP";

        #region Constructors and Destructors

        public SPtpInlineForm(ITechnology technology)
            : this(technology, SplineParameterBuilder.ForSPtpMovement(), TpBasisConfiguration.Default)
        {

        }

        public SPtpInlineForm(ITechnology technology, ITpBasisConfiguration configuration)
            : this(technology, SplineParameterBuilder.ForSPtpMovement(), configuration)
        {

        }

        #endregion

        #region Public Properties

        public override Motion Motion { get; } = Motion.SPtp;

        /// <summary>
        /// Only the tool and base names are made read-only by the SplineInlineForm constructor; the
        /// blending setup also runs there.
        /// </summary>
        public SPtpInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
            : base(technology, parameters, configuration)
        {
        }

        public override string Name => Identifier;
        #endregion

        #region Public Methods and Operators

        public override bool CanBeAdded(ISplineBlockInlineForm splineBlock)
        {
            // SPTP elements fit only a PTP spline block.
            return splineBlock is PtpSplineBlockInlineForm;
        }

        #endregion

        protected override ISplineElementCodeGenerator CreateKrlCodeGenerator()
        {
            return new SPtpCodeGenerator(ParameterDictionary);
        }

        protected override string GetVelocity()
        {
            // Defaults to showing the velocity when the parameter is missing, unlike the base
            // getter, which defaults to false.
            bool ptpVelocityFieldEnabled = this.GetParameterValue("VelocityFieldEnabled", p => true);
            if (!ptpVelocityFieldEnabled)
                return string.Empty;
            var ptpVelocityParameter = ParameterDictionary["PtpVelocity"];
            // Uses the PTP velocity instead of the path velocity, with 2.0 as the fallback.
            return $" Vel={ParameterDictionary.GetPtpVelocityAsString(() => 2.0)} {ptpVelocityParameter.GetUnit()}";
        }

        /// <summary>
        ///   PTP inline forms to not have a PathVelocity nor an axis specific velocity option
        /// </summary>
        protected override void UpdateMovementDataVisibility()
        {
            SetIsVisible("MovementDataName", MovementParameterFieldEnabled);
            SetIsVisible("Acceleration", MovementParameterFieldEnabled);
        }

        protected override void UpdateParametersOnBlockChange()
        {
            base.UpdateParametersOnBlockChange();
            // Re-applied after the base update, which sets MovementParameterFieldEnabled without
            // going through the SPTP visibility override.
            SetIsVisible("Acceleration", MovementParameterFieldEnabled);
        }

        protected override void UpdateVelocityVisibility()
        {
            // SPTP has no path velocity, so the enable switch controls the PTP velocity instead.
            SetIsVisible("PtpVelocity", VelocityFieldEnabled);
        }
    }
}
