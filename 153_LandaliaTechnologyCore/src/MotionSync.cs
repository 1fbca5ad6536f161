/*
 * Holds a motion-synchronisation setting, made of a sync label and a bit list of cooperating
 * robots, as two command parameters, and writes it out as KRL text: a fold label and a SYNCCMD
 * call, each built through nested code-generation scopes. Importing reads $SYNC_ID and $SYNC_LIST
 * assignments from parsed statements, or checks a comment when there are none, and stores a new
 * instance or null in the target parameter. Changes to either parameter are remembered in static
 * fields shared by all instances, and Initialize copies them into an instance with events turned
 * off. UpdateTeamMembers maps the bit list onto checkable team-member entries.
 */
using System.Collections.Generic;
using System.Linq;

using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Utils;

using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace Landalia.TechnologyCore
{
    /// <inheritdoc cref="IMotionSync" />
    public class MotionSync : CloneableParameterContainer<MotionSync>, IValueInitializationRequired
    {
        /// <summary>
        /// Static fields, shared by every instance, and null until a change to that parameter has
        /// been seen; the list is stored with bit 0 forced on.
        /// </summary>
        private static int? lastUsedSyncList;
        private static string lastUsedSyncId;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionSync"/> class.
        /// </summary>
        public MotionSync() : base(CreateMotionSyncParameters(), true)
        {
        }
        
        /// <inheritdoc />
        public string SyncId
        {
            get => GetParameterValue<string>("SyncId", _ => null);
            set => SetParameterValue("SyncId", value);
        }

        /// <inheritdoc />
        public int SyncList
        {
            // The fallback of 1 sets only bit 0, the first robot.
            get => GetParameterValue<int>("SyncList", _ => 1);
            set => SetParameterValue("SyncList", value);
        }

        private static IDictionary<string, ICommandParameter> CreateMotionSyncParameters()
        {
            // Defaults are the label "Label" and list 3, which is bits 0 and 1, so the first two
            // robots.
            return ParameterBuilder
                   .CreateNew()
                   .AddSyncId(x => x.WithValue("Label"))
                   .AddSyncList(x => x.WithValue(3))
                   .ToDictionary();
        }

        /// <inheritdoc cref="IMotionSync.AppendToFold" />
        public void AppendToFold(ICodeGenerationContext foldTextScope, bool runsInsideBlock)
        {
            using (ICodeGenerationContext motionSyncScope = foldTextScope.CreateScope("motionSync"))
            {
                using (ICodeGenerationContext syncNameScope = motionSyncScope.CreateScope("syncName"))
                {
                    syncNameScope.AppendInScope("separator", " ");
                    syncNameScope.AppendInScope("label", "Sync");
                    syncNameScope.AppendInScope("equal", "=");
                    syncNameScope.AppendInScope("name", SyncId);
                }
                
                // Inside a block only the sync name is written; the arrow and robot list are left
                // out.
                if (runsInsideBlock)
                {
                    return;
                }

                using (ICodeGenerationContext syncListScope = motionSyncScope.CreateScope("syncList"))
                {
                    syncListScope.AppendInScope("arrow", " -> ");
                    syncListScope.AppendInScope("list", ToMotionSyncFold());
                }
            }
        }

        /// <summary>
        /// Converts the object to a string representation that can be used in a MotionSync code fold.
        /// </summary>
        /// <returns>The string representation of the object.</returns>
        internal string ToMotionSyncFold()
        {
            // add the mask with the first bit being always set, as we will always be the first robot
            return new KrlBitMask(SyncList | 1).ToFoldSyntax();
        }

        /// <summary>
        /// Appends a synch command to the specified scope.
        /// </summary>
        /// <param name="callsScope"></param>
        public void AppendSyncCommand(ICodeGenerationContext callsScope)
        {
            // Emits SYNCCMD(#MotionSync, "<SyncId>", <SyncList>) and a line break; with SyncId
            // "Label" and SyncList 3 this gives SYNCCMD(#MotionSync, "Label", 3).
            using (ICodeGenerationContext syncCmdScope = callsScope.CreateScope("syncCmd"))
            {
                syncCmdScope.AppendInScope("name", "SYNCCMD");
                syncCmdScope.AppendInScope("braceOpen", "(");

                using (ICodeGenerationContext parametersScope = syncCmdScope.CreateScope("parameters"))
                {
                    using (ICodeGenerationContext syncTypeScope = parametersScope.CreateScope("syncType"))
                    {
                        syncTypeScope.AppendInScope("value", "#MotionSync");
                    }

                    using (ICodeGenerationContext idScope = parametersScope.CreateScope("id"))
                    {
                        idScope.AppendInScope("separator", ", ");
                        // The id is wrapped in double quotes as a KRL string literal, while the
                        // list is written as a plain decimal integer.
                        idScope.AppendInScope("value", @"""" + SyncId + @"""");
                    }

                    using (ICodeGenerationContext coopListScope = parametersScope.CreateScope("coopList"))
                    {
                        coopListScope.AppendInScope("separator", ", ");
                        coopListScope.AppendInScope("value", SyncList.ToString());
                    }
                }

                syncCmdScope.AppendInScope("braceClose", ")");

                syncCmdScope.AppendLine();
            }
        }

        /// <summary>
        /// Updates the team members to check the current team members that are part of the motion group.
        /// </summary>
        /// <param name="parameter">The <see cref="ICommandParameter"/>.</param>
        /// <param name="configuration">The <see cref="ITpBasisConfiguration"/>.</param>
        public static void UpdateTeamMembers(ICommandParameter parameter, ITpBasisConfiguration configuration)
        {
            // A null parameter is ignored, and any parameter name other than SyncList throws
            // ArgumentException.
            if (parameter == null)
            {
                return;
            }
            if (!string.Equals(parameter.Name, "SyncList", System.StringComparison.Ordinal))
            {
                throw new System.ArgumentException("Only the parameter with id SyncList can update the team members.");
            }
            // Value is cast directly to int, so it must hold a boxed int.
            parameter.UpdateCheckableValues(CreateCheckableTeamMembers(configuration.TeamMembers, (int)parameter.Value));
        }

        private static IEnumerable<CheckableValue> CreateCheckableTeamMembers(IEnumerable<ITeamMember> teamMembers, int syncList)
        {
            int index = 0;
            foreach (ITeamMember teamMember in teamMembers)
            {
                // Each member gets the bit for its position (index 0 -> 1, 1 -> 2, 2 -> 4). With
                // syncList 5, members 0 and 2 are checked and member 1 is not. The first member is
                // always marked not editable.
                int value = 1 << index;
                bool isChecked = (value & syncList) > 0;
                yield return new CheckableValue(teamMember.Name, value) { IsChecked = isChecked, IsEditable = index != 0 };
                index++;
            }
        }

        /// <inheritdoc />
        protected override void ParameterChangedOverride(object sender, ParameterChangedEventArgs e)
        {
            switch (e.Parameter.Name)
            {
                case "SyncList":
                    // Remembered with bit 0 forced on, so a new value of 2 is stored as 3; the
                    // cast assumes NewValue is an int.
                    lastUsedSyncList = (int)e.NewValue | 1;
                    break;
                case "SyncId":
                    lastUsedSyncId = (string) e.NewValue;
                    break;
            }
            // The base is still called so the container's normal change handling runs.
            base.ParameterChangedOverride(sender, e);
        }

        /// <inheritdoc />
        public void Initialize()
        {
            // Events are turned off while the remembered values are copied in, so the copy raises
            // no change events; the prior setting is restored in finally even if a setter throws.
            bool previousValue = EnableRaisingEvents;
            try
            {
                EnableRaisingEvents = false;
                if (lastUsedSyncList != null)
                {
                    SyncList = lastUsedSyncList.Value;
                }

                if (lastUsedSyncId != null)
                {
                    SyncId = lastUsedSyncId;
                }
            }
            finally
            {
                EnableRaisingEvents = previousValue;
            }
        }

        public static void ImportMotionSync(ICommandParameter motionSync, IKrlStatement[] statements)
        {
            // A new instance starts with the defaults from CreateMotionSyncParameters, and each
            // assignment overrides a default only if its expression is a constant of the matching
            // type.
            if (ShouldCreateMotionSync(statements, out IKrlAssignment syncIdAssignment, out IKrlAssignment syncListAssignment))
            {
                var syncInfo = new MotionSync();
                
                if (syncIdAssignment?.Expression.TryGetConstantString(out string syncId) == true)
                {
                    syncInfo.SyncId = syncId;
                }

                if (syncListAssignment?.Expression.TryGetConstantInteger(out int syncList) == true)
                {
                    syncInfo.SyncList = syncList;
                }

                motionSync.Value = syncInfo;
            }
            else
            {
                // When no sync information is found, the target parameter is cleared.
                motionSync.Value = null;
            }
        }

        private static bool ShouldCreateMotionSync(IKrlStatement[] statements, out IKrlAssignment syncIdAssignment, out IKrlAssignment syncListAssignment)
        {
            // Looks only at the first assignment holder and takes its first assignment whose
            // identifier matches case-insensitively.
            IKrlAssignment GetAssignmentByName(string name)
            {
                return statements.OfType<IAssignmentHolder>()
                                 .FirstOrDefault()
                                 ?.Assignments
                                 .FirstOrDefault(x => string.Equals(x.Identifier.Name, name, System.StringComparison.OrdinalIgnoreCase));
            }

            IAssignmentHolder holder = statements.OfType<IAssignmentHolder>().FirstOrDefault();
            if (holder == null)
            {
                // Without an assignment holder, only the first empty-line comment starting with
                // "Params " is checked. It counts as a sync if it mentions SyncLabel or
                // CoopRobots, but both out values stay null, so the imported instance keeps its
                // defaults.
                string synchronisationComment = statements.OfType<IKrlEmptyLine>().Select(x => x.Comment)
                                                          .FirstOrDefault(x => x.StartsWith("Params "));

                syncIdAssignment = null;
                syncListAssignment = null;

                return (synchronisationComment != null &&
                    (synchronisationComment.Contains("SyncLabel") ||
                     synchronisationComment.Contains("CoopRobots")));
            }

            syncIdAssignment = GetAssignmentByName("$SYNC_ID");
            syncListAssignment = GetAssignmentByName("$SYNC_LIST");
            // Either assignment on its own is enough to import a sync.
            return (syncIdAssignment != null || syncListAssignment != null);
        }
    }
}
