/*
 * Inline form for a RemoteWait robot-team command that names one other team member. It refreshes
 * the allowed members the same way on Configure and on TeamMembers configuration changes, and code
 * comes from RemoteWaitCodeGenerator.
 */
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class RemoteWaitInlineForm : RoboTeamInlineForm
    {
        public static readonly string Identifier = "REMOTEWAIT";

        public RemoteWaitInlineForm
        (
            [NotNull] ITechnology technology,
            [NotNull] ITpBasisConfiguration configuration
        )
            : base(technology, RoboTeamParameterBuilder.ForRemoteWait(), configuration)
        {
        }

        [PropertyChangedBy(RoboTeamParameters.TeamMemberIdentifier)]
        public override string DisplayText
        {
            get
            {
                // Reads the stored member name; a null name concatenates as empty, which gives
                // "Remote Wait " with a trailing space.
                var teamMember = GetParameterValue<string>(RoboTeamParameters.TeamMemberNameIdentifier);
                return "Remote Wait " + teamMember;
            }
        }

        public override string Name => Identifier;

        public int TeamMember
        {
            get => GetParameterValue<int>(RoboTeamParameters.TeamMemberIdentifier);
            set => SetParameterValue(RoboTeamParameters.TeamMemberIdentifier, value);
        }

        public override void Configure()
        {
            UpdateTeamMembers();
        }

        private void UpdateTeamMembers()
        {
            // The member with index 1 is excluded from the choices; returns silently when the
            // parameter is absent.
            RoboTeamParameters.UpdateAllowedTeamMembers(GetParameter(RoboTeamParameters.TeamMemberIdentifier),
                Configuration);
        }

        protected override void ConfigurationChanged(string propertyName)
        {
            base.ConfigurationChanged(propertyName);

            // Ordinal comparison, so the property name must match exactly.
            if (string.Equals(propertyName, "TeamMembers"))
                UpdateTeamMembers();
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new RemoteWaitCodeGenerator(ParameterDictionary);
        }
    }
}
