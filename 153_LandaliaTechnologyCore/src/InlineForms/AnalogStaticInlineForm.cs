/*
 * Defines the inline form for a static analog output. Its display text reads the channel and the
 * value from the parameter dictionary, so channel 2 and value 5 give "ANOUT 2 = 5", and its code
 * generator is built from the same dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
    public class AnalogStaticInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "ANALOGSTATIC";

        public AnalogStaticInlineForm(ITechnology technology) : this(technology,
                                                                     ParameterBuilder.ForAnalogStatic())
        {
        }

        public AnalogStaticInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
        }

        /// <summary>
        /// Names the two parameters the getter reads, so keep this list and the getter in step.
        /// </summary>
        [PropertyChangedBy("AnalogChannel", "AnalogValue")]
        public override string DisplayText
        {
            get
            {
                var analalogChannel = ParameterDictionary.GetAnalogChannelAsString();
                var analogValue = ParameterDictionary.GetAnalogValue();

                return $"ANOUT {analalogChannel} = {analogValue}";
            }
        }

        public override string Name => Identifier;

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new AnalogStaticCodeGenerator(ParameterDictionary);
        }
    }
}
