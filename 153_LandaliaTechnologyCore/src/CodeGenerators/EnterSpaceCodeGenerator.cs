using BelneVel.Krl2.Annotations;
using System.Collections.Generic;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Code generator for landalia.basistech.robotcollaboration.enterspace
    /// </summary>
    public class EnterSpaceCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="EnterSpaceCodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">All EnterSpace parameters.</param>
        public EnterSpaceCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterFoldTextCallback(CreateFold);
            RegisterContentCallback(CreateCode);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EnterSpaceCodeGenerator" /> class.
        /// </summary>
        public EnterSpaceCodeGenerator() : this(RoboTeamParameterBuilder.ForEnterSpace().ToDictionary())
        {
        }

        /// <summary>
        ///     Gets the value of the Blending parameter.
        /// </summary>
        public bool Blending
        {
            // A missing Blending value counts as false, so no CONT keyword and a 0 in the call.
            get { return GetParameterValue(nameof(Blending), p => false); }
        }

        /// <summary>
        ///     Gets the workspace name.
        /// </summary>
        /// <value>The name of the workspace.</value>
        public string WorkspaceName
        {
            get
            {
                var param = GetParameter("WorkSpace");
                // Null when the WorkSpace parameter is absent; the fold and the quoted name then
                // receive null.
                return param?.GetValueDisplayName();
            }
        }

        /// <summary>
        ///     Gets the workspace.
        /// </summary>
        public int WorkspaceNumber
        {
            // -1 is returned when WorkSpace has no value, and it then appears as the index in the
            // generated text.
            get { return GetParameterValue("WorkSpace", p => -1); }

            set
            {
                SetParameterValue("WorkSpace", value);
            }
        }

        /// <summary>
        ///     Appends the blending keyword to the fold if Blending is true.
        /// </summary>
        /// <param name="foldText">The fold text context.</param>
        private void AppendBlendingToFold(ICodeGenerationContext foldText)
        {
            if (Blending)
            {
                using (var blending = foldText.CreateScope("blending"))
                {
                    // The separator lives inside the blending scope so that dropping the scope
                    // also drops the space before CONT.
                    blending.AppendInScope("separator", " ");
                    blending.AppendInScope("keyword", "CONT");
                }
            }
        }

        /// <summary>
        ///     Appends the EnterSpace call.
        /// </summary>
        /// <param name="content">Parent context.</param>
        private void AppendEnterSpaceCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("call"))
            {
                call.AppendInScope("name", "EnterSpace");
                call.AppendInScope("braceOpen", "(");
                using (var parameters = call.CreateScope("parameters"))
                {
                    // Interpolation uses the current culture, unlike ExitSpace, which formats
                    // invariantly.
                    parameters.AppendInScope("workSpace", $"{WorkspaceNumber}");
                    parameters.AppendInScope("separator", ", ");
                    // Blending is passed as 1 or 0, not as a boolean literal.
                    parameters.AppendInScope("blending", (Blending ? 1 : 0).ToString());
                }

                call.AppendInScope("braceClose", ")");
            }
        }

        /// <summary>
        ///     Appends the workspace name to the fold.
        /// </summary>
        /// <param name="foldText">Parent fold text context.</param>
        private void AppendFoldContent(ICodeGenerationContext foldText)
        {
            foldText.AppendInScope("label", "ENTERSPACE");
            foldText.AppendInScope("separator", " ");
            foldText.AppendInScope("workspace", WorkspaceName);
        }

        /// <summary>
        ///     Appends the workspace assignment line.
        /// </summary>
        /// <param name="root">Parent context.</param>
        private void AppendWorkspaceAssignment(ICodeGenerationContext root)
        {
            using (var assignment = root.CreateScope("assignment"))
            {
                // The name assignment comes before the call, so the workspace is named before it
                // is entered.
                assignment.AppendInScope("variable", $"$WS_STATE[{WorkspaceNumber}].WS_NAME[]");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "\"" + WorkspaceName + "\"");
                assignment.AppendLine();
            }
        }

        private void CreateCode(ICodeGenerationContext content)
        {
            // Order matters: assignment line, then call, then line break.
            AppendWorkspaceAssignment(content);
            AppendEnterSpaceCall(content);
            content.AppendLine();
        }

        private void CreateFold(ICodeGenerationContext foldText)
        {
            AppendFoldContent(foldText);
            AppendBlendingToFold(foldText);
            foldText.Append(" ");
        }

        /// <inheritdoc />
        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            return ParameterDictionary.UseInlineForm() ? base.GenerateCode(environment) : GenerateExpertCode();
        }

        /// <inheritdoc />
        public override ICodeGeneratorResult GenerateCode()
        {
            return ParameterDictionary.UseInlineForm() ? base.GenerateCode() : GenerateExpertCode();
        }

        /// <summary>
        ///     Generates the expert code.
        /// </summary>
        /// <returns></returns>
        private ICodeGeneratorResult GenerateExpertCode()
        {
            // The expert form has no name assignment, only the call, e.g. "ENTERSPACE(3, 1)".
            return new CodeGeneratorResult($"ENTERSPACE({WorkspaceNumber}, {(Blending ? 1 : 0)})");
        }
    }
}
