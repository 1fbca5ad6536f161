/*
 * Inline form for a ProgSync robot-team command that stores a sync label, a sync-list bit mask and
 * a wait flag as parameters. The sync-list checkboxes are rebuilt from the configuration's team
 * members on Configure, after every sync-list edit and on TeamMembers configuration changes. Code
 * generation and import go through ProgSyncCodeGenerator and ProgSyncParameterImporter.
 */
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class ProgSyncInlineForm : RoboTeamInlineForm
    {
        public static readonly string Identifier = "PROGSYNC";

        public ProgSyncInlineForm
        (
            [NotNull] ITechnology technology,
            [NotNull] ITpBasisConfiguration configuration
        )
            : base(technology, RoboTeamParameterBuilder.ForProgSync(), configuration)
        {
            SetupUseInlineFormCodeGeneratorSync();

            RegisterParameterChangedCallback(RoboTeamParameters.SyncListIdentifier, OnSyncListChanged);
        }

        [PropertyChangedBy(RoboTeamParameters.WaitIdentifier, RoboTeamParameters.SyncIdIdentifier,
            RoboTeamParameters.SyncListIdentifier)]
        public override string DisplayText
        {
            get
            {
                var wait = Wait ? " Wait" : " No wait";
                // Bit 0, the team member with index 1, is always shown as part of the list: a
                // stored SyncList of 6 is displayed as mask 7.
                var krlBitMask = new KrlBitMask(SyncList | 1);
                return "Prog Sync " + SyncLabel + " -> " + krlBitMask.ToFoldSyntax() + wait;
            }
        }

        public override string Name => Identifier;

        public string SyncLabel
        {
            get => GetParameterValue(RoboTeamParameters.SyncIdIdentifier, p => string.Empty);
            set => SetParameterValue(RoboTeamParameters.SyncIdIdentifier, value);
        }

        public int SyncList
        {
            // Falls back to 1, the mask that holds only the member with index 1.
            get => GetParameterValue(RoboTeamParameters.SyncListIdentifier, p => 1);
            set => SetParameterValue(RoboTeamParameters.SyncListIdentifier, value);
        }

        public bool Wait
        {
            // No fallback value is given here; the display text prints " Wait" or " No wait" from
            // this flag.
            get => GetParameterValue<bool>(RoboTeamParameters.WaitIdentifier);
            set => SetParameterValue(RoboTeamParameters.WaitIdentifier, value);
        }

        public override void Configure()
        {
            UpdateTeamMembers();
        }

        protected override void ConfigurationChanged(string propertyName)
        {
            base.ConfigurationChanged(propertyName);

            // Two-argument string.Equals is ordinal and case-sensitive, so only the exact name
            // "TeamMembers" triggers a rebuild.
            if (string.Equals(propertyName, "TeamMembers"))
                UpdateTeamMembers();
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new ProgSyncCodeGenerator(ParameterDictionary);
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new ProgSyncParameterImporter(this);
        }

        private void OnSyncListChanged(IParameterChangedContext parameter)
        {
            UpdateTeamMembers();
        }

        private void UpdateTeamMembers()
        {
            // Returns without doing anything when the form has no SyncList parameter.
            RoboTeamParameters.UpdateCheckableTeamMembers(GetParameter(RoboTeamParameters.SyncListIdentifier),
                Configuration);
        }
    }
}
