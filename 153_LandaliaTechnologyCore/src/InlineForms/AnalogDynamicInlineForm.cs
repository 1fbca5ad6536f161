/*
 * Defines the inline form for a dynamic analog output. Its display text is built from six analog
 * parameters, and the code generator is built from the same parameter dictionary. When the on/off
 * parameter changes, a callback registered in the constructor shows or hides the factor, control,
 * offset and delay parameters together.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
    public class AnalogDynamicInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "ANALOGDYNAMIC";

        /// <summary>
        ///     Initializes a new instance of the <see cref="AnalogDynamicInlineForm" /> class.
        /// </summary>
        public AnalogDynamicInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForAnalogDynamic())
        {
        }

        public AnalogDynamicInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
            // Only later changes of AnalogOnOff drive visibility through this callback, because
            // the constructor itself sets no visibility.
            RegisterParameterChangedCallback("AnalogOnOff", OnOnOffChanged);
        }

        /// <summary>
        /// Lists exactly the six parameters the getter reads, so keep this list and the getter in
        /// step when the text changes.
        /// </summary>
        [PropertyChangedBy("AnalogOnOff", "AnalogChannel", "AnalogFactor", "AnalogControl", "AnalogOffset", "AnalogDelay")]
        public override string DisplayText
        {
            get
            {
                var onOff = ParameterDictionary.GetAnalogOnOff();
                var analalogChannel = ParameterDictionary.GetAnalogChannelAsString();
                var analogFactor = ParameterDictionary.GetAnalogFactor();
                var analogControl = ParameterDictionary.GetAnalogControl();
                var analogOffset = ParameterDictionary.GetAnalogOffset();
                var analogDelay = ParameterDictionary.GetAnalogDelay();

                // Only the exact string "ON" selects the long form, so any other value, including
                // null or "on", gives the short OFF text. For example, channel 1, factor 2,
                // control X, offset 0.5 and delay 10 give "ANOUT ON 1 = 2 * X + 0.5 Delay=10".
                if (onOff == "ON")
                {
                    return $"ANOUT ON {analalogChannel} = {analogFactor} * {analogControl} + {analogOffset.ToInvariantString()} Delay={analogDelay.ToInvariantString()}";
                }
                return $"ANOUT OFF {analalogChannel}";
            }
        }

        public override string Name => Identifier;

        protected ICommandParameter AnalogControlParameter => ParameterDictionary["AnalogControl"];
        protected ICommandParameter AnalogDelayParameter => ParameterDictionary["AnalogDelay"];
        protected ICommandParameter AnalogFactorParameter => ParameterDictionary["AnalogFactor"];
       
        protected ICommandParameter AnalogOffsetParameter => ParameterDictionary["AnalogOffset"];
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new AnalogDynamicCodeGenerator(ParameterDictionary);
        }

        private void OnOnOffChanged(IParameterChangedContext context)
        {
            // Uses the same exact "ON" comparison as DisplayText, so the four fields are visible
            // exactly when the text shows the long form.
            var isOn = context.Parameter.GetValue<string>() == "ON";

            AnalogFactorParameter.SetIsVisible(isOn);
            AnalogControlParameter.SetIsVisible(isOn);
            AnalogOffsetParameter.SetIsVisible(isOn);
            AnalogDelayParameter.SetIsVisible(isOn);
        }
    }
}
