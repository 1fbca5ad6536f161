/*
 * Central parameter names for the robot-team inline forms, plus helpers that rebuild parameter
 * choices from the configuration. Team members become either checkable bit-mask entries for a
 * SyncList parameter or allowed integer values for a TeamMember parameter. Workspaces become
 * allowed values for a WorkSpace parameter. When a list comes out empty, the allowed-value helpers
 * fall back to an open integer range. Every update helper ignores a null parameter, and the two
 * team-member helpers throw ArgumentException for a parameter with any other name.
 */
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.InlineForms
{
    public static class RoboTeamParameters
    {
        public const string LinkedBaseIdentifier = "LinkedBase";

        public const string BlendingIdentifier = "Blending";

        public const string ModuleNameIdentifier = "ModuleName";

        public const string MotionSyncIdentifier = "MotionSync";

        public const string MotionKindIdentifier = "MotionKind";

        public const string RoleIdentifier = "Role";

        public const string SyncIdIdentifier = "SyncId";

        public const string SyncListIdentifier = "SyncList";

        public const string TeamMemberIdentifier = "TeamMember";

        public const string TeamMemberNameIdentifier = "TeamMemberName";

        public const string WaitIdentifier = "Wait";

        public const string WorkSpaceIdentifier = "WorkSpace";

        public static void UpdateCheckableTeamMembers(ICommandParameter parameter, ITpBasisConfiguration configuration)
        {
            if (parameter == null)
                return;

            if (!string.Equals(parameter.Name, SyncListIdentifier, StringComparison.Ordinal))
            {
                throw new ArgumentException("Only the parameter with id SyncList can update the team members.");
            }

            // The current value is unboxed as int, so the parameter must hold a boxed Int32; that
            // value decides which entries start checked.
            parameter.UpdateCheckableValues(CreateCheckableTeamMembers(configuration.TeamMembers, (int)parameter.Value));
        }

        public static void UpdateAllowedTeamMembers(ICommandParameter parameter, ITpBasisConfiguration configuration)
        {
            if (parameter == null)
                return;

            if (!string.Equals(parameter.Name, TeamMemberIdentifier, StringComparison.Ordinal))
            {
                throw new ArgumentException("Only the parameter with id TeamMember can update the team members.");
            }

            // Materialised once so that the empty check and SetAllowedValues see the same entries.
            var possibleValues = CreateAllowedTeamMembers(configuration.TeamMembers).ToArray();

            if (possibleValues.Length == 0)
            {
                // Range and allowed list are swapped against each other, so only one restriction
                // applies at a time.
                parameter.RemoveAllowedValues().SetRange(0, int.MaxValue);
            }
            else
            {
                parameter.RemoveRange().SetAllowedValues(possibleValues);
            }
        }

        private static IEnumerable<PossibleValue> CreateAllowedTeamMembers(
            IEnumerable<ITeamMember> teamMembers)
        {

            // The member with index 1 is never offered as a target.
            foreach (var member in teamMembers.Where(x => x.Index != 1))
            {
                yield return new PossibleValue(member.Name, member.Index);
            }
        }

        /// <summary>
        /// When allowZero is set, value 0 means "Release All": it is prepended to a non-empty list,
        /// and an empty list leaves a range starting at 0 instead of 1.
        /// </summary>
        internal static void UpdateWorkSpaceNames(RoboTeamInlineForm inlineForm, ITpBasisConfiguration configuration, bool allowZero)
        {
            var parameter = inlineForm.GetParameter(WorkSpaceIdentifier);
            if (parameter == null)
                return;

            var possibleValues = ComputeAllowedValues(configuration).ToList();
            if (possibleValues.Count == 0)
            {
                parameter.RemoveAllowedValues().SetRange(allowZero ? 0 : 1, int.MaxValue);
            }
            else
            {
                if (allowZero)
                {
                    possibleValues.Insert(0, new PossibleValue("Release All", 0));
                }

                parameter.RemoveRange().SetAllowedValues(possibleValues);
            }
        }

        private static IEnumerable<PossibleValue> ComputeAllowedValues(ITpBasisConfiguration configuration)
        {
            var allowedValues = configuration.WorkSpaces.Select(workSpace => new PossibleValue(workSpace.Name,
                workSpace.Index));

            foreach (var value in allowedValues)
            {
                yield return value;
            }
        }

        private static IEnumerable<CheckableValue> CreateCheckableTeamMembers(
            IEnumerable<ITeamMember> teamMembers, int syncList)
        {
            foreach (var member in teamMembers)
            {
                // Subtraction binds tighter than shift, so this is 1 << (Index - 1): index 1 gives
                // 1 and index 3 gives 4. With syncList 5, indexes 1 and 3 are checked and index 2
                // is not; index 1 is always read-only.
                var teamMemberMask = 1 << member.Index - 1;
                var isChecked = (teamMemberMask & syncList) > 0;
                
                yield return new CheckableValue(member.Name, teamMemberMask)
                {
                    IsChecked = isChecked, IsEditable = member.Index != 1
                };
            }
        }
    }
}
