/*
 * Generates the KRL fold that closes a VW spline block. It emits either a hidden ENDSPLINE marker
 * or a full fold whose hidden body holds triggers, collected PLC, user and field-bus statements,
 * the final move, ENDSPLINE and the wait. The constructor picks one of the two paths from
 * EndSplineMovement.IsHidden and sets the fold attributes to match. TerminateCodeGeneration must
 * run once, after the base class has collected its statement lists, and it first marks those
 * statements hidden. Approximation checks made there can set ApproxPosRange on the shared movement
 * to zero. That change alters every later trigger, wait, fold text and declaration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using BRAVIDOR.KRC.VW.Design.Spline;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator.Spline
{
    /// <summary>
    /// Abschlusszeile für den Spline-Faltblock für die Endespline-Befehle
    /// </summary>
    public class KrlVwEndSplFoldStatement : SplFoldStatementBase
    {
        /// <summary>
        /// Same movement object the base receives. CheckApproximation writes ApproxPosRange back
        /// into it, so later readers here and elsewhere see the changed value.
        /// </summary>
        private readonly EndSplineMovement splMotion;

        /// <summary>
        /// Chains with the fixed command "SPLINE" and the movement type as variant. The hidden case
        /// later replaces the variant with "END".
        /// </summary>
        public KrlVwEndSplFoldStatement(EndSplineMovement splineMovement, KRLStatementCollection splineStatements) :
            this(splineMovement, splineStatements, "SPLINE", splineMovement.MovementType)
        {
        }

        /// <summary>
        /// Fold level given to every collected PLC fold and to the empty SPS fold. Field
        /// initializers run before the base constructor, so both levels are already set when the
        /// constructor body uses them.
        /// </summary>
        private readonly string spsFoldLevel = "2";
        private readonly string parentFoldLevel = "2";

        public KrlVwEndSplFoldStatement(EndSplineMovement splineMovement, KRLStatementCollection splineStatements, string command, string variant) : base(splineMovement, command, variant)
        {
            // Assign the motion and statement collection before anything reads them.
            // SetFoldTextAndParams uses splMotion, and GetSplineBlockStatement searches
            // SplineStatements.
            splMotion = splineMovement;
            SplineStatements = splineStatements;
            SetParentPontIndex();
            IsHiddenEndspline = splineMovement.IsHidden;

            // A hidden end spline gets a closed fold with the fixed title from FoldTitel and no
            // generated text. A visible one is hidden at the parent level and gets its text built
            // from the motion values.
            if (IsHiddenEndspline)
            {
                // Fold schließen
                this.FoldAttribute = FoldAttributes.Closed;

                // K115260 - Variant für Hiddenfold
                Variant = "END";
            }
            else
            {
                this.FoldAttribute = FoldAttributes.Level | FoldAttributes.Hidden;
                this.FoldAttributeLevel = parentFoldLevel;

                SetFoldTextAndParams();
            }
        }

        /// <summary>
        /// Schreibt den letzten Spline-Befehl. Lautet entweder ENDSPLINE oder 
        /// ENDSPLINE C_SPL, wenn eine Überschleifung beendet werden soll.
        /// </summary>
        public string EndSplineString
        {
            // For example, ApproxPosRange 10 gives "ENDSPLINE C_SPL" and 0 gives "ENDSPLINE". A
            // negative range also counts as not approximated.
            get { return splMotion.ApproxPosRange > 0 ? "ENDSPLINE C_SPL" : "ENDSPLINE"; }
        }

        /// <summary>
        /// überschreibt KRLFoldStatement.FoldParams
        /// </summary>
        public override string FoldParameter
        {
            get
            {
                // Command and Variant only decide whether the %C and %V parts appear. The written
                // values are always the literal ENDSPLINE and the movement type, even when Variant
                // was set to "END".
                StringBuilder paraBuilder = new StringBuilder();
                if (this.Module != null) paraBuilder.AppendFormat("%M{0}", Module);
                if (this.Command != null) paraBuilder.AppendFormat(",%C{0}", "ENDSPLINE");		// Command selbst schreiben
                if (this.Variant != null) paraBuilder.AppendFormat(",%V{0}", splMotion.MovementType);
                // The %P list mixes fixed labels (3, 5, 7, 8, 10, 31, 40) with values: list index
                // of the movement type, velocity, approximation distance, acceleration,
                // orientation type and constant-velocity index. Entries 19 to 21 hold the two
                // point indices and the trigger index, and GetActPointExtension is appended
                // without a separator.
                paraBuilder.AppendFormat(",%P 1:{0}, " +
                                        "2:{1}, 3:[mm/s], 5:Genau=, 6:{2}, 7:[mm], 8:ACC=, 9:{3}, 10:%, 31:ORI=, 32:{4}, 40:KstVB=, 41:{5}, 19:{6}, 20:{7}, 21:{8}{9}",
                                        GetMovementTypeListNumber(),
                                        splMotion.Velocity, splMotion.ApproxPosRange, splMotion.Acceleration, splMotion.OriType,
                                        SplineFoldFunctions.GetConstVelocityListNumber(splMotion.ConstVelocity),
                                        firstPointIndex, secondPointIndex, TriggerIndex, GetActPointExtension());
                return paraBuilder.ToString();
            }
        }

        /// <summary>
        /// überschreibt KRLFoldStatement.FoldTitel
        /// </summary>
        public override string FoldTitel
        {
            get
            {
                // A hidden end spline always shows the same fixed fold title, whatever the motion
                // values are.
                if (IsHiddenEndspline)
                    return ";%{H}%MKUKATPVW,%CENDSPLINE,%VEND,%P 1:Endspline";
                else
                    return base.FoldTitel;
            }
        }

        /// <summary>
        /// Set once in the constructor. It decides the fold attributes, the title, the empty SPS
        /// content and whether TerminateCodeGeneration builds a body.
        /// </summary>
        public bool IsHiddenEndspline { get; private set; }

        /// <summary>
        /// Statements für Aufzeichnung der Bewegung
        /// </summary>
        public KRLStatementCollection SplineStatements { get; private set; }

        /// <summary>
        /// Returns the first spline-block fold in SplineStatements, or null if there is none.
        /// GetVarDeclarations and ConvertOriType dereference the result, so a spline block must be
        /// present when they run.
        /// </summary>
        protected override KrlVwSplineBlockFoldStatement GetSplineBlockStatement
        {
            get
            {
                foreach (KRLStatement stm in SplineStatements)
                {
                    if (stm is KrlVwSplineBlockFoldStatement)
                    {
                        return (stm as KrlVwSplineBlockFoldStatement);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Builds the data declarations for the end point. Tool and base come from the enclosing
        /// spline block, and orientation goes through ConvertOriType.
        /// </summary>
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection parentCommSec_CommandSection = new KRLTypeMemberCollection();
            SplineBlock application_SplineBlockSection = GetSplineBlockStatement.SplineBlock;

            // A circular end move needs two points. The intermediate position goes under
            // firstPointIndex and the destination under secondPointIndex, matching the
            // P{first},P{second} order written by AddMoveCommand.
            if (splMotion.MovementType == "SCIR")
            {
                parentCommSec_CommandSection.Add(Functions.MsplineParaDecl(firstPointIndex,
                    application_SplineBlockSection.Tool, application_SplineBlockSection.Base, splMotion.Velocity, splMotion.ApproxPosRange, 100, 0, ConvertOriType(), false));

                parentCommSec_CommandSection.Add(Functions.E6PosDecl(splMotion.IntermediatePosition, firstPointIndex));

                parentCommSec_CommandSection.Add(Functions.MsplineParaDecl(secondPointIndex,
                    application_SplineBlockSection.Tool, application_SplineBlockSection.Base, splMotion.Velocity, splMotion.ApproxPosRange, 100, 0, ConvertOriType(), false));

                parentCommSec_CommandSection.Add(Functions.E6PosDecl(splMotion.Destination, secondPointIndex));
            }
            else
            {
                // Every other movement type declares only the destination, under firstPointIndex.
                parentCommSec_CommandSection.Add(Functions.MsplineParaDecl(firstPointIndex,
                   application_SplineBlockSection.Tool, application_SplineBlockSection.Base, splMotion.Velocity, splMotion.ApproxPosRange, 100, 0, ConvertOriType(), false));
                parentCommSec_CommandSection.Add(Functions.E6PosDecl(splMotion.Destination, firstPointIndex));
            }

            return parentCommSec_CommandSection;
        }

        /// <summary>
        /// trägt in eine KRLStatementCollection eine SPS-Struktur für Bewegung
        /// ohne Verfahren zur S14 ein
        /// </summary>
        /// <param name="stms">KRLStatementCollection für Eintrag</param>
        public override void SetEmptySpsFoldAttribute(KRLStatementCollection stms)
        {
            // A hidden end spline writes only the bare ENDSPLINE and its message call, with no SPS
            // fold. This matches TerminateCodeGeneration returning early for that case.
            if (IsHiddenEndspline)
            {
                stms.Add(new KRLSnippetStatement("ENDSPLINE"));
                stms.Add(new KRLSnippetStatement("MESSAGE_ENDSPLINE()"));
            }
            else
            {
                // SPS-Fold erzeugen
                KrlVwSpsFoldStatement sps = new KrlVwSpsFoldStatement("1:", null, null, false, new string[] { });
                // Adds Hidden to whatever attributes the SPS fold constructor set, rather than
                // replacing them, and places the fold at spsFoldLevel.
                sps.FoldAttribute |= FoldAttributes.Hidden;
                sps.FoldAttributeLevel = spsFoldLevel;
                stms.Add(sps);
            }
        }

        /// <summary>
        /// befüllt dieses Folds mit Inhalten. Dieser Code wird automatisch generiert
        /// - aus der VW-Netzliste (Paralleler Prozess)
        /// - aus .\VW\src\control\proj_x\sps.src (Serieller Prozess Anfang(S14)+Ende(S11))
        /// </summary>
        public override void TerminateCodeGeneration()
        {
            // Runs before the terminated check and before the hidden return. It may clear
            // ApproxPosRange, and every later step branches on that value, so it must come first.
            SetSplineAttribute();
            if (terminated) throw new System.ApplicationException("KrlVwMoveFoldStatement is already terminated!");
            terminated = true;

            // A hidden end spline has no body to build. The fold title and the snippets from
            // SetEmptySpsFoldAttribute cover it.
            if (IsHiddenEndspline) return;

            CheckMakroCalls();
            SetSpsFertig();

            // The trigger index is incremented here. Later steps that read TriggerIndex, such as
            // Parameters, see the incremented value.
            InsertTriggerCall(IncTriggerIndex);
            AddStatementToTrigger();

            AddAdvanceProcVwUserToHiden();
            AddFbCommandsToHidden();
            AddBsToHidden();
            AddWaitOnlTriggersToHidden();
            AddMoveCommand();
            AddWeaveToHidden();

            // Parameter order is SPS parameters, first point index, second point index, trigger
            // index.
            Parameters.Add(AppendSPSParams(new StringBuilder()));
            Parameters.Add(firstPointIndex.ToString(CultureInfo.InvariantCulture));
            Parameters.Add(secondPointIndex.ToString(CultureInfo.InvariantCulture));
            Parameters.Add(TriggerIndex);

            //Sonderfall bei GunType==serv muss einge nummer von TriggerStatement ignoriert werden
            if (ServoGun != null && NeedTriggerStatements())
                KrlVwMoveFoldStatement.nextTriggerIndex++;

            // ENDSPLINE comes after the move command, followed by the advance reset. Only main-run
            // user statements whose SecondTrigger is false are added after that.
            Hidden.Statements.Add(new KRLSnippetStatement(EndSplineString));
            SetAdvanceValue();
            AddMainVwUserToHiden(false);
            AddWaitForCommand();
            AddSpsToHidden();
        }

        /// <summary>
        /// fügt vor dem Hauptlauf die vorbereitenden Befehle ein
        /// - zuerst die ppVwUser, die keinen Spline-Befehl, sondern die
        ///   anderen Befehle (FO) vorbereiten,
        /// - danach die Bewegung
        /// 
        /// wird nur für die letzte Bewegung aufgerufen, in der die Kommandos
        /// gesammelt sind
        /// </summary>
        private void AddAdvanceProcVwUserToHiden()
        {
            if (VwUserStatements != null)
            {
                // Each user's first advance statement goes at positions 0, 1, 2 and so on. They
                // keep their user order and sit ahead of all existing lines.
                int i = 0;
                foreach (KrlVwUserFoldStatement user in VwUserStatements)
                {
                    Hidden.Statements.Insert(i, user.AdvanceProcStatement[0]);
                    i++;
                }
            }
        }

        private void AddBsToHidden()
        {
            if (BSStatements != null)
            {
                foreach (KrlVwSpsFoldStatement sps in BSStatements)
                {
                    Hidden.Statements.AddRange(sps.HiddenStatements);
                }
            }
        }
        private void AddFbCommandsToHidden()
        {
            if (FbStatement != null)
            {
                Hidden.Statements.AddRange(FbStatement.HiddenStatements);
            }
        }

        private void AddMainVwUserToHiden(bool servoGun)
        {
            if (VwUserStatements != null)
            {
                foreach (KrlVwUserFoldStatement user in VwUserStatements)
                {
                    if (user.SecondTrigger == servoGun)
                        Hidden.Statements.AddRange(user.MainRunStatements);
                }
            }
        }

        private void AddMoveCommand()
        {
            // Index 1 writes nothing, 2 writes CONST_VEL START=0 and any other value writes
            // CONST_VEL END=0. This line comes before the move itself.
            int constVelocityIndex = SplineFoldFunctions.GetConstVelocityListNumber(splMotion.ConstVelocity);

            if (constVelocityIndex != 1)
            {
                Hidden.Statements.Add(new KRLSnippetStatement(String.Format("CONST_VEL {0}",
                    constVelocityIndex == 2 ? "START=0" : "END=0")));
            }

            // For example, with parent point 5, first 6 and second 7, the circular move is "SCIRC
            // P6,P7 WITH $VEL=SVEL_CP(P7_SD)…, $ORI_TYPE=SORI_TYP(P5_BD,P7_SD)…". Other types
            // become "<type> P6 WITH …SVEL_CP(P6_SD)…SORI_TYP(P5_BD,P6_SD)".
            if (splMotion.MovementType == "SCIR")
            {
                Hidden.Statements.Add(new KRLSnippetStatement(String.Format(
                    "SCIRC P{1},P{2} WITH $VEL=SVEL_CP(P{2}_SD), $JERK=SJERK(), $ACC=SACC_CP(P{2}_SD), $ORI_TYPE=SORI_TYP(P{0}_BD,P{2}_SD), $CIRC_TYPE = SCIRC_TYP(), $CIRC_MODE = SCIRC_M(P{0}_BD,P{2}_SD)",
                    ParentPointIndex, firstPointIndex, secondPointIndex)));
            }
            else
                Hidden.Statements.Add(new KRLSnippetStatement(String.Format("{3} P{1} WITH $VEL=SVEL_CP(P{1}_SD), $JERK=SJERK(), $ACC=SACC_CP(P{1}_SD), $ORI_TYPE=SORI_TYP(P{0}_BD,P{1}_SD)",
                     ParentPointIndex, firstPointIndex, secondPointIndex, splMotion.MovementType)));
        }

        private void AddSpsToHidden()
        {

            if (NoNumberStatements != null)
            {
                foreach (KrlVwSpsFoldStatement sps in NoNumberStatements)
                {
                    Hidden.Statements.AddRange(sps.HiddenStatements);
                }
            }
            if (AnaVpropDelayStatements != null)
            {
                // Hidden statements are appended, but each fold's pre-triggers are inserted at the
                // very front. The pre-triggers of a later fold therefore precede those of an
                // earlier one.
                foreach (KrlVwSpsFoldStatement sps in AnaVpropDelayStatements)
                {
                    Hidden.Statements.AddRange(sps.HiddenStatements);
                    for (int i = 0; i < sps.SplinePreTriggerStatements.Count; i++)
                    {
                        Hidden.Statements.Insert(i, sps.SplinePreTriggerStatements[i]);
                    }
                }
            }
            if (Ibgn != null)
            {
                Hidden.Statements.AddRange(Ibgn.HiddenStatements);
            }
            if (UpCalls != null)
            {
                foreach (KrlVwSpsFoldStatement sps in UpCalls)
                {
                    Hidden.Statements.AddRange(sps.HiddenStatements);
                }
            }
        }

        private void AddTriggerStatement(int triggerIndex)
        {
            // Converts the trigger time into a negative delay, so PlcTriggerTime 5 gives
            // DELAY=-50.
            int delay = ((SplineMovementBase)MotionNode).PlcTriggerTime * -10;
            string triggerNumberVariable;
            bool isApprox = splMotion.ApproxPosRange > 0 ? true : false;

            // With approximation the SPS trigger number is offset by 10000 (index 3 becomes 10003)
            // and gets UP_TIME_OUT=SPS_TIMEOUT. Without it, the plain index is used.
            if (isApprox)
                triggerNumberVariable = Convert.ToString(triggerIndex + 10000, CultureInfo.InvariantCulture);
            else
                triggerNumberVariable = triggerIndex.ToString(CultureInfo.InvariantCulture);
            Hidden.Statements.Insert(0, new KRLSnippetStatement(String.Format("TRIGGER WHEN Path=0 DELAY={0} DO SPS_TRIG({1}) PRIO=-1{2}", delay, triggerNumberVariable, isApprox ? (" UP_TIME_OUT=SPS_TIMEOUT") : (string.Empty))));
            // Each insert goes to position 0, so the approximated result is MAKRO_CHECK, then
            // SPS_TRIG. The exact-stop result is SPS_FERTIG=FALSE, then SPS_TRIG.
            if (advanceValueP1 != "1" && splMotion.ApproxPosRange > 0)
            {
                Hidden.Statements.Insert(0, new KRLSnippetStatement(String.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO MAKRO_CHECK({0},FALSE) PRIO=-1", advanceValueP1)));
            }

            if (!isApprox)
            {
                // Bei ungeblendetem Spline: SPS_FERTIG auf FALSE setzen am Anfang des Verfahrens sonst geht WAIT FOR SPS_FERTIG nicht
                Hidden.Statements.Insert(0, new KRLSnippetStatement(String.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO SPS_FERTIG=FALSE")));
            }
        }

        private void AddWaitForCommand()
        {
            // A wait is only written if some PLC, weave, field-bus, up-call or Ibgn content
            // exists. NoNumberStatements, AnaVpropDelayStatements, BSStatements and UpCalls are
            // dereferenced here without null checks.
            if (SpsStatements.Count > 0
                || WeaveStatements.Count > 0
                || FbStatement != null
                || NoNumberStatements.Count > 0
                || AnaVpropDelayStatements.Count > 0
                || BSStatements.Count > 0
                || (Ibgn != null && Ibgn.HiddenStatements.Count > 0)
                || UpCalls.Count > 0)
            {
                // Approximated moves get no wait. An exact stop waits for SPS_FERTIG only when
                // trigger-1 cases or weave statements exist, and otherwise writes WAIT FOR TRUE.
                if (splMotion.ApproxPosRange == 0)
                {
                    if (Trigger1Cases.Count > 0 | WeaveStatements.Count > 0)
                        Hidden.Statements.Add(new KRLSnippetStatement("WAIT FOR SPS_FERTIG"));
                    else
                        Hidden.Statements.Add(new KRLSnippetStatement("WAIT FOR TRUE"));
                }
            }
        }

        private void AddWaitOnlTriggersToHidden()
        {
            // Same front insertion as in AddSpsToHidden, so each later fold's pre-triggers precede
            // the earlier ones.
            if (NoNumberStatements != null)
            {
                foreach (KrlVwSpsFoldStatement sps in NoNumberStatements)
                {
                    for (int i = 0; i < sps.SplinePreTriggerStatements.Count; i++)
                    {
                        Hidden.Statements.Insert(i, sps.SplinePreTriggerStatements[i]);
                    }
                }
            }
        }

        private void AddWeaveToHidden()
        {
        }

        private void CheckApproximation(KrlVwSpsFoldStatement statement)
        {
            if (statement == null)
                return;
            if (splMotion.ApproxPosRange == 0)
                return;

            // && binds tighter than ||, so the text tests apply only to ANAVPROP and WBOASG.
            // IndexOf must be greater than zero, so a match at the very start of Text does not
            // count.
            if (statement.Variant == "WTASG" ||
                statement.Variant == "VERR" ||
                statement.Variant == "ANAVPROP" && statement.Text.IndexOf("Delay", StringComparison.InvariantCultureIgnoreCase) > 0 ||
                statement.Variant == "WBOASG" && statement.Text.IndexOf("WARTE ONL", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                //Approximation soll gelöst werden, da Approximation bei diesen Spinregeln ausgeschlossen
                splMotion.ApproxPosRange = 0;
                // Clearing the range on the shared movement and rebuilding the text makes
                // EndSplineString, FoldParameter and the declarations all treat the move as exact.
                SetFoldTextAndParams();
            }
        }

        private void CheckMakroCalls()
        {
            if (splMotion.ApproxPosRange == 0)
                return;

            if (string.IsNullOrEmpty(advanceValueP1))
                return;

            // Only the first MAKRO statement receives the check, placed at the front of its
            // trigger list. Later MAKRO statements are left untouched.
            foreach (KRLStatement stm in SpsStatements)
            {
                KrlVwSpsFoldStatement sps = stm as KrlVwSpsFoldStatement;
                if (sps != null)
                {
                    if (sps.Variant == "MAKRO")
                    {
                        sps.TriggerStatements.Insert(0, new KRLSnippetStatement(String.Format("MAKRO_CHECK({0},FALSE)", advanceValueP1)));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Trägt den SplineOriType (Ein String, der als Enumeration definiert ist und diese int-Werte der Enumeration)
        /// mit diesen Werten 
        /// OriTypeN		= 0
        /// OriTypeA		= 1
        /// OriTypeQ		= 2
        /// OriTypeOOQ		= 3
        /// OriTypeOOA		= 4
        /// in den String LANDALIA_ORI_TYPE[]
        /// </summary>
        private string ConvertOriType()
        {
            return SplineFoldFunctions.ConvertOriType(GetSplineBlockStatement.SplineBlock, splMotion.OriType);
        }

        /// <summary>
        /// With approximation, the trigger is added only if NeedTriggerStatements is true. An exact
        /// stop always gets one.
        /// </summary>
        private void InsertTriggerCall(int triggerIndex)
        {
            // bei Approximation steht die Trigger-Abfrage beim Trigger-Studium
            // ohne Approximation bei Spline kann erst nach Verfahren nachgefragt werden.
            if (NeedTriggerStatements() || splMotion.ApproxPosRange == 0)
                AddTriggerStatement(triggerIndex);
        }

        private void SetAdvanceValue()
        {
            // Appended right after ENDSPLINE, so the advance value is reset once the spline has
            // been written.
            Hidden.Statements.Add(new KRLSnippetStatement("$ADVANCE=DEF_SPL_ADVANCE"));
        }

        private void SetFoldTextAndParams()
        {
            // For example, SCIR, velocity 2, range 0, acceleration 100, hidden orientation and
            // constant velocity X give "ENDSCIR VB=2[mm/s] Genau=0[mm] ACC=100% KstVB=X".
            Text = String.Format("END{0} VB={1}[mm/s] Genau={2}[mm] ACC={3}%{4} KstVB={5}",
                  splMotion.MovementType,
                  splMotion.Velocity, splMotion.ApproxPosRange, splMotion.Acceleration, splMotion.OriVisible ? String.Format(" ORI={0}", splMotion.OriType) : String.Empty,
                  splMotion.ConstVelocity);
        }

        private void SetSplineAttribute()
        {
            // Marks every collected PLC fold hidden at spsFoldLevel. Only SPS and ANAVPROP delay
            // statements can clear the approximation, and they do it as they are visited.
            foreach (KRLStatement stms in NoNumberStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
            }

            foreach (KRLStatement stms in SpsStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
                CheckApproximation(stms as KrlVwSpsFoldStatement);
            }

            foreach (KRLStatement stms in AnaVpropDelayStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
                CheckApproximation(stms as KrlVwSpsFoldStatement);
            }

            foreach (KRLStatement stms in BSStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
            }

            if (FbStatement != null)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(FbStatement, FoldAttributes.Hidden, spsFoldLevel);
            }

            if (WeaveStatements != null)
            {
                foreach (KRLStatement stms in WeaveStatements)
                {
                    SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
                }
            }

            if (UpCalls != null)
            {
                foreach (KRLStatement stms in UpCalls)
                {
                    SplineFoldFunctions.AddPlcFoldAttribute(stms, FoldAttributes.Hidden, spsFoldLevel);
                }
            }

            if (Ibgn != null)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(Ibgn, FoldAttributes.Hidden, spsFoldLevel);
            }
        }

        private void SetSpsFertig()
        {
        }
    }
}
