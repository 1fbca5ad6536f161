/*
 * Configures a circular motion inline form. Its constructors build the circular parameter set,
 * replace the two blending flags with a single blending selector, remove #IGNORE from the
 * orientation types and refresh the display text when the help point name changes. Code generation
 * uses a circular code generator over the same parameter dictionary.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public class CircInlineForm : MotionInlineForm
    {
        public static readonly string Identifier = "CIRC";

        public override Motion Motion { get; } = Motion.Circ;

        public CircInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration) : base(technology, parameters, configuration)
        {
            // This call creates the BlendingType selector that UpdateBlendingType writes to. The
            // selector is only created by this call.
            AdjustBlendingParameters();
            RemoveIgnoreFromOriType();
            RegisterParameterChangedCallback("HelpPointName", OnHelpPointNameChanged);
        }

        public CircInlineForm(ITechnology technology, ITpBasisConfiguration configuration) : this(technology, ParameterBuilder.ForCircMovement(), configuration)
        {
        }

        public CircInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForCircMovement(), TpBasisConfiguration.Default)
        {
        }

        public override string Name => Identifier;

        public override void ConvertFrom(IInlineForm sourceInlineForm)
        {
            // After the base conversion copies the shared parameters, any circle mode left in the
            // movement data is cleared, so the converted KrlLDat carries none. Values that are not
            // KrlLDat are left alone.
            base.ConvertFrom(sourceInlineForm);
            var parameter = GetParameter("MovementData")?.Value as KrlLDat;
            if (parameter != null && parameter.CircMode != null)
            {
                parameter.CircMode = null;
            }
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new CodeGenerators.CircCodeGenerator(ParameterDictionary);
        }

        /// <summary>
        /// Lists the help point before the end point, separated by a space, e.g. "P1 P2". Unlike
        /// the base version, it never wraps global points in angle brackets.
        /// </summary>
        protected override string GetPointNames()
        {
            return ParameterDictionary.GetHelpPointName() + " " + ParameterDictionary.GetPointName();
        }
        
        protected virtual void OnHelpPointNameChanged(IParameterChangedContext context)
        {
            RaisePropertyChanged("DisplayText");
        }
    }
}
