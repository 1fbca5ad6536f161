/*
 * Generates a wait on another team robot. The content is a single BAS_REMOTECMD call addressed
 * through $COOP_KRC[TeamMember].IP_ADDR[], which sends a WAIT FOR command on COOP_TASK. The fold
 * line reads "REMOTE WAIT <member>". TeamMemberName uses the same display-name lookup as
 * RemoteStartCodeGenerator.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class RemoteWaitCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public RemoteWaitCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(CreateFold);
            RegisterContentCallback(CreateCode);
        }

        public RemoteWaitCodeGenerator()
            : this(RoboTeamParameterBuilder.ForRemoteWait().ToDictionary())
        {
        }

        public string TeamMemberName
        {
            get
            {
                var parameter = GetParameter("TeamMember");
                if (parameter != null)
                {
                    // object.Equals compares the boxed values by value, so an entry holding 3
                    // matches a current value of 3.
                    var listValue = parameter.GetAllowedValues()?.
                        FirstOrDefault(x => object.Equals(x.Value, parameter.Value));
                    // With no matching allowed value, the name falls back to "R" plus the raw
                    // value, such as "R3"; with no TeamMember parameter it is an empty string.
                    return listValue?.DisplayName ?? $"R{parameter.Value}";
                }

                return string.Empty;
            }
        }

        public int TeamMember
        {
            get { return this.GetParameterValue<int>("TeamMember"); }
            set { this.SetParameterValue("TeamMember", value); }
        }

        private void CreateCode(ICodeGenerationContext content)
        {
            using (var remoteWait = content.CreateScope("remoteWait"))
            {
                using (var remotewaitcall = remoteWait.CreateScope("remotewaitcall"))
                {
                    remotewaitcall.AppendInScope("call", "BAS_REMOTECMD");
                    remotewaitcall.AppendInScope("braceOpen", "(");
                    // Both arguments go into a single "parameter" scope, whereas
                    // RemoteStartCodeGenerator writes them as separate text scopes around a comma
                    // scope.
                    remotewaitcall.AppendInScope("parameter", 
                        $"$COOP_KRC[{TeamMember}].IP_ADDR[], \"WAIT FOR STRCOMP(COOP_TASK[], ~#IDLE~, #NOT_CASE_SENS)\"");
                    remotewaitcall.AppendInScope("braceClose", ")");
                }
            }

            content.AppendLine();
        }

        private void CreateFold(ICodeGenerationContext foldText)
        {
            foldText.AppendInScope("label", "REMOTE WAIT");
            // The separator and the member name are appended directly to the fold context rather
            // than inside child scopes.
            foldText.AppendInScope("separator", " ");
            foldText.AppendInScope("teamMember", TeamMemberName);
            foldText.Append(" ");
        }
    }
}
