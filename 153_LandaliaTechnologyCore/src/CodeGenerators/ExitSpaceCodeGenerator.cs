/*
 * Builds the KRL code that leaves a robot collaboration workspace. In inline form mode the base
 * fold pipeline calls CreateFold for the fold line and CreateCode for the body. In the body, a
 * positive workspace number first writes its display name into $WS_STATE, and then the EXITSPACE
 * call is emitted. Otherwise GenerateExpertCode returns the bare call. Both paths read the
 * WorkSpace parameter through WorkspaceNumber, and the fold and assignment read its label through
 * WorkspaceName, where an unmatched 0 is shown as releasing all workspaces.
 */
using BelneVel.Krl2.Annotations;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Code generator for landalia.basistech.robotcollaboration.exitspace
    /// </summary>
    public class ExitSpaceCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ExitSpaceCodeGenerator" /> class.
        /// </summary>
        /// <param name="parameters">All ExitSpace parameters.</param>
        public ExitSpaceCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterFoldTextCallback(CreateFold);
            // The base class constructor has already registered its parameter fold for the content
            // scope, and callbacks run in registration order, so the hidden parameters fold comes
            // before the assignment and the call.
            RegisterContentCallback(CreateCode);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExitSpaceCodeGenerator" /> class.
        /// </summary>
        public ExitSpaceCodeGenerator() : this(RoboTeamParameterBuilder.ForExitSpace().ToDictionary())
        {
        }

        /// <summary>
        ///     Gets the name of the workspace.
        /// </summary>
        /// <value>The name of the workspace.</value>
        public string WorkspaceName
        {
            get
            {
                // A missing WorkSpace parameter yields an empty name rather than null.
                var param = GetParameter("WorkSpace");
                if (param == null)
                {
                    return string.Empty;
                }

                var possibleValues = param.GetAllowedValues();
                // object.Equals compares boxed values by value, so a stored 3 matches an allowed
                // value of 3 even though they are different objects; a null allowed-values list
                // leaves selectedVal null.
                var selectedVal = possibleValues?.FirstOrDefault(x => Equals(x.Value, param.Value));

                if (selectedVal != null)
                {
                    return selectedVal.DisplayName;
                }

                // This is reached only when no allowed value matches, so a number 0 still gets a
                // readable label.
                if (WorkspaceNumber == 0)
                {
                    return "Release All";
                }

                // Any other unmatched number shows as its raw value, for example 7 becomes "7".
                return param.Value?.ToString();
            }
        }

        /// <summary>
        ///     Gets the workspace.
        /// </summary>
        public int WorkspaceNumber
        {
            // 0 is passed as the fallback; the name lookup labels an unmatched 0 as release all,
            // and the assignment skips it.
            get { return GetParameterValue("WorkSpace", p => 0); }

            set
            {
                SetParameterValue("WorkSpace", value);
            }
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
        ///     Appends the ExitSpace call.
        /// </summary>
        /// <param name="content">Parent context.</param>
        private void AppendExitSpaceCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("call"))
            {
                call.AppendInScope("name", "EXITSPACE");
                call.AppendInScope("braceOpen", "(");
                using (var parameters = call.CreateScope("parameters"))
                {
                    // The number is formatted invariantly, so its digits do not depend on the
                    // current culture.
                    parameters.AppendInScope("workSpace", WorkspaceNumber.ToInvariantString());
                }

                call.AppendInScope("braceClose", ")");
            }
        }

        /// <summary>
        ///     Appends the workspace name to the fold.
        /// </summary>
        /// <param name="foldText">Parent fold text context.</param>
        private void AppendExitWorkspaceToFold(ICodeGenerationContext foldText)
        {
            foldText.AppendInScope("label", "EXITSPACE");
            foldText.AppendInScope("separator", " ");
            foldText.AppendInScope("workspace", WorkspaceName);
        }

        /// <summary>
        ///     Appends the workspace assignment line.
        /// </summary>
        /// <param name="root">Parent context.</param>
        private void AppendWorkspaceAssignment(ICodeGenerationContext root)
        {
            // Zero or negative numbers have no $WS_STATE slot to label, so only the call is
            // written; for example, 0 gives just EXITSPACE(0).
            if (WorkspaceNumber <= 0)
            {
                return;
            }

            using (var assignment = root.CreateScope("assignment"))
            {
                // For workspace 3 named Cell this writes $WS_STATE[3].WS_NAME[] = "Cell" on its
                // own line before the call.
                assignment.AppendInScope("variable", $"$WS_STATE[{WorkspaceNumber}].WS_NAME[]");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "\"" + WorkspaceName + "\"");
                assignment.AppendLine();
            }
        }

        private void CreateCode(ICodeGenerationContext content)
        {
            AppendWorkspaceAssignment(content);
            AppendExitSpaceCall(content);
            content.AppendLine();
        }

        private void CreateFold(ICodeGenerationContext foldText)
        {
            AppendExitWorkspaceToFold(foldText);
            // The trailing space separates the workspace name from the rest of the fold line.
            foldText.Append(" ");
        }

        /// <summary>
        ///     Generates the expert code.
        /// </summary>
        /// <returns></returns>
        private ICodeGeneratorResult GenerateExpertCode()
        {
            // Expert mode writes only the call, without the fold, parameter block or name
            // assignment, for example EXITSPACE(3).
            return new CodeGeneratorResult($"EXITSPACE({WorkspaceNumber})");
        }
    }
}
