/*
 * Inline form for an SCIRC spline motion. It can only be added to blocks that are
 * SplineBlockInlineForm. It keeps several parameters' visibility in step with form state: CircType
 * follows the movement-parameter field, ConstantVelocity shows only inside a block, and Angle
 * follows the UseAngle flag. When converted from another form, it gives LDAT movement data a circ
 * mode if it has none.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public class SCircInlineForm : SplineInlineForm
    {
        public static readonly string Identifier = "SCIRC";

        #region Overrides of SplineInlineForm
        public override Motion Motion { get; } = Motion.SCirc;

        #endregion

        public SCircInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration)
            : base(technology, parameters, configuration)
        {
        }

        public SCircInlineForm(ITechnology technology)
            : this(technology, SplineParameterBuilder.ForSCircMovement(), TpBasisConfiguration.Default)
        {
            // The UseAngle callback is registered only in the two shorter constructors. A form
            // built directly with the three-argument constructor does not update Angle visibility
            // when UseAngle changes.
            RegisterParameterChangedCallback("UseAngle", this.OnShowAngleChanged);
        }

        public SCircInlineForm(ITechnology technology, ITpBasisConfiguration configuration)
            : this(technology, SplineParameterBuilder.ForSCircMovement(), configuration)
        {
            RegisterParameterChangedCallback("UseAngle", this.OnShowAngleChanged);
        }

        public override string Name => Identifier;

        public override bool CanBeAdded(ISplineBlockInlineForm splineBlock)
        {
            // Uses "is", so blocks of types derived from SplineBlockInlineForm are accepted as
            // well.
            return splineBlock is SplineBlockInlineForm;
        }

        #region Overrides of SplineInlineForm

        public override void ConvertFrom(IInlineForm sourceInlineForm)
        {
            base.ConvertFrom(sourceInlineForm);

            // After the base conversion, LDAT movement data with no circ mode gets one
            // initialized; other data types are left alone.
            var movementData = this.GetParameter("MovementData")?.Value as KrlLDat;
            if (movementData != null && movementData.CircMode == null)
            {
                movementData.InitCircMode();
            }
        }

        protected override ISplineElementCodeGenerator CreateKrlCodeGenerator()
        {
            return new SCircCodeGenerator(this.ParameterDictionary);
        }

        protected override string GetPointNames()
        {
            // The help point comes before the end point, separated by a space.
            return this.ParameterDictionary.GetHelpPointName() + " " + this.ParameterDictionary.GetPointName();
        }

        protected override void UpdateMovementDataVisibility()
        {
            base.UpdateMovementDataVisibility();
            this.SetIsVisible("CircType", this.MovementParameterFieldEnabled);
        }

        protected override void UpdateParametersOnBlockChange()
        {
            base.UpdateParametersOnBlockChange();
            this.SetIsVisible("CircType", this.MovementParameterFieldEnabled);
            // ConstantVelocity is shown only while the form sits inside a block.
            this.SetIsVisible("SplineActions.ConstantVelocity", this.InsideBlock);
        }
        #endregion

        private void OnShowAngleChanged(IParameterChangedContext context)
        {
            // The Angle parameter is shown when UseAngle is true and hidden when it is false;
            // nothing happens if the form has no Angle parameter.
            if (this.ParameterDictionary.TryGetValue("Angle", out ICommandParameter angleParameter))
            {
                angleParameter.SetIsVisible(context.Parameter.GetValue<bool>());
            }
        }
    }
}
