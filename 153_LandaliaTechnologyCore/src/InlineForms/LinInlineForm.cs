/*
 * Configures the linear motion inline form: the linear parameter set, a blending selector
 * replacing the two blending flags, orientation types without #IGNORE, and a linear code generator
 * over the parameter dictionary. The shorter constructors use the linear parameter builder, and
 * the one-argument constructor also uses the default configuration.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
    public class LinInlineForm : MotionInlineForm
    {
        public static readonly string Identifier = "LIN";

        public override Motion Motion { get; } = Motion.Lin;

        public LinInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForLinMovement(), TpBasisConfiguration.Default)
        {
        }

        public LinInlineForm(ITechnology technology, ITpBasisConfiguration configuration) : this(technology, ParameterBuilder.ForLinMovement(), configuration)
        {
        }

        public LinInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration) : base(technology, parameters, configuration)
        {
            // Same setup as the circular form, without the help point handling.
            AdjustBlendingParameters();
            RemoveIgnoreFromOriType();
        }

        public override string Name => Identifier;

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new LinCodeGenerator(ParameterDictionary);
        }
    }
}
