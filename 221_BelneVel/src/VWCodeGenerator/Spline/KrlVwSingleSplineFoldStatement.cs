/*
 * Builds the KRL fold for a single spline motion of type SPTP, SLIN or SCIR: the fold text, the
 * fold parameter string, the point declarations, and the hidden move and trigger statements. The
 * constructor fixes the fold attributes and text from the motion. The point numbers set in
 * SetPointAndTriggerNumber are then read by FoldParameter, GetVarDeclarations, AddMparams and
 * AddMoveCommand, so they only hold real numbers after that method has run.
 * TerminateCodeGeneration tags all collected PLC statement groups with fold level 5 before the
 * base class finishes.
 */
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Design.Spline;
using BelneVel.KrcFileLib.Code.KRLDOM;
using System;
using System.Globalization;
using System.Text;

namespace BelneVel.VWCodeGenerator.Spline
{
    /// <summary>
    /// Generates the fold statement for a single MSpline movements
    /// </summary>
    public class KrlVwSingleSplineFoldStatement : KrlVwMoveFoldStatement
    {
        /// <summary>
        /// Kept as the concrete SingleSplineMovement so spline-only fields such as
        /// IntermediatePosition and PlcTriggerTime can be read.
        /// </summary>
        private readonly SingleSplineMovement splMotion;
        /// <summary>
        /// Level given to every PLC statement in SetSplineAttribute; parentFoldLevel is the level
        /// of the fold itself.
        /// </summary>
        private readonly string spsFoldLevel = "3";
        private readonly string parentFoldLevel = "3";

        /// <summary>
        /// Uses the command MOVE8 and takes the variant from the movement type, so an SCIR movement
        /// gets Variant "SCIR", which SetPointAndTriggerNumber checks.
        /// </summary>
        public KrlVwSingleSplineFoldStatement(SingleSplineMovement splineMovement)
            : this(splineMovement, "MOVE8", splineMovement.MovementType)
        {

        }

        /// <summary>
        /// Initializes a new instance of the KrlVwSingleSplineFoldStatement class.
        /// </summary>
        /// <param name="splineMovement"></param>
        /// <param name="command"></param>
        /// <param name="variant"></param>
        public KrlVwSingleSplineFoldStatement(SingleSplineMovement splineMovement, string command, string variant)
            : base(splineMovement, command, variant)
        {
            splMotion = splineMovement;
            // Level 3 and level 5 flags are combined, so the fold carries both attributes.
            this.FoldAttribute = FoldAttributes.FoldLevel3 | FoldAttributes.FoldLevel5;
            this.FoldAttributeLevel = parentFoldLevel;

            // Approximation is on only for a positive range; zero or a negative value means an
            // exact stop.
            Approximation = splineMovement.ApproxPosRange > 0;
            // Must run after splMotion is assigned, since the text is built from its values.
            SetFoldTextAndParams();
        }

        /// <summary>
        /// Built fresh on each read from the current point and trigger numbers, so it reflects
        /// numbering done after construction.
        /// </summary>
        public override string FoldParameter
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Motion type id is 8 for SLIN, 9 for SCIR, and 7 for SPTP or any other type.
                string motionTypeId = "7";

                if (splMotion.MovementType == "SLIN")
                    motionTypeId = "8";

                if (splMotion.MovementType == "SCIR")
                    motionTypeId = "9";

                if (Module != null)
                    sb.AppendFormat("%M{0}", Module);
                // The literal MOVE8 is written whenever Command is non-null, and the movement type
                // is used as the variant text.
                if (Command != null)
                    sb.AppendFormat(",%C{0}", "MOVE8");
                if (Variant != null)
                {
                    sb.AppendFormat(",%V{0}", splMotion.MovementType);
                }
                // For example, an SLIN with Velocity 2 gives "%P 1:8, 2: VB=, 3:2, 4:[mm/s], ...";
                // entries 19 to 21 hold the point and trigger numbers, and the Act point extension
                // follows them.
                sb.AppendFormat(",%P 1:{0}, 2: VB=, 3:{1}, 4:{2}, 5: Genau=, 6:{3}, 7:mm, 8: ACC=, 9:{4}, 10:%, 11: RobWzg=, 12:{5}, 13: Base=, 14:{6}, 15: SPSTrig=, 16:{7}, 17:[1/100s], 18:, 19:{8}, 20:{9}, 21:{10}{11}",
                    motionTypeId,
                    splMotion.Velocity,
                    splMotion.MovementType == "SPTP" ? "%" : "[mm/s]",
                    splMotion.ApproxPosRange,
                    splMotion.Acceleration,
                    splMotion.Tool,
                    splMotion.Base,
                    splMotion.PlcTriggerTime,
                    firstPointIndex,
                    secondPointIndex,
                    TriggerIndex,
                    GetActPointExtension());

                return sb.ToString();
            }
        }

        /// <summary>
        /// Tagging must happen before the base termination so the statements carry level 5 when the
        /// base class processes them.
        /// </summary>
        public override void TerminateCodeGeneration()
        {
            SetSplineAttribute();
            base.TerminateCodeGeneration();
        }

        /// <summary>
        /// When secondPointIndex is -1, both Act points name the first point: firstPointIndex 5
        /// gives ", 50:Act_P1=P5-Act_P2=P5".
        /// </summary>
        protected virtual string GetActPointExtension()
        {
            return
                string.Format(", 50:Act_P1=P{0}-Act_P2=P{1}", firstPointIndex, secondPointIndex == -1 ? firstPointIndex : secondPointIndex);
        }
        /// <summary>
        /// SCIR declares two parameter and position pairs: the intermediate position at
        /// firstPointIndex and the destination at secondPointIndex, both as CONSTANT. Every other
        /// type declares one VAR pair holding the destination.
        /// </summary>
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection list = new KRLTypeMemberCollection();

            if (splMotion.MovementType == "SCIR")
            {
                list.Add(Functions.MsplineParaDecl(firstPointIndex, splMotion.Tool, splMotion.Base, splMotion.Velocity,
                    splMotion.ApproxPosRange, splMotion.Acceleration, splMotion.PlcTriggerTime, "CONSTANT", false));
                list.Add(Functions.E6PosDecl(splMotion.IntermediatePosition, firstPointIndex));
                list.Add(Functions.MsplineParaDecl(secondPointIndex, splMotion.Tool, splMotion.Base, splMotion.Velocity,
                    splMotion.ApproxPosRange, splMotion.Acceleration, splMotion.PlcTriggerTime, "CONSTANT", false));
                list.Add(Functions.E6PosDecl(splMotion.Destination, secondPointIndex));
            }
            else
            {
                list.Add(Functions.MsplineParaDecl(firstPointIndex, splMotion.Tool, splMotion.Base, splMotion.Velocity,
                    splMotion.ApproxPosRange, splMotion.Acceleration, splMotion.PlcTriggerTime, "VAR", false));
                list.Add(Functions.E6PosDecl(splMotion.Destination, firstPointIndex));
            }

            return list;
        }

        /// <summary>
        /// Adds an empty SPS fold labelled "1:" at this fold's level and with the level 5 flag, so
        /// a fold without PLC content still has its SPS sub-fold.
        /// </summary>
        public override void SetEmptySpsFoldAttribute(KRLStatementCollection stms)
        {
            KrlVwSpsFoldStatement emptyBsSpsFold = new KrlVwSpsFoldStatement("1:", null, null, false, Array.Empty<string>());
            emptyBsSpsFold.FoldAttribute |= FoldAttributes.FoldLevel5;
            emptyBsSpsFold.FoldAttributeLevel = this.FoldAttributeLevel;
            stms.Add(emptyBsSpsFold);
        }

        protected override void AddMparams()
        {
            // Act_P2 takes ActPointIndex rather than secondPointIndex.
            Hidden.Statements.Add(new KRLSnippetStatement($"Act_P1 = P{firstPointIndex}"));
            Hidden.Statements.Add(new KRLSnippetStatement($"Act_P2 = P{ActPointIndex}"));
            Hidden.Statements.Add(new KRLSnippetStatement("VW(#MPARA_LOGIC,TRUE,,,,,TRUE)"));
        }

        /// <summary>
        /// Each branch reads the tool, base, load and motion settings from the P&lt;n&gt;_SD data
        /// declared in GetVarDeclarations. " C_Spl" is appended only when approximating.
        /// </summary>
        protected override void AddMoveCommand()
        {
            var splineOption = splMotion.ApproxPosRange > 0 ? " C_Spl" : string.Empty;

            // SPTP uses joint velocity, acceleration and gear jerk; SLIN uses path velocity,
            // acceleration, orientation type and jerk.
            if (splMotion.MovementType == "SPTP")
            {
                Hidden.Statements.Add(new KRLSnippetStatement(
                    $"{splMotion.MovementType} P{firstPointIndex} WITH $TOOL=STOOLBASE(P{firstPointIndex}_SD.TOOL_NO,P{firstPointIndex}_SD.BASE_NO), $IPO_MODE=SIPO_MODE(P{firstPointIndex}_SD.BASE_NO), $LOAD=SLOAD(P{firstPointIndex}_SD.TOOL_NO), $APO=SAPO(P{firstPointIndex}_SD), $VEL_AXIS[1]=SVEL_JOINT(P{firstPointIndex}_SD), $ACC_AXIS[1]=SACC_JOINT(P{firstPointIndex}_SD), $GEAR_JERK[1]=SGEAR_JERK(){splineOption}"));
                return;
            }

            if (splMotion.MovementType == "SLIN")
            {
                Hidden.Statements.Add(new KRLSnippetStatement(
                    $"{splMotion.MovementType} P{firstPointIndex} WITH $TOOL=STOOLBASE(P{firstPointIndex}_SD.TOOL_NO,P{firstPointIndex}_SD.BASE_NO), $IPO_MODE=SIPO_MODE(P{firstPointIndex}_SD.BASE_NO), $LOAD=SLOAD(P{firstPointIndex}_SD.TOOL_NO), $APO=SAPO(P{firstPointIndex}_SD), $VEL=SVEL_CP(P{firstPointIndex}_SD), $ACC=SACC_CP(P{firstPointIndex}_SD), $ORI_TYPE=SORI_TYP_S(), $JERK=SJERK(){splineOption}"));
                return;
            }

            // Any type other than SPTP or SLIN falls through to SCIRC. It names the auxiliary
            // point first and takes all settings from the destination point's _SD.
            Hidden.Statements.Add(new KRLSnippetStatement(
                $"SCIRC P{firstPointIndex},P{secondPointIndex} WITH $TOOL=STOOLBASE(P{secondPointIndex}_SD.TOOL_NO,P{secondPointIndex}_SD.BASE_NO), $IPO_MODE=SIPO_MODE(P{secondPointIndex}_SD.BASE_NO), $LOAD=SLOAD(P{secondPointIndex}_SD.TOOL_NO), $APO=SAPO(P{secondPointIndex}_SD), $VEL=SVEL_CP(P{secondPointIndex}_SD), $ACC=SACC_CP(P{secondPointIndex}_SD), $ORI_TYPE=SORI_TYP_S(), $JERK=SJERK(), $CIRC_TYPE=SCIRC_TYP(), $CIRC_MODE=SCIRC_SM(){splineOption}"));
        }

        protected override void AddTriggerStatement(int triggerIndex)
        {
            // The delay is the PLC trigger time negated and scaled by ten, e.g. 25 becomes
            // DELAY=-250.
            int plctime = ((SingleSplineMovement)MotionNode).PlcTriggerTime * (-10);
            string TriggerNumber;
            bool isApprox = (splMotion.ApproxPosRange > 0);
            // When approximating, the trigger number is offset by 10000, so trigger 3 becomes
            // SPS_TRIG(10003). Both numbers use invariant culture.
            if (isApprox)
                TriggerNumber = Convert.ToString(triggerIndex + 10000, CultureInfo.InvariantCulture);
            else
                TriggerNumber = triggerIndex.ToString(CultureInfo.InvariantCulture);

            Hidden.Statements.Add(new KRLSnippetStatement("TRIGGER WHEN Path=0 DELAY=" + plctime
              + " DO SPS_TRIG(" + TriggerNumber + ")"
              + " PRIO=-1" + (isApprox ? (makro_UES ? " UP_TIME_OUT=SPS_TIMEOUT_RES" : " UP_TIME_OUT=SPS_TIMEOUT") : string.Empty)
              ));

            // The extra MAKRO_CHECK trigger at motion start is added only for approximated motions
            // whose advanceValueP1 is not "1".
            if (advanceValueP1 != "1" && isApprox)
            {
                Hidden.Statements.Add(new KRLSnippetStatement($"TRIGGER WHEN Path=0 ONSTART DELAY=0 DO MAKRO_CHECK({advanceValueP1},TRUE) PRIO=-1"));
            }

            // An exact stop resets SPS_FERTIG after the trigger.
            if (!isApprox)
            {
                Hidden.Statements.Add(new KRLSnippetStatement("SPS_FERTIG=FALSE"));
            }
        }

        /// <summary>
        /// Only the SCIR variant numbers its own two points; every other variant uses the base
        /// numbering.
        /// </summary>
        protected override void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
            if (Variant != "SCIR")
            {
                base.SetPointAndTriggerNumber(motionNode);
                return;
            }
            // TargetPointNumber and TriggerNumber of the first MSpline segemnte has been set after checking CLF. Use it. (Fold itself does not have it.)
            if (motionNode.TargetPointNumber != -1 && motionNode.HelpPointNumber != -1)
            {
                // Need to assume that TargetPointNumber and HelpPointNumber are in sequence,
                // nextPointIndex will be proper after the first one
                firstPointIndex = motionNode.HelpPointNumber;
                // nextPointIndex is set one past the target number. The following fold relies on
                // the help and target numbers being consecutive.
                nextPointIndex = motionNode.TargetPointNumber + 1;
                secondPointIndex = motionNode.TargetPointNumber;
            }
            else
            {
                // Otherwise takes two consecutive numbers: nextPointIndex 10 gives first 10,
                // second 11 and leaves 12.
                firstPointIndex = nextPointIndex++;
                secondPointIndex = nextPointIndex++;
            }
            // SecondTriggerNumberForThisFold used for sync-block scenario
            TriggerNumberForThisFold = motionNode.TriggerNumber;
            SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }

        /// <summary>
        /// Produces text such as "SLIN VB=2[mm/s] Genau=0[mm] ACC=..."; the speed unit is % only
        /// for SPTP.
        /// </summary>
        private void SetFoldTextAndParams()
        {
            string speedUnit = splMotion.MovementType == "SPTP" ? "%" : "[mm/s]";

            Text = string.Format("{0} VB={1}{2} Genau={3}[mm] ACC={4}% RobWzg={5} Base={6} SPSTrig={7}[1/100s]",
                splMotion.MovementType,
                splMotion.Velocity,
                speedUnit,
                splMotion.ApproxPosRange,
                splMotion.Acceleration,
                splMotion.Tool,
                splMotion.Base,
                splMotion.PlcTriggerTime);
        }

        /// <summary>
        /// Applies the same level 5 attribute to every PLC statement group. FbStatement,
        /// WeaveStatements, UpCalls and Ibgn are null-checked; the other four collections are
        /// iterated without a check.
        /// </summary>
        private void SetSplineAttribute()
        {
            foreach (KRLStatement stm in NoNumberStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
            }

            foreach (KRLStatement stm in SpsStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
            }

            foreach (KRLStatement stm in AnaVpropDelayStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
            }

            foreach (KRLStatement stm in BSStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
            }
            if (FbStatement != null)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(FbStatement, FoldAttributes.FoldLevel5, spsFoldLevel);
            }
            if (this.WeaveStatements != null)
            {
                foreach (KRLStatement stm in this.WeaveStatements)
                {
                    SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
                }
            }
            if (this.UpCalls != null)
            {
                foreach (KRLStatement stm in this.UpCalls)
                {
                    SplineFoldFunctions.AddPlcFoldAttribute(stm, FoldAttributes.FoldLevel5, spsFoldLevel);
                }
            }

            if (this.Ibgn != null)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(Ibgn, FoldAttributes.FoldLevel5, spsFoldLevel);
            }

        }
    }
}
