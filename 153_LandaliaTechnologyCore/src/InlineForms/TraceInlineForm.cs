/*
 * Inline form for trace on/off: parameters come from ParameterBuilder.ForTrace unless supplied,
 * code goes through TraceCodeGenerator over the shared dictionary, and a TraceType change toggles
 * visibility of the name, iterations and definition parameters.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class TraceInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "TRACE";

        public TraceInlineForm(ITechnology technology)
            : this(technology, ParameterBuilder.ForTrace())
        {
        }

        public TraceInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
            // Registered in the general constructor, so forms built from supplied parameter lists
            // also react to type changes.
            RegisterParameterChangedCallback("TraceType", OnTraceTypeChanged);
        }

        [PropertyChangedBy(
            "TraceName",
            "TraceType"
        )]
        public override string DisplayText => ComputeDisplayName();

        public override string Name => Identifier;

        protected ICommandParameter IterationsParameter => ParameterDictionary["TraceIterations"];
        protected ICommandParameter TraceDefinitionParameter => ParameterDictionary["TraceDefinition"];
        protected ICommandParameter TraceNameParameter => ParameterDictionary["TraceName"];

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new TraceCodeGenerator(ParameterDictionary);
        }

        private string ComputeDisplayName()
        {
            // Any type other than exactly ON, including null, shows TRACE OFF; type ON with name
            // T1 shows TRACE ON T1.
            string tracetype = ParameterDictionary.GetTraceType();
            return tracetype == "ON"
                ? $"TRACE ON {TraceNameParameter.Value}"
                : "TRACE OFF";
        }

        private void OnTraceTypeChanged(IParameterChangedContext context)
        {
            // Ordinal comparison, so lower-case on hides all three parameters.
            bool isOn = string.Equals(ParameterDictionary.GetTraceType(), "ON");
            TraceNameParameter.SetIsVisible(isOn);
            IterationsParameter.SetIsVisible(isOn);
            TraceDefinitionParameter.SetIsVisible(isOn);
        }
    }
}
