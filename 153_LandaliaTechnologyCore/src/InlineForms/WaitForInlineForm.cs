/*
 * Inline form for WAIT FOR: the condition parameter drives the display text, code goes through
 * WaitForCodeGenerator and import through WaitForParameterImporter, both working on this form's
 * parameters.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class WaitForInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "WAITFOR";

        public WaitForInlineForm(ITechnology technology)
            : this(technology, ParameterBuilder.ForWaitFor())
        {
        }

        public WaitForInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
        }

        [PropertyChangedBy("WaitForCondition")]
        public override string DisplayText
        {
            // Shows the stored condition text appended to WAIT FOR.
            get { return "WAIT FOR " + ParameterDictionary.GetWaitForCondition(); }
        }

        public override string Name => Identifier;

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new WaitForCodeGenerator(ParameterDictionary);
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            // The importer receives the form itself so it can write WaitForCondition back into it.
            return new WaitForParameterImporter(this);
        }
    }
}
