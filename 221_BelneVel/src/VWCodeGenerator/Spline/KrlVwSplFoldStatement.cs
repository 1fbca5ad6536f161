/*
 * Builds the KRL fold for one spline segment (SPL, SLIN or SCIR) inside a spline block. It
 * produces the fold header parameter string and the parameter and position declarations. When
 * TerminateCodeGeneration runs, it fills the hidden statement list with trigger, PLC, user and
 * motion commands in a fixed order. Tool, base and orientation settings come from the enclosing
 * KrlVwSplineBlockFoldStatement, which is found by scanning SplineStatements. Point and trigger
 * numbers come from the base classes and from shared static counters such as nextTriggerIndex, so
 * the numbers a fold gets depend on how many folds drew from those counters before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BRAVIDOR.KRC.VW.Design.Spline;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.VWCodeGenerator.Plc;

// ReSharper disable CheckNamespace
namespace BelneVel.VWCodeGenerator.Spline
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Assemble the fold for splines
    /// </summary>
    public class KrlVwSplFoldStatement : SplFoldStatementBase
    {
        /// <summary>
        /// Cached analog VPROP trigger number, where -1 means none has been drawn yet.
        /// IncAnaTriggerIndexFunc draws at most one per instance.
        /// </summary>
        private int triggerIndexAnaVprop = -1;

        /// <summary>
        /// Same node the base classes receive, kept typed as SplineMovement for access to velocity,
        /// acceleration, orientation and positions.
        /// </summary>
        private readonly SplineMovement splMotion;

        #region Init / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlVwSplFoldStatement"/> class.
        /// </summary>
        /// <param name="splineMovement">The spline move.</param>
        /// <param name="splineStatements">The SPLINE - {SPL, CIRC, SLIN} statements.</param>
        public KrlVwSplFoldStatement(SplineMovement splineMovement, KRLStatementCollection splineStatements)
            : this(splineMovement, splineStatements, "SPLINE", splineMovement.MovementType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlVwSplFoldStatement"/> class.
        /// </summary>
        /// <param name="splineMovement">The spline move.</param>
        /// <param name="splineStatements">The SPLINE - {SPL, CIRC, SLIN} statements.</param>
        /// <param name="command">The KRL command.</param>
        /// <param name="variant">The motion variant.</param>
        public KrlVwSplFoldStatement(SplineMovement splineMovement, KRLStatementCollection splineStatements, string command, string variant)
            : base(splineMovement, command, variant)
        {
            this.splMotion = splineMovement;
            // Must be set before SetParentPontIndex, because that call may look up the enclosing
            // block through GetSplineBlockStatement, which scans this collection.
            this.SplineStatements = splineStatements;
            this.SetParentPontIndex();
            this.FoldAttribute = FoldAttributes.Start | FoldAttributes.End;
            this.FoldAttributeLevel = "1";
            // Runs last because it reads splMotion, which is assigned above.
            this.SetFoldTextAndParams();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the spline statements.
        /// </summary>
        /// <value>The spline statements.</value>
        public KRLStatementCollection SplineStatements { get; private set; }

        /// <summary>
        /// Gets the get spline block statement.
        /// </summary>
        /// <value>The get spline block statement.</value>
        protected override KrlVwSplineBlockFoldStatement GetSplineBlockStatement
        {
            get
            {
                // Returns the first KrlVwSplineBlockFoldStatement found, or null if there is none.
                // GetVarDeclarations and ConvertOriType use its SplineBlock without a check, so a
                // block must be present in the collection.
                foreach (object o in SplineStatements)
                {
                    if (o is KrlVwSplineBlockFoldStatement)
                    {
                        return (KrlVwSplineBlockFoldStatement) o;
                    }
                }
                

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the fold parameter.
        /// </summary>
        /// <value>The fold parameter.</value>
        public override string FoldParameter
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (this.Module != null)
                {
                    sb.AppendFormat("%M{0}", this.Module);
                }

                if (this.Command != null)
                {
                    // The values written are the fixed "SPLINE" and the motion's MovementType. The
                    // Command and Variant properties are only tested for null here.
                    sb.AppendFormat(",%C{0}", "SPLINE");
                }

                if (this.Variant != null)
                {
                    sb.AppendFormat(",%V{0}", this.splMotion.MovementType);
                }

                // The placeholders are filled as follows: {0} is the movement list number (spl 1,
                // slin 2, scir 3, else 4), {4} is the constant velocity list number, {5} and {6}
                // are the point indices, {7} is the trigger index and {8} is the actual-point
                // suffix. For an SLIN with ConstVelocity "aus", {0} is 2 and {4} is 3.
                const string ParamsFromat = ",%P 1:{0}, 2:{1}, 3:[mm/s], 8:ACC=, 9:{2}, 10:%, 31:ORI=, 32:{3}, 40:KstVB=, 41:{4}, 19:{5}, 20:{6}, 21:{7}{8}";

                // GetActPointExtension resolves to the base version here, which appends ",
                // 50:Act_P1=P{first}-Act_P2=P{second}".
                sb.AppendFormat(ParamsFromat, this.GetMovementTypeListNumber(), this.splMotion.Velocity,
                                this.splMotion.Acceleration, this.splMotion.OriType,
                                SplineFoldFunctions.GetConstVelocityListNumber(this.splMotion.ConstVelocity), this.firstPointIndex, this.secondPointIndex,
                                TriggerIndex, GetActPointExtension());

                return sb.ToString();
            }
        }
        #endregion // Properties

        #region Methods

        /// <summary>
        /// Retrieves the variable declarations.
        /// </summary>
        /// <returns>A collection of <see cref="KRLTypeMember"/>s.</returns>
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection varDecl = new KRLTypeMemberCollection();
            // The enclosing block supplies Tool and Base for every declaration below.
            SplineBlock sb = this.GetSplineBlockStatement.SplineBlock;
            
            // SCIR declares two parameter and position pairs: the intermediate position under
            // firstPointIndex and the destination under secondPointIndex. This matches the two
            // points assigned by SetCirPointAndTriggerNumber and the order used in the SCIRC line.
            if (splMotion.MovementType == "SCIR")
            {
                varDecl.Add(Functions.MsplineParaDecl(this.firstPointIndex, sb.Tool, sb.Base, this.splMotion.Velocity, 100, 100, 0,
                                                      this.ConvertOriType(), false));
                varDecl.Add(Functions.E6PosDecl(this.splMotion.IntermediatePosition, this.firstPointIndex));
                varDecl.Add(Functions.MsplineParaDecl(this.secondPointIndex, sb.Tool, sb.Base, this.splMotion.Velocity, 100, 100, 0,
                                                      this.ConvertOriType(), false));
                varDecl.Add(Functions.E6PosDecl(this.splMotion.Destination, this.secondPointIndex));
            }
            else
            {
                // Other movement types declare a single pair, holding the destination under
                // firstPointIndex.
                varDecl.Add(Functions.MsplineParaDecl(this.firstPointIndex, sb.Tool, sb.Base, this.splMotion.Velocity, 100, 100, 0,
                                                      this.ConvertOriType(), false));
                varDecl.Add(Functions.E6PosDecl(this.splMotion.Destination, this.firstPointIndex));
            }
			
            return varDecl;
        }

        /// <summary>
        /// Set an empty spsStatement with foldattribute end to field
        /// </summary>
        public override void SetEmptySpsFoldAttribute(KRLStatementCollection stms)
        {
            // Appends a PLC fold with parameter "1:". End is ORed into its attribute at level 1,
            // so any attribute already set by its constructor is kept.
            var emptySpsStatement = new KrlVwSpsFoldStatement("1:");
            emptySpsStatement.FoldAttribute |= FoldAttributes.End;
            emptySpsStatement.FoldAttributeLevel = "1";
            stms.Add(emptySpsStatement);
        }

        /// <summary>
        /// Terminates the code generation for this fold.
        /// This method must be call before generating the code.
        /// </summary>
        public override void TerminateCodeGeneration()
        {
            // A second call throws ApplicationException, so hidden statements and parameters are
            // never appended twice.
            if (this.terminated)
            {
                throw new ApplicationException("KrlVwMoveFoldStatement is already terminated!");
            }
            
            this.terminated = true;

            // The order matters. Fold attributes and the MAKRO check are applied to child
            // statements before their content is copied. InsertTriggerCall puts TRIGGER lines at
            // the head of Hidden, and the later calls append, so PLC, user and motion commands
            // follow the triggers, with main-run user statements placed after the move command.
            this.SetSplineAttribute();
            this.CheckMakroCalls();

            this.SetSpsFertig();
            // IncTriggerIndex is read once here as the main trigger number. The analog number is
            // passed as a delegate so that it is drawn only when NeedAnaVprop holds.
            this.InsertTriggerCall(IncTriggerIndex, IncAnaTriggerIndexFunc);
            this.AddStatementToTrigger();
            this.AddFbCommandsToHidden();
            this.AddBsToHidden();
            this.AddAdvanceProcVwUserToHiden();
            this.AddMoveCommand();
            this.AddMainVwUserToHiden(false);
            this.AddSpsToHidden();

            // Appended in a fixed order: PLC parameters, first point, second point, trigger index.
            this.Parameters.Add(AppendSPSParams(new StringBuilder()));
            this.Parameters.Add(this.firstPointIndex.ToString(CultureInfo.InvariantCulture));
            this.Parameters.Add(this.secondPointIndex.ToString(CultureInfo.InvariantCulture));
            this.Parameters.Add(TriggerIndex);
            // With a servo gun and trigger statements present, the shared nextTriggerIndex is
            // advanced once more after this fold.
            if (!(ServoGun == null) && NeedTriggerStatements())
                nextTriggerIndex++;
        }

        /// <summary>
        /// Adds End at level 1 to every SPS, BS and weave child and to the FB statement.
        /// AddPlcFoldAttribute ignores items that are not KrlVwSpsFoldStatement.
        /// </summary>
        private void SetSplineAttribute()
        {
            foreach (object o in SpsStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(o, FoldAttributes.End, "1");
            }
            foreach (object o in BSStatements)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(o, FoldAttributes.End, "1");
            }
            if (FbStatement != null)
            {
                SplineFoldFunctions.AddPlcFoldAttribute(FbStatement, FoldAttributes.End, "1");
            }
            if (WeaveStatements != null)
            {
                foreach (object o in WeaveStatements)
                {
                    SplineFoldFunctions.AddPlcFoldAttribute(o, FoldAttributes.End, "1");
                }
            }

        }

        /// <summary>
        /// Acts only when advanceValueP1 is non-empty. It puts MAKRO_CHECK(value,FALSE) at the
        /// front of the trigger statements of the first SPS fold whose Variant is "MAKRO". Later
        /// MAKRO folds are left unchanged because of the break.
        /// </summary>
        private void CheckMakroCalls()
        {
            if (String.IsNullOrEmpty(this.advanceValueP1))
            {
                return;
            }

            foreach (object o in SpsStatements)
            {
                var spsStatement = (o as KrlVwSpsFoldStatement);
                if (spsStatement !=null && spsStatement.Variant == "MAKRO")
                {
                    spsStatement.TriggerStatements.Insert(0, new KRLSnippetStatement(String.Format("MAKRO_CHECK({0},FALSE)",this.advanceValueP1)));
                    break;
                }
            }
        }

        /// <summary>
        /// Copies each user fold's AdvanceProcStatement into Hidden, in list order.
        /// </summary>
        private void AddAdvanceProcVwUserToHiden()
        {
            if (VwUserStatements != null)
            {
                foreach (KrlVwUserFoldStatement vwUser in VwUserStatements)
                {
                    Hidden.Statements.AddRange(vwUser.AdvanceProcStatement);
                }
            }
        }
        /// <summary>
        /// Copies the hidden statements of every BS fold into Hidden, in list order.
        /// </summary>
        private void AddBsToHidden()
        {
            if (BSStatements != null)
            {
                foreach (KrlVwSpsFoldStatement bs in BSStatements)
                {
                    Hidden.Statements.AddRange(bs.HiddenStatements);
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

        /// <summary>
        /// Copies only user folds whose SecondTrigger equals servoGun. Because the call passes
        /// false, user folds tied to the second trigger are left out.
        /// </summary>
        private void AddMainVwUserToHiden(bool servoGun)
        {
            if (VwUserStatements != null)
            {
                foreach (KrlVwUserFoldStatement vwUser in VwUserStatements)
                {
                    if (vwUser.SecondTrigger == servoGun)
                    {
                        Hidden.Statements.AddRange(vwUser.MainRunStatements);
                    }
                }
            }
        }
        
        private void AddMoveCommand()
        {
            int constVelocityListNumber = SplineFoldFunctions.GetConstVelocityListNumber(this.splMotion.ConstVelocity);

            // List number 1 produces no CONST_VEL line, 2 produces "CONST_VEL START=0" and 3
            // produces "CONST_VEL END=0". For example, ConstVelocity "ein" gives 2, so the output
            // is "CONST_VEL START=0".
            if (constVelocityListNumber!=1)//Aus
            {
                Hidden.Statements.Add(new KRLSnippetStatement(string.Format("CONST_VEL {0}", constVelocityListNumber == 2 ? "START=0" : "END=0")));
            }

            // SCIRC takes P{first} as the auxiliary point and P{second} as the target. With first
            // 5, second 6 and parent 4, the line begins "SCIRC P5,P6 WITH $VEL=SVEL_CP(P6_SD)" and
            // uses SORI_TYP(P4_BD,P6_SD) and SCIRC_M(P4_BD,P6_SD).
            if (this.splMotion.MovementType == "SCIR")
            {
                Hidden.Statements.Add(new KRLSnippetStatement(
                    String.Format("SCIRC P{0},P{1} WITH $VEL=SVEL_CP(P{1}_SD), $JERK=SJERK(), $ACC=SACC_CP(P{1}_SD), $ORI_TYPE=SORI_TYP(P{2}_BD,P{1}_SD), $CIRC_TYPE = SCIRC_TYP(), $CIRC_MODE = SCIRC_M(P{2}_BD,P{1}_SD)",
                    this.firstPointIndex, this.secondPointIndex, this.ParentPointIndex)));
            }
            else
            {
                // For the other types the MovementType string itself is the KRL keyword. For
                // example, SLIN with first 7 and parent 4 gives "SLIN P7 WITH ...
                // $ORI_TYPE=SORI_TYP(P4_BD,P7_SD)".
                Hidden.Statements.Add(new KRLSnippetStatement(
                    String.Format("{0} P{1} WITH $VEL=SVEL_CP(P{1}_SD), $JERK=SJERK(), $ACC=SACC_CP(P{1}_SD), $ORI_TYPE=SORI_TYP(P{2}_BD,P{1}_SD)",
                    this.splMotion.MovementType,this.firstPointIndex, this.ParentPointIndex)));
            }
        }

        private void AddSpsToHidden()
        {
            if (NoNumberStatements != null)
            {
                foreach (KrlVwSpsFoldStatement spsStatement in NoNumberStatements)
                {
                    Hidden.Statements.AddRange(spsStatement.HiddenStatements);
                }
            }
            if (AnaVpropDelayStatements != null)
            {
                foreach (KrlVwSpsFoldStatement vpropDelayStatement in AnaVpropDelayStatements)
                {
                    Hidden.Statements.AddRange(vpropDelayStatement.HiddenStatements);
                    // Each delay fold's pre-trigger statements are inserted at positions 0, 1, and
                    // so on. They keep their own order at the top of Hidden, but a later delay
                    // fold's block lands in front of an earlier one's.
                    for (int i = 0; i < vpropDelayStatement.SplinePreTriggerStatements.Count; i++)
                    {
                        Hidden.Statements.Insert(i, vpropDelayStatement.SplinePreTriggerStatements[i]);
                    }
                }
            }
            // The Ibgn fold's hidden statements are appended after all delay statements, followed
            // by those of every UpCalls fold.
            if (Ibgn != null)
            {
                Hidden.Statements.AddRange(Ibgn.HiddenStatements);
            }
            if (UpCalls != null)
            {
                foreach (KrlVwSpsFoldStatement spsUpStatement in UpCalls)
                {
                    Hidden.Statements.AddRange(spsUpStatement.HiddenStatements);
                }
            }
        }

        private void AddTriggerStatement(int triggerIndex)
        {
            // PlcTriggerTime is multiplied by -10, so 5 gives DELAY=-50.
            int trigger = ((SplineMovement)MotionNode).PlcTriggerTime * -10;
            // Main PLC triggers use 10000 plus the index, so index 3 gives SPS_TRIG(10003). Analog
            // VPROP triggers use 30000 plus their number.
            var trigId = (10000 + triggerIndex).ToString(CultureInfo.InvariantCulture);

            Hidden.Statements.Insert(0, new KRLSnippetStatement(string.Format("TRIGGER WHEN Path=0 DELAY={0} DO SPS_TRIG({1}) PRIO=-1 UP_TIME_OUT=SPS_TIMEOUT", trigger, trigId)));
            // This is inserted at 0 after the SPS_TRIG line, so the MAKRO_CHECK trigger ends up
            // first. It is skipped only when advanceValueP1 is exactly "1".
            if (this.advanceValueP1 != "1")
            {
                Hidden.Statements.Insert(0, new KRLSnippetStatement(string.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO MAKRO_CHECK({0},FALSE) PRIO=-1", this.advanceValueP1)));
            }
        }

        private string ConvertOriType()
        {
            return SplineFoldFunctions.ConvertOriType(GetSplineBlockStatement.SplineBlock, this.splMotion.OriType);
        }
        
        private void InsertTriggerCall(int triggerIndex, Func<int> triggerNumberFunc)
        {
            if (NeedTriggerStatements())
            {
                AddTriggerStatement(triggerIndex);
            }

            if (this.NeedAnaVprop())
            {
                // The delegate is invoked only inside this branch, so no analog trigger number is
                // drawn unless NeedAnaVprop holds.
                var trigId = Convert.ToString(triggerNumberFunc() + 30000);
                if (this.advanceValueP1AnaVprp != "1")
                {
                    // Inserted at the head of Hidden, ahead of any main trigger lines, unless
                    // advanceValueP1AnaVprp is exactly "1".
                    Hidden.Statements.Insert(0, new KRLSnippetStatement(string.Format("TRIGGER WHEN Path=0 ONSTART DELAY=0 DO ANAVPROP_CHECK({0},FALSE) PRIO=-1", this.advanceValueP1AnaVprp)));
                }
                Hidden.Statements.Add(new KRLSnippetStatement(string.Format("TRIGGER WHEN Path=0 DELAY=0 DO SPS_TRIG({0}) PRIO=-1 UP_TIME_OUT=SPS_TIMEOUT",trigId )));
            }
        }

        /// <summary>
        /// Prefers a trigger number fixed on the motion node. If a main trigger is also needed, it
        /// uses the second fixed number; otherwise it uses the first. If neither applies, for
        /// example with a main trigger needed but SecondTriggerNumberForThisFold at -1, it advances
        /// the shared counter once and caches the value, so repeated calls return the same number.
        /// Without NeedAnaVprop it returns the cached field, which stays -1 unless a number was
        /// drawn earlier.
        /// </summary>
        private int IncAnaTriggerIndexFunc()
        {
            if (TriggerNumberForThisFold != -1 && NeedAnaVprop())
            {
                if (NeedTriggerStatements())
                {
                   if (SecondTriggerNumberForThisFold != -1)
                   {
                       return SecondTriggerNumberForThisFold;
                   }
                }
                else
                {
                    return TriggerNumberForThisFold;
                }
            }

            if (this.triggerIndexAnaVprop == -1 && NeedAnaVprop())
            {
                KrlVwMoveFoldStatement.nextTriggerIndex++;              
                this.triggerIndexAnaVprop = KrlVwMoveFoldStatement.nextTriggerIndex;
            }
            return this.triggerIndexAnaVprop;
        }

        private void SetFoldTextAndParams()
        {
            // SLIN with velocity 2000, acceleration 100, OriVisible set, OriType "Standard" and
            // ConstVelocity "aus" gives ". SLIN VB=2000[mm/s] ACC=100% ORI=Standard KstVB=aus".
            // The ORI part is omitted when OriVisible is false.
            base.Text = String.Format(". {0} VB={1}[mm/s] ACC={2}%{3} KstVB={4}", this.splMotion.MovementType,
                                      this.splMotion.Velocity, this.splMotion.Acceleration,
                                      this.splMotion.OriVisible ? String.Format(" ORI={0}", this.splMotion.OriType) : string.Empty,
                                      this.splMotion.ConstVelocity);
        }
        private void SetSpsFertig()
        {
        }
        #endregion // Methods
    }
}
