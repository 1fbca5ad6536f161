/*
 * Inline form for a GeoLink robot-team command whose parameters come from
 * RoboTeamParameterBuilder.ForGeoLink and are edited through typed properties. The constructor
 * registers two callbacks. A role change toggles whether the motion-kind and linked-base
 * parameters are visible. A sync-list change refreshes the team-member checkboxes and the
 * linked-base choices, and the same refresh runs from Configure and whenever the shared
 * configuration reports a TeamMembers change. DisplayText summarises role, sync label and sync
 * list, and the KRL code generator and importer are built from the parameter dictionary and the
 * form itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class GeoLinkInlineForm : RoboTeamInlineForm
    {
        public static readonly string Identifier = "GEOLINK";

        public GeoLinkInlineForm
        (
            [NotNull] ITechnology technology,
            [NotNull] ITpBasisConfiguration configuration
        )
            : base(technology, RoboTeamParameterBuilder.ForGeoLink(), configuration)
        {
            RegisterParameterChangedCallback(RoboTeamParameters.RoleIdentifier, OnRoleChanged);
            RegisterParameterChangedCallback(RoboTeamParameters.SyncListIdentifier, OnSyncListChanged);
        }

        [PropertyChangedBy(
            RoboTeamParameters.SyncIdIdentifier, RoboTeamParameters.SyncListIdentifier, RoboTeamParameters.RoleIdentifier,
            "MotionKind")]
        public override string DisplayText
        {
            get
            {
                // Without motion sync in the configuration the text is this fixed notice, and no
                // parameter is read.
                if (!Configuration.MotionSyncAvailable)
                    return "MotionCoop not installed";

                var krlBitMask = new KrlBitMask(SyncList);

                if (IsMaster)
                {
                    return "GeoLink " + Role + " " + SyncLabel +
                           " -> " + krlBitMask.ToFoldSyntax();
                }

                // Only non-master roles show the motion kind; the master branch above leaves it
                // out.
                var motionKind = ParameterDictionary[RoboTeamParameters.MotionKindIdentifier].GetValueDisplayName();

                return "GeoLink " + Role + " " + motionKind + " " + SyncLabel +
                       " -> " + krlBitMask.ToFoldSyntax();
            }
        }

        public override string Name => Identifier;

        // ReSharper disable once MemberCanBePrivate.Global
        public string Role
        {
            get => GetParameterValue<string>(RoboTeamParameters.RoleIdentifier);
            set => SetParameterValue(RoboTeamParameters.RoleIdentifier, value);
        }

        public string SyncLabel
        {
            // Falls back to an empty string, which leaves two spaces before " -> " in the display
            // text.
            get => GetParameterValue(RoboTeamParameters.SyncIdIdentifier, p => string.Empty);
            set => SetParameterValue(RoboTeamParameters.SyncIdIdentifier, value);
        }

        public int SyncList
        {
            // Falls back to 1, the mask bit of the team member with index 1 (1 << 0), matching the
            // mask scheme in RoboTeamParameters.
            get => GetParameterValue(RoboTeamParameters.SyncListIdentifier, p => 1);
            set => SetParameterValue(RoboTeamParameters.SyncListIdentifier, value);
        }

        public int MasterBase
        {
            get => GetParameterValue(RoboTeamParameters.LinkedBaseIdentifier, p => 1);
            set => SetParameterValue(RoboTeamParameters.LinkedBaseIdentifier, value);
        }

        /// <summary>
        /// Case-insensitive, so "master" and "Master" also count as master.
        /// </summary>
        protected bool IsMaster => string.Equals(Role, "MASTER", StringComparison.OrdinalIgnoreCase);

        public override void Configure()
        {
            UpdateTeamMembers();
        }

        protected override void ConfigurationChanged(string propertyName)
        {
            base.ConfigurationChanged(propertyName);

            // Only a TeamMembers change rebuilds the lists; every other property name is left to
            // the base handler.
            if (string.Equals(propertyName, "TeamMembers", StringComparison.Ordinal))
                UpdateTeamMembers();
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new GeoLinkCodeGenerator(ParameterDictionary);
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new DefaultKrlParameterImporter(this);
        }

        private void OnRoleChanged(IParameterChangedContext context)
        {
            // Exact, case-sensitive match against "SLAVE"; any other role value, master included,
            // hides both slave-only parameters.
            bool isSlave = context.Parameter.GetValue<string>() == "SLAVE";

            SetIsVisible(RoboTeamParameters.MotionKindIdentifier, isSlave);
            SetIsVisible(RoboTeamParameters.LinkedBaseIdentifier, isSlave);
        }

        private void OnSyncListChanged(IParameterChangedContext parameter)
        {
            UpdateTeamMembers();
        }

        /// <summary>
        /// Called after the sync-list refresh in UpdateTeamMembers, and does nothing when the form
        /// has no LinkedBase parameter.
        /// </summary>
        private void UpdateBases()
        {
            var parameter = GetParameter(RoboTeamParameters.LinkedBaseIdentifier);

            if (parameter == null)
            {
                return;
            }

            // Bases are taken from the team member with index 1; a null member list or no such
            // member falls into the branch that clears the allowed values.
            var localRobot = Configuration.TeamMembers?.FirstOrDefault(member => member.Index == 1);

            if (localRobot?.Bases == null)
            {
                parameter.RemoveAllowedValues();
            }
            else
            {
                // The current value is passed in so that a stale selection is kept as an extra
                // entry instead of disappearing from the list.
                var possibleValues = ComputeAllowedBases(localRobot, parameter.GetValue<int>()).ToArray();

                if (possibleValues.Length == 0)
                {
                    parameter.RemoveAllowedValues();
                }
                else
                {
                    parameter.SetAllowedValues(possibleValues);
                }
            }
        }

        /// <summary>
        /// Lazily yields one entry per base of the local robot, then one extra "&lt;Invalid remote
        /// base&gt;" entry carrying the current value if no base index matched. Example: bases with
        /// indexes 1 and 2 and a current value of 5 give three entries, the last being
        /// ("&lt;Invalid remote base&gt;", 5); a current value of 2 gives only the two base
        /// entries.
        /// </summary>
        private static IEnumerable<PossibleValue> ComputeAllowedBases(ITeamMember localRobot, int currentValue)
        {
            var currentValueIsValid = false;

            foreach (var geoBase in localRobot.Bases)
            {
                if (geoBase.Index == currentValue)
                {
                    currentValueIsValid = true;
                }

                yield return new PossibleValue(geoBase.Name, geoBase.Index);
            }

            if (!currentValueIsValid)
            {
                yield return new PossibleValue("<Invalid remote base>", currentValue);
            }
        }

        private void UpdateTeamMembers()
        {
            // Refreshes the sync-list checkboxes from the configuration first, then recomputes the
            // linked-base choices.
            RoboTeamParameters.UpdateCheckableTeamMembers(GetParameter(RoboTeamParameters.SyncListIdentifier),
                Configuration);
            UpdateBases();
        }
    }
}
