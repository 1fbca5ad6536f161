/*
 * Diagnostic generator that writes every command parameter as a KRL comment line and labels its
 * fold with a fixed text. It also turns each variable parameter that holds a frame into a global
 * module variable, and it rejects any other value type with an exception. The three callbacks are
 * registered in the constructor and do not depend on one another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class TestCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public TestCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterVariableCreationCallback(GenerateVariables);
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateFoldContent);
        }

        private void GenerateVariables(IVariableGenerationContext context)
        {
            // Only variable parameters with a non-null value are considered; the others are
            // skipped without notice.
            foreach (var customParameter in context.Parameters.Values.OfType<IVariableCommandParameter>().Where(p => p.Value != null))
            {
                var name = customParameter.VariableName;

                switch (customParameter.Value)
                {
                    case IKrlFrame frame:
                        // Uses create-or-update under the parameter's variable name, so a name
                        // that already exists is updated rather than added twice.
                        context.ModuleVariables.CreateOrUpdateVariable(name, frame, VariableModifiers.Global);
                        break;
                    default:
                        // The first value that is not a frame aborts variable generation for all
                        // remaining parameters.
                        throw new NotSupportedException($"The type {customParameter.Type.FullName} is not supported for position variables.");
                }
            }
        }

        private void GenerateFoldContent(ICodeGenerationContext context)
        {
            // Local helper that keeps a failing ToString from breaking generation: a null value
            // prints 'null', and a thrown exception prints its message instead.
            string GetValue(ICommandParameter parameter)
            {
                try
                {
                    return parameter.Value == null ? "null" : parameter.Value.ToString();
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }

            // Each parameter gets its own scope named after its key and ends with a line break,
            // for example '; TimerNumber = 3'.
            foreach (var parameter in context.Parameters)
            {
                using (var testContext = context.CreateScope(parameter.Key))
                {
                    testContext.AppendInScope("comment", "; ");
                    testContext.AppendInScope("name", parameter.Key);
                    testContext.AppendInScope("equal", " = ");
                    testContext.AppendInScope("value", GetValue(parameter.Value));
                }
                context.AppendLine();
            }
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            context.AppendInScope("test", "TEST CODE WITH PARAMETERS");
        }
    }
}
