/*
 * Generates the code that starts a module on another robot controller in a team. The content is
 * two BAS_REMOTECMD calls, both addressed through $COOP_KRC[TeamMember].IP_ADDR[]. The first sends
 * a WAIT FOR command on COOP_TASK; the second sends a STRCOPY of the module name into COOP_TASK.
 * The wait line is always emitted before the start line. The fold line reads "REMOTE START
 * <member> <module>", where the member is shown by its display name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class RemoteStartCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public RemoteStartCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(CreateFold);
            RegisterContentCallback(CreateCode);
        }

        public RemoteStartCodeGenerator()
            : this(RoboTeamParameterBuilder.ForRemoteStart().ToDictionary())
        {
        }

        public string ModuleName
        {
            get { return this.GetParameterValue<string>("ModuleName"); }
            set { this.SetParameterValue("ModuleName", value); }
        }
        
        public int TeamMember
        {
            get { return this.GetParameterValue<int>("TeamMember"); }
            set { this.SetParameterValue("TeamMember", value); }
        }

        public string TeamMemberName
        {
            get
            {
                // The display name comes from the allowed-values entry that matches the current
                // value. object.Equals compares boxed values by value, so a boxed 2 matches an
                // entry holding 2. With no match, or no allowed values, the name falls back to "R"
                // plus the value, such as "R2". With no TeamMember parameter it is an empty
                // string.
                var parameter = GetParameter("TeamMember");
                if (parameter != null)
                {
                    var listValue = parameter.GetAllowedValues()?.
                                        FirstOrDefault(x => object.Equals(x.Value, parameter.Value));
                    return listValue?.DisplayName ?? $"R{parameter.Value}";
                }

                return string.Empty;
            }
        }

        private void CreateCode(ICodeGenerationContext content)
        {
            using (var remoteStart = content.CreateScope("remotestart"))
            {
                using (var remoteWaitCall = remoteStart.CreateScope("remotewaitcall"))
                {
                    remoteWaitCall.AppendInScope("call", "BAS_REMOTECMD");
                    remoteWaitCall.AppendInScope("braceOpen", "(");
                    // The team member number indexes $COOP_KRC; TeamMember 2 gives
                    // $COOP_KRC[2].IP_ADDR[].
                    remoteWaitCall.AppendInScope("text", $"$COOP_KRC[{TeamMember}].IP_ADDR[]");
                    remoteWaitCall.AppendInScope("comma", ", ");
                    remoteWaitCall.AppendInScope("text",
                                 "\"WAIT FOR STRCOMP(COOP_TASK[],~#IDLE~, #NOT_CASE_SENS)\"");
                    remoteWaitCall.AppendInScope("braceClose", ")");
                }
            }

            // Each call is followed by its own line break, so the content is two lines.
            content.AppendLine();
            
            using (var remoteStart = content.CreateScope("remotestart"))
            {
                using (var remoteStartCall = remoteStart.CreateScope("remotestartcall"))
                {
                    remoteStartCall.AppendInScope("call", "BAS_REMOTECMD");
                    remoteStartCall.AppendInScope("braceOpen", "(");
                    remoteStartCall.AppendInScope("text", $"$COOP_KRC[{TeamMember}].IP_ADDR[]");
                    remoteStartCall.AppendInScope("comma", ", ");
                    remoteStartCall.AppendInScope("text", 
                        "\"bStrFctRet=STRCOPY(COOP_TASK[], ~" + ModuleName + "~)\"");
                    remoteStartCall.AppendInScope("braceClose", ")");
                }
            }

            content.AppendLine();
        }

        private void CreateFold(ICodeGenerationContext foldText)
        {
            // The fold text is the label, then the member display name, then the module name, each
            // preceded by a space separator.
            foldText.AppendInScope("label", "REMOTE START");

            using (var teamMemberName = foldText.CreateScope("teamMember"))
            {
                teamMemberName.AppendInScope("separator", " ");
                teamMemberName.AppendInScope("name", TeamMemberName);
            }

            using (var calledModuleName = foldText.CreateScope("calledModule"))
            {
                calledModuleName.AppendInScope("separator", " ");
                calledModuleName.AppendInScope("name", ModuleName);
            }

            foldText.Append(" ");
        }
    }
}
