/*
 * Inline form for a PTP SPLINE block. Building its code generator creates a block generator and
 * adds the KRL generator of each element form, in element order. Besides that it supplies a
 * display name and velocity text. Both shorter constructors use the default PTP spline block
 * parameters; the one-argument constructor also uses the default basis configuration.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public class PtpSplineBlockInlineForm : SplineBlockInlineFormBase
    {
        public static readonly string Identifier = "PTPSPLINE";

        public PtpSplineBlockInlineForm(ITechnology technology)
            : this(technology, SplineParameterBuilder.ForPtpSplineBlock(), TpBasisConfiguration.Default)
        {
        }

        public PtpSplineBlockInlineForm(ITechnology technology, ITpBasisConfiguration configuration)
            : base(technology, SplineParameterBuilder.ForPtpSplineBlock(), configuration)
        { }

        public PtpSplineBlockInlineForm(ITechnology technology, IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
            : base(technology, parameters, configuration)
        { }

        public override string Name => Identifier;

        #region Overrides of SplineBlockInlineFormBase

        protected override SplineBlockCodeGeneratorBase BuildCodeGenerator()
        {
            var codeGenerator = new PtpSplineBlockCodeGenerator(this.ParameterDictionary);

            foreach (var subInlineForm in this.Elements)
            {
                // Each element's "Krl" generator is cast with "as", so a generator of another type
                // is added as null.
                var generator = subInlineForm.GetCodeGenerator("Krl") as ISplineElementCodeGenerator;
                codeGenerator.Add(generator);
            }

            return codeGenerator;
        }

        protected override string GetSplineDisplayName()
        {
            return "PTP SPLINE";
        }

        protected override string GetVelocity()
        {
            // Unlike the PTP form's fixed "%", the unit comes from the PtpVelocity parameter. The
            // delegate passed in returns 2.
            var parameter = this.ParameterDictionary["PtpVelocity"];
            return " Vel=" + this.ParameterDictionary.GetPtpVelocityAsString(() => 2) + " " + parameter.GetUnit();
        }

        #endregion
    }
}
