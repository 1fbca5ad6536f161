/*
 * Generates the fold text and the program lines for a GEOLINK command that ties a master and a
 * slave program together through sync points. The constructor registers both callbacks, and each
 * one reads the current parameters through the typed properties, so the output follows whatever
 * was set before generation runs. Role picks the branch. A case-insensitive "MASTER" emits only
 * the BEFORE and AFTER sync calls. Any other role, null included, emits the slave sequence: switch
 * to the linked base, save and zero $FILTER around one movement, then restore it. For the master,
 * the fold text also leaves out the motion kind and the base name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Utils;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class GeoLinkCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        /// Only fold-text and content callbacks are registered here; unlike MotionCodeGenerator, no
        /// variable-creation callback is added.
        /// </summary>
        public GeoLinkCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            this.RegisterFoldTextCallback(CreateFold);
            this.RegisterContentCallback(CreateCode);
        }

        /// <summary>
        /// Default construction builds the dictionary with RoboTeamParameterBuilder.ForGeoLink(),
        /// and the keys read below ("LinkedBase", "Role", "SyncId", "SyncList", "MotionKind") are
        /// looked up in it.
        /// </summary>
        public GeoLinkCodeGenerator()
            : this(RoboTeamParameterBuilder.ForGeoLink().ToDictionary())
        {
        }

        /// <summary>
        /// Read-only integer view of "LinkedBase". The slave code writes this number into
        /// FDAT_ACT.BASE_NO, while the fold text shows the display name from
        /// GetMasterBaseDisplayName instead.
        /// </summary>
        public int MasterBaseNumber
        {
            get { return this.GetParameterValue<int>("LinkedBase"); }
        }

        public string Role
        {
            get { return this.GetParameterValue<string>("Role"); }
            set { this.SetParameterValue("Role", value); }
        }
        
        public string SyncId
        {
            get { return this.GetParameterValue<string>("SyncId"); }
            set { this.SetParameterValue("SyncId", value); }
        }
        
        public int SyncList
        {
            // Supplies 1 as the fallback value. Both SYNCCMD calls write the raw number, whereas
            // AppendSyncList shows it with bit 0 forced on.
            get { return this.GetParameterValue<int>("SyncList", p => 1); }
            set { this.SetParameterValue("SyncList", value); }
        }

        protected bool IsMaster
        {
            get
            {
                // The comparison ignores case, so "master" and "Master" also select the master
                // branch; null or any other text counts as a slave.
                return String.Equals(this.Role, "MASTER", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Static because it reads no instance state; it places " -&gt;" between the sync label and
        /// the sync-list mask.
        /// </summary>
        private static void AppendArrow(ICodeGenerationContext foldText)
        {
            using (var arrowScope = foldText.CreateScope("arrow"))
            {
                arrowScope.AppendInScope("separator", " ");
                arrowScope.AppendInScope("value", "->");
            }
        }

        /// <summary>
        /// Emits the closing sync call that both master and slave sequences end with. For SyncId
        /// "S1" and SyncList 3 the line reads SYNCCMD(#ProgSync, "AFTER_S1", 3), with escaped
        /// quotes making the label a string literal.
        /// </summary>
        private void AppendAfterCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("afterCall"))
            {
                call.AppendInScope("name", "SYNCCMD");
                call.AppendInScope("braceOpen", "(");
                using (var parameters = call.CreateScope("parameters"))
                {
                    using (var syncType = parameters.CreateScope("syncType"))
                    {
                        syncType.AppendInScope("value", "#ProgSync");
                    }
                    using (var syncPartner = parameters.CreateScope("syncLabel"))
                    {
                        syncPartner.AppendInScope("separator", ", ");
                        syncPartner.AppendInScope("value", "\"AFTER_" + this.SyncId + "\"");
                    }
                    using (var syncList = parameters.CreateScope("syncList"))
                    {
                        syncList.AppendInScope("separator", ", ");
                        syncList.AppendInScope("value", this.SyncList.ToInvariantString());
                    }
                }
                call.AppendInScope("braceClose", ")");
                call.AppendLine();
            }
        }

        /// <summary>
        /// BAS gets #FRAMES and no velocity argument; in the slave sequence it follows the three
        /// FDAT_ACT assignments and setFixedBaseIfLinked().
        /// </summary>
        private void AppendBasCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("basCall"))
            {
                call.AppendInScope("functionName", "BAS");
                call.AppendInScope("braceOpen", "(");
                call.AppendInScope("parameter", "#FRAMES");
                call.AppendInScope("braceClose", ")");
                call.AppendLine();
            }
        }

        /// <summary>
        /// Uses the numeric LinkedBase value, e.g. 2 gives FDAT_ACT.BASE_NO = 2.
        /// </summary>
        private void AppendBaseAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("baseAssignment"))
            {
                assignment.AppendInScope("identifier", "FDAT_ACT.BASE_NO");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", this.MasterBaseNumber.ToInvariantString());
                assignment.AppendLine();
            }
        }

        /// <summary>
        /// Mirror of AppendAfterCall with a "BEFORE_" label. Both the master and the slave
        /// sequences start with it, so two generators given the same SyncId and SyncList emit
        /// matching BEFORE_ and AFTER_ calls.
        /// </summary>
        private void AppendBeforeCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("beforeCall"))
            {
                call.AppendInScope("name", "SYNCCMD");
                call.AppendInScope("braceOpen", "(");
                using (var parameters = call.CreateScope("parameters"))
                {
                    using (var syncType = parameters.CreateScope("syncType"))
                    {
                        syncType.AppendInScope("value", "#ProgSync");
                    }
                    using (var syncPartner = parameters.CreateScope("syncLabel"))
                    {
                        syncPartner.AppendInScope("separator", ", ");
                        syncPartner.AppendInScope("value", "\"BEFORE_" + this.SyncId + "\"");
                    }
                    using (var syncList = parameters.CreateScope("syncList"))
                    {
                        syncList.AppendInScope("separator", ", ");
                        syncList.AppendInScope("value", this.SyncList.ToInvariantString());
                    }
                }
                call.AppendInScope("braceClose", ")");
                call.AppendLine();
            }
        }

        /// <summary>
        /// Must come after AppendRememberFilterAssignment; otherwise ACT_FILTER would store 0
        /// instead of the value that is restored later.
        /// </summary>
        private void AppendFilterAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("filterAssignment"))
            {
                assignment.AppendInScope("identifier", "$FILTER");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "0");
                assignment.AppendLine();
            }
        }

        /// <summary>
        /// Emits a parameterless setFixedBaseIfLinked() call, placed after FDAT_ACT is filled and
        /// before BAS(#FRAMES).
        /// </summary>
        private void AppendFixedBaseCall(ICodeGenerationContext content)
        {
            using (var call = content.CreateScope("fixedBaseCall"))
            {
                call.AppendInScope("functionName", "setFixedBaseIfLinked");
                call.AppendInScope("braceOpen", "(");
                call.AppendInScope("braceClose", ")");
                call.AppendLine();
            }
        }

        /// <summary>
        /// Copies $IPO_MODE into FDAT_ACT.IPO_FRAME alongside the base and tool fields.
        /// </summary>
        private void AppendIpoFrameAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("ipoFrameAssignment"))
            {
                assignment.AppendInScope("identifier", "FDAT_ACT.IPO_FRAME");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "$IPO_MODE");
                assignment.AppendLine();
            }
        }

        /// <summary>
        /// Skipped for the master, whose fold text ends at the sync list. For a slave, it appends
        /// the linked base's display name after a space.
        /// </summary>
        private void AppendMasterBaseNumber(ICodeGenerationContext foldText)
        {
            if (this.IsMaster)
                return;

            using (var baseNumberScope = foldText.CreateScope("baseNumber"))
            {
                baseNumberScope.AppendInScope("separator", " ");
                baseNumberScope.AppendInScope("value", this.GetMasterBaseDisplayName());
            }
        }
        private string GetMasterBaseDisplayName()
        {
            // When the parameter is absent the result is empty text, so a slave fold text then
            // ends with the separator alone.
            ICommandParameter p = this.GetParameter("LinkedBase");
            if(p == null)
            {
                return string.Empty;
            }
            // Matches the current value against the allowed values with object.Equals. If the
            // allowed-values list is null, the ?. operator makes pv null, and the method falls
            // through to the BASE[n] form.
            PossibleValue pv = p.GetAllowedValues()?.FirstOrDefault(x => object.Equals(x.Value, p.Value));
            if (pv == null)
            {
                // Used when no allowed value matches, e.g. value 4 with no matching entry gives
                // "BASE[4]".
                return string.Format("BASE[{0}]", p.Value);
            }

            return pv.DisplayName;
        }

        private void AppendMotionKind(ICodeGenerationContext foldText)
        {
            if (this.IsMaster)
                return;
            // The comparison with "OLD" is exact and case-sensitive: only that value shows
            // LIN/CIRC, and anything else, null included, shows SLIN/SCIRC/SPL. AppendMovement
            // uses the same test, so the fold text and the emitted motion agree.
            string motionKind = this.GetParameterValue<string>("MotionKind") == "OLD" ? "LIN/CIRC" : "SLIN/SCIRC/SPL";
            using (var motionKindScope = foldText.CreateScope("motionKind"))
            {
                motionKindScope.AppendInScope("separator", " ");
                motionKindScope.AppendInScope("value", motionKind);
            }
        }

        private void AppendMovement(ICodeGenerationContext content)
        {
            // Same "OLD" test as AppendMotionKind. "OLD" emits LIN_REL {X 0}; every other value
            // emits SLIN $POS_ACT. The line goes straight into the content scope rather than a
            // child scope.
            string movement = this.GetParameterValue<string>("MotionKind") == "OLD" ? "LIN_REL {X 0}" : "SLIN $POS_ACT";
            content.AppendInScope("movement", movement ?? "");
            content.AppendLine();
        }

        /// <summary>
        /// Copies the current $FILTER into ACT_FILTER so AppendRestoreFilterAssignment can put it
        /// back after the movement.
        /// </summary>
        private void AppendRememberFilterAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("rememberFilter"))
            {
                assignment.AppendInScope("identifier", "ACT_FILTER");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "$FILTER");
                assignment.AppendLine();
            }
        }

        /// <summary>
        /// Placed directly after the movement, so only that one line runs between zeroing and
        /// restoring $FILTER.
        /// </summary>
        private void AppendRestoreFilterAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("restoreFilter"))
            {
                assignment.AppendInScope("identifier", "$FILTER");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "ACT_FILTER");
                assignment.AppendLine();
            }
        }

        private void AppendRole(ICodeGenerationContext foldText)
        {
            using (var masterToolScope = foldText.CreateScope("role"))
            {
                masterToolScope.AppendInScope("separator", " ");
                // Role is written as entered, so its letter case in the fold text follows the
                // parameter, even though IsMaster ignores case.
                masterToolScope.AppendInScope("value", this.Role);
            }
        }

        private void AppendSyncLabel(ICodeGenerationContext foldText)
        {
            using (var syncLabelScope = foldText.CreateScope("syncLabel"))
            {
                syncLabelScope.AppendInScope("separator", " ");
                syncLabelScope.AppendInScope("value", this.SyncId);
            }
        }

        private void AppendSyncList(ICodeGenerationContext foldText)
        {
            using (var syncListScope = foldText.CreateScope("syncList"))
            {
                // Bit 0 is always set for display: SyncList 6 becomes 7, and 1 stays 1, before
                // KrlBitMask formats it. The SYNCCMD calls keep the raw value.
                var value = new KrlBitMask(this.SyncList | 1);
                syncListScope.AppendInScope("separator", " ");
                syncListScope.AppendInScope("value", value.ToFoldSyntax());
            }
        }

        /// <summary>
        /// Copies $ACT_TOOL into FDAT_ACT.TOOL_NO, next to the base assignment made just before.
        /// </summary>
        private void AppendToolAssignment(ICodeGenerationContext content)
        {
            using (var assignment = content.CreateScope("toolAssignment"))
            {
                assignment.AppendInScope("identifier", "FDAT_ACT.TOOL_NO");
                assignment.AppendInScope("equal", " = ");
                assignment.AppendInScope("value", "$ACT_TOOL");
                assignment.AppendLine();
            }
        }

        /// <summary>
        /// IsMaster is evaluated at generation time, so changing Role and generating again switches
        /// the whole sequence.
        /// </summary>
        private void CreateCode(ICodeGenerationContext content)
        {
            if (this.IsMaster)
            {
                this.GenerateMasterCode(content);
            }
            else
            {
                this.GenerateSlaveCode(content);
            }
        }

        /// <summary>
        /// <PRE>GEOLINK MASTER|SLAVE [motionkind] sync_id -> sync_list|parameter [base_number]</PRE>
        /// </summary>
        private void CreateFold(ICodeGenerationContext foldText)
        {
            foldText.AppendInScope("label", "GEOLINK");
            this.AppendRole(foldText);
            this.AppendMotionKind(foldText);
            this.AppendSyncLabel(foldText);
            AppendArrow(foldText);
            this.AppendSyncList(foldText);
            this.AppendMasterBaseNumber(foldText);
            // A trailing space closes the fold text, as in MotionCodeGenerator.AppendFoldText.
            foldText.Append(" ");
        }

        /// <summary>
        /// The master brackets its program between the two sync calls and generates nothing in
        /// between.
        /// </summary>
        private void GenerateMasterCode(ICodeGenerationContext content)
        {
            this.AppendBeforeCall(content);
            this.AppendAfterCall(content);
        }

        /// <summary>
        /// The order matters: sync in, fill FDAT_ACT, apply frames, save and zero $FILTER, move,
        /// restore $FILTER, sync out. Putting the restore before the movement, or the remember
        /// after the zeroing, would change which filter value the movement and the rest of the
        /// program see.
        /// </summary>
        private void GenerateSlaveCode(ICodeGenerationContext content)
        {
            this.AppendBeforeCall(content);
            this.AppendBaseAssignment(content);
            this.AppendToolAssignment(content);
            this.AppendIpoFrameAssignment(content);
            this.AppendFixedBaseCall(content);
            this.AppendBasCall(content);
            this.AppendRememberFilterAssignment(content);
            this.AppendFilterAssignment(content);
            this.AppendMovement(content);
            this.AppendRestoreFilterAssignment(content);
            this.AppendAfterCall(content);
        }
    }
}
