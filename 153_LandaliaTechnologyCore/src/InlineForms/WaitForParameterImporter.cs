/*
 * Imports a WAIT FOR form from its parameters fold: base handling runs first, then the condition
 * is rebuilt from the fold values through WaitForParameters and stored as a string in
 * WaitForCondition.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class WaitForParameterImporter : DefaultKrlParameterImporter
    {
        public WaitForParameterImporter([NotNull] IParameterContainer inlineForm)
            : base(inlineForm)
        {
        }

        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            base.ImportParameterFromParamsFold(parameterDictionary);

            var waitForParameters = new WaitForParameters();
            waitForParameters.DeserializeFromInlineFormParameters(parameterDictionary);

            InlineForm.GetParameter("WaitForCondition").Value = waitForParameters.GetWaitForConditionAsString();
        }
    }
}
