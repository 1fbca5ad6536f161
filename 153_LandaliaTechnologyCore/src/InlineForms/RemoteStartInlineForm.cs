/*
 * Inline form for a RemoteStart robot-team command that targets another team member and a module.
 * On Configure and on TeamMembers configuration changes, the TeamMember parameter is restricted to
 * the configured members other than index 1. DisplayText shows the member name and module name
 * when they are present, and code comes from RemoteStartCodeGenerator.
 */
using System.Text;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class RemoteStartInlineForm : RoboTeamInlineForm
    {
        public static readonly string Identifier = "REMOTESTART";

        public RemoteStartInlineForm
        (
            [NotNull] ITechnology technology,
            [NotNull] ITpBasisConfiguration configuration
        )
            : base(technology, RoboTeamParameterBuilder.ForRemoteStart(), configuration)
        {
        }

        [PropertyChangedBy(RoboTeamParameters.TeamMemberNameIdentifier, RoboTeamParameters.ModuleNameIdentifier)]
        public override string DisplayText
        {
            get
            {
                var stringBuilder = new StringBuilder("Remote Start");

                // The text uses the stored member name, not the integer TeamMember index, and a
                // null name is left out.
                var teamMember = GetParameterValue<string>(RoboTeamParameters.TeamMemberNameIdentifier);

                if (teamMember != null)
                    stringBuilder.AppendFormat(" {0}", teamMember);

                var moduleName = GetParameterValue<string>(RoboTeamParameters.ModuleNameIdentifier);

                // Empty or whitespace module names are dropped, so with neither value set the text
                // is just "Remote Start".
                if (!string.IsNullOrWhiteSpace(moduleName))
                    stringBuilder.AppendFormat(" {0}", moduleName);

                return stringBuilder.ToString();
            }
        }

        public override string Name => Identifier;

        public int TeamMember
        {
            get => GetParameterValue<int>(RoboTeamParameters.TeamMemberIdentifier);
            set => SetParameterValue(RoboTeamParameters.TeamMemberIdentifier, value);
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new RemoteStartCodeGenerator(ParameterDictionary);
        }

        public override void Configure()
        {
            UpdateTeamMembers();
        }

        private void UpdateTeamMembers()
        {
            // With no remote members the parameter accepts any value from 0 to int.MaxValue
            // instead of a fixed list.
            RoboTeamParameters.UpdateAllowedTeamMembers(GetParameter(RoboTeamParameters.TeamMemberIdentifier),
                Configuration);
        }

        protected override void ConfigurationChanged(string propertyName)
        {
            base.ConfigurationChanged(propertyName);

            if (string.Equals(propertyName, "TeamMembers"))
                UpdateTeamMembers();
        }
    }
}
