/*
 * Generates WAIT FOR commands from a single condition string parameter. Each callback deserializes
 * that string into a fresh WaitForParameters object and asks it for the form it needs. That is the
 * condition text for the code, a terms-and-operands summary for the fold header, or inline-form
 * parameters for the serialized parameter list. A CONTINUE line comes before the wait only when
 * WaitForCont is exactly the string 'True'.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class WaitForCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public const string WaitForConditionIdentifier = "WaitForCondition";
        public const string WaitForConditionParamIdentifier = "Landalia.WaitForCondition";
        public const string WaitForContParamIdentifier = "Landalia.WaitForCont";
        public const string WaitForIndexNameParamIdentifier = "Landalia.WaitForIndexName";
        public const string WaitForIndexParamIdentifier = "Landalia.WaitForIndex";
        public const string WaitForNotParamIdentifier = "Landalia.WaitForNot";
        public const string WaitForOpNumbersParamIdentifier = "Landalia.WaitForOpNumbers";
        public const string WaitForSysVarParamIdentifier = "Landalia.WaitForSysVar";
        public const string WaitForTermNumbersParamIdentifier = "Landalia.WaitForTermNumbers";
        public const string WaitLogicOpParamIdentifier = "Landalia.WaitLogicOp";
        public const string WaitLogicTermParamIdentifier = "Landalia.WaitLogicTerm";

        public WaitForCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateFoldContent);
        }

        public WaitForCodeGenerator() : this(ParameterBuilder.ForWaitFor().ToDictionary())
        {
        }

        /// <summary>
        /// Instead of writing the raw condition, expands it into its inline-form parameters, each
        /// written as '; key=value' with the value encoded. The continue flag is then appended
        /// without encoding, for example '; Landalia.WaitForCont=True'.
        /// </summary>
        protected override void AppendCustomParameters(ICodeGenerationContext parametersScope)
        {
            // Reads from the generator's own dictionary, whereas the callbacks below read from the
            // context's parameters.
            var wholeCondition = ParameterDictionary.GetWaitForCondition();
            var waitForParams = new WaitForParameters();
            waitForParams.DeserializeFromConditionString(wholeCondition);
            foreach (var parameter in waitForParams.SerializeToInlineFormParameters())
            {
                parametersScope.Append("; " + parameter.Key + "=" + parameter.Value.EncodeParameter());
            }

            parametersScope.Append("; Landalia.WaitForCont=" + GetParameterValue<string>("WaitForCont"));
        }

        private void GenerateFoldContent(ICodeGenerationContext context)
        {
            var wholeCondition = context.Parameters.GetWaitForCondition();
            var waitForParams = new WaitForParameters();
            waitForParams.DeserializeFromConditionString(wholeCondition);

            // This is an exact, case-sensitive comparison, so 'true' or a null value adds no
            // CONTINUE line.
            if (GetParameterValue<string>("WaitForCont") == "True")
            {
                context.AppendInScope("continue", "CONTINUE");
                context.AppendLine();
            }

            // The keyword and the condition text from WaitForParameters go into separate scopes on
            // one line, followed by a line break.
            context.AppendInScope("keyword", "WAIT FOR");
            context.AppendInScope(
                "condition",
                waitForParams.GetWaitForConditionAsString());
            context.AppendLine();
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            context.AppendInScope("wait", "WAIT FOR");
            using (var conditionScope = context.CreateScope("condition"))
            {
                var wholeCondition = context.Parameters.GetWaitForCondition();
             
                var waitForParams = new WaitForParameters();
                waitForParams.DeserializeFromConditionString(wholeCondition);
                
                // The fold header uses the terms-and-operands summary instead of the full
                // condition, followed by a space.
                conditionScope.Append(waitForParams.GetFoldHeaderTermsAndOperandsString());
                conditionScope.Append(" ");
            }
        }

        /// <summary>
        /// Identity map of the system variable names IN, OUT, CYCFLAG, TIMER and FLAG. Only the
        /// field is readonly, so its entries can still be changed.
        /// </summary>
        public static readonly Dictionary<string, string> SysVarDictionary = new Dictionary<string, string>
        {
            { "IN", "IN" }, { "OUT", "OUT" }, { "CYCFLAG", "CYCFLAG" }, { "TIMER", "TIMER" }, { "FLAG", "FLAG" }
        };
    }
}
