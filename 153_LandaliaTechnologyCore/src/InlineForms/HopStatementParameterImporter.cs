/*
 * Extends motion statement importing for the hop form. After the base variables are imported, it
 * finds the variable named by the HopData parameter among the statements' identifier references
 * and imports it as KrlHDat data.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{  
    public class HopStatementParameterImporter : MotionStatementParameterImporter
    {
        public HopStatementParameterImporter(IParameterContainer inlineForm) : base(inlineForm)
        {
        }

        protected override void ImportVariables(IKrlStatement[] krlStatements)
        {
            // The base import runs first, so hop data is read after the standard motion variables.
            base.ImportVariables(krlStatements);
            ImportHopData(krlStatements);
        }

        private static IKrlIdentifierReference FindHopDataReference(IKrlStatement[] krlStatements, string variableName)
        {
            // Takes the first identifier reference whose name matches, ignoring case, and returns
            // null when none matches.
            return ModelWalker
                .GetIdReferences(krlStatements)
                .FirstOrDefault(x => string.Equals(x.Name, variableName, StringComparison.OrdinalIgnoreCase));
        }

        private void ImportHopData(IKrlStatement[] krlStatements)
        {
            var parameter = InlineForm.GetParameter("HopData") as IVariableCommandParameter;
            // Nothing is imported if the form has no HopData parameter or it is not a variable
            // parameter, because the variable name to search for comes from that parameter.
            if (parameter != null)
            {
                IKrlIdentifierReference variable = FindHopDataReference(krlStatements, parameter.VariableName);
                ImportVariableParameter<KrlHDat>("HopData", variable);
            }
        }
    }
}
