using System.Globalization;
using System.Text;
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    /// <summary>
    /// Fold of one VW motion in module KUKATPVW. The generator hangs the PLC folds of the motion's
    /// child statements on it (SPS, BS, FB, IBGN, weave, VW user, up calls); TerminateCodeGeneration
    /// then fills the hidden fold with the trigger, parameter and motion lines in program order and
    /// builds the trigger cases that the shared SPS trigger switch runs.
    /// </summary>
    public class KrlVwMoveFoldStatement : KRLTechFoldStatement
    {
        /// <summary>
        /// The shared trigger counter of the module being generated; each fold that needs a
        /// trigger takes the next number.
        /// </summary>
        public static int nextTriggerIndex;

        /// <summary>
        /// The shared point counter of the module being generated (P1, P2, ...).
        /// </summary>
        protected static int nextPointIndex = 1;

        public int firstPointIndex = -1;
        public int secondPointIndex = -1;

        protected string textWithoutBase = string.Empty;

        public bool terminated;
        public bool makro_UES;
        public bool MakeSecondTrigger;
        public bool advanceRunStop;
        public bool addControlCommand;
        public bool Approximation = true;

        public string advanceValueP1 = "1";
        public string advanceValueP2 = "1";
        public string advanceValueP1AnaVprp = "1";
        public string advanceValueP2AnaVprp = "1";

        public int TriggerNumberForThisFold = -1;
        public int SecondTriggerNumberForThisFold = -1;

        public KrlVwSpsFoldStatement FbStatement;
        public KrlVwSpsFoldStatement Ibgn;
        public KrlVwSpsFoldStatement ServoGun;

        public readonly KrlVwHiddenStatement Hidden = new KrlVwHiddenStatement();

        public KRLStatementCollection SpsStatements = new KRLStatementCollection();
        public KRLStatementCollection BSStatements = new KRLStatementCollection();
        public KRLStatementCollection WeaveStatements = new KRLStatementCollection();
        public KRLStatementCollection VwUserStatements = new KRLStatementCollection();
        public KRLStatementCollection NoNumberStatements = new KRLStatementCollection();
        public KRLStatementCollection UpCalls = new KRLStatementCollection();
        public KRLStatementCollection AnaVpropDelayStatements = new KRLStatementCollection();
        public KRLStatementCollection Trigger1Cases = new KRLStatementCollection();
        public KRLStatementCollection Trigger2Cases = new KRLStatementCollection();

        private int triggerIndex = -1;
        private int secondTriggerIndex = -1;

        /// <summary>
        /// A motion fold of the VW motion forms: command MOVE8, the motion (PTP, LIN, CIR ...) as
        /// its variant, which the forms' parameter import reads back.
        /// </summary>
        public KrlVwMoveFoldStatement(TreeNode motion, string variant)
            : this(motion, "MOVE8", variant)
        {
        }

        public KrlVwMoveFoldStatement(TreeNode motion, string command, string variant)
            : base(string.Empty, FoldAttributes.OnlyCollapseMode | FoldAttributes.KrlStatement, "KUKATPVW", command, variant)
        {
            this.MotionNode = motion as IFoldExtension;
            this.Statements.Add(this.Hidden);
            if (this.MotionNode != null)
            {
                this.SetPointAndTriggerNumber(this.MotionNode);
            }
            else
            {
                this.firstPointIndex = nextPointIndex++;
            }
        }

        /// <summary>
        /// A fold without motion; with resetIndexes the point and trigger counters start again
        /// for a new module (the generator makes one when it creates a module).
        /// </summary>
        public KrlVwMoveFoldStatement(string text, bool resetIndexes)
            : base(text, FoldAttributes.OnlyCollapseMode | FoldAttributes.KrlStatement, "KUKATPVW", null, null)
        {
            this.Statements.Add(this.Hidden);
            if (resetIndexes)
            {
                nextPointIndex = 1;
                nextTriggerIndex = 0;
            }
        }

        /// <summary>
        /// The motion statement of the VW program this fold was made for.
        /// </summary>
        public IFoldExtension MotionNode { get; private set; }

        /// <summary>
        /// The fold text of a program version whose motions carry no base number.
        /// </summary>
        public string TextWithoutBase
        {
            get { return this.textWithoutBase; }
        }

        /// <summary>
        /// True when the motion names its base (motions of the older program version do not).
        /// </summary>
        public bool IsVersionWithBase
        {
            get
            {
                if (this.MotionNode is Motion)
                {
                    return ((Motion)this.MotionNode).HasBaseInfo;
                }
                if (this.MotionNode is SearchMotion)
                {
                    return ((SearchMotion)this.MotionNode).HasBaseInfo;
                }
                return true;
            }
        }

        /// <summary>
        /// The point the robot stands on after the motion: the target, which for a circle is the
        /// second point.
        /// </summary>
        public int ActPointIndex
        {
            get { return this.secondPointIndex == -1 ? this.firstPointIndex : this.secondPointIndex; }
        }

        /// <summary>
        /// The trigger number of this fold; the first call takes one (the motion's own, else the
        /// next of the shared counter).
        /// </summary>
        public int IncTriggerIndex
        {
            get
            {
                if (this.triggerIndex == -1)
                {
                    if (this.TriggerNumberForThisFold != -1)
                    {
                        this.triggerIndex = this.TriggerNumberForThisFold;
                    }
                    else
                    {
                        nextTriggerIndex++;
                        this.triggerIndex = nextTriggerIndex;
                    }
                }
                return this.triggerIndex;
            }
        }

        /// <summary>
        /// The trigger number as the fold parameters write it; empty while the fold has none.
        /// </summary>
        public string TriggerIndex
        {
            get { return this.triggerIndex == -1 ? string.Empty : this.triggerIndex.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The last trigger number this fold uses (its second one where it has two); the next
        /// fold's numbers follow it.
        /// </summary>
        public int GetFreeTriggerIndex
        {
            get { return this.secondTriggerIndex != -1 ? this.secondTriggerIndex : (this.triggerIndex != -1 ? this.triggerIndex : nextTriggerIndex); }
        }

        /// <summary>
        /// True when an analog output with path-dependent velocity (VPROP) hangs on this motion.
        /// </summary>
        public bool NeedAnaVprop()
        {
            foreach (KRLStatement statement in this.SpsStatements)
            {
                KrlVwSpsFoldStatement sps = statement as KrlVwSpsFoldStatement;
                if (sps != null && sps.NeedAnaVpropTrigger)
                {
                    return true;
                }
            }
            return this.AnaVpropDelayStatements.Count > 0;
        }

        public virtual KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection declarations = new KRLTypeMemberCollection();
            return declarations;
        }

        /// <summary>
        /// Fills the hidden fold in program order (triggers, FB, BS, advance-run user calls,
        /// motion parameters, motion, main-run user calls, SPS) and writes the point and trigger
        /// numbers into the fold parameters. Call it once, before the code is generated.
        /// </summary>
        public virtual void TerminateCodeGeneration()
        {
            if (this.terminated)
            {
                throw new System.ApplicationException("KrlVwMoveFoldStatement is already terminated!");
            }
            this.terminated = true;

            bool needTrigger = this.NeedTrigger();
            if (needTrigger)
            {
                this.AddTriggerStatement(this.IncTriggerIndex);
            }
            this.AddStatementToTrigger();
            if (this.FbStatement != null)
            {
                this.Hidden.Statements.AddRange(this.FbStatement.HiddenStatements);
            }
            foreach (KRLStatement statement in this.BSStatements)
            {
                this.Hidden.Statements.AddRange(((KrlVwSpsFoldStatement)statement).HiddenStatements);
            }
            foreach (KRLStatement statement in this.VwUserStatements)
            {
                this.Hidden.Statements.AddRange(((KrlVwUserFoldStatement)statement).AdvanceProcStatement);
            }
            this.AddMparams();
            this.AddMoveCommand();
            foreach (KRLStatement statement in this.VwUserStatements)
            {
                this.Hidden.Statements.AddRange(((KrlVwUserFoldStatement)statement).MainRunStatements);
            }
            foreach (KRLStatement statement in this.NoNumberStatements)
            {
                this.Hidden.Statements.AddRange(((KrlVwSpsFoldStatement)statement).HiddenStatements);
            }
            if (this.Ibgn != null)
            {
                this.Hidden.Statements.AddRange(this.Ibgn.HiddenStatements);
            }
            foreach (KRLStatement statement in this.UpCalls)
            {
                this.Hidden.Statements.AddRange(((KrlVwSpsFoldStatement)statement).HiddenStatements);
            }
            foreach (KRLStatement statement in this.SpsStatements)
            {
                this.Statements.Add(statement);
            }
            if (this.SpsStatements.Count == 0)
            {
                this.SetEmptySpsFoldAttribute(this.Statements);
            }

            this.Parameters.Add(this.AppendSPSParams(new StringBuilder()));
            this.Parameters.Add(this.firstPointIndex.ToString(CultureInfo.InvariantCulture));
            this.Parameters.Add(this.secondPointIndex.ToString(CultureInfo.InvariantCulture));
            this.Parameters.Add(this.TriggerIndex);
        }

        /// <summary>
        /// An empty PLC fold stands where a motion has no PLC statements.
        /// </summary>
        public virtual void SetEmptySpsFoldAttribute(KRLStatementCollection stms)
        {
            KrlVwSpsFoldStatement emptySpsFold = new KrlVwSpsFoldStatement("1:", null, null, false, new string[0]);
            emptySpsFold.FoldAttribute |= FoldAttributes.End;
            stms.Add(emptySpsFold);
        }

        /// <summary>
        /// Takes the point numbers the motion carries, else the next of the shared counter; a
        /// circle takes two points (help point, target).
        /// </summary>
        protected virtual void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
            if (motionNode.TargetPointNumber != -1)
            {
                this.firstPointIndex = motionNode.TargetPointNumber;
                nextPointIndex = motionNode.TargetPointNumber + 1;
            }
            else
            {
                this.firstPointIndex = nextPointIndex++;
            }
            this.TriggerNumberForThisFold = motionNode.TriggerNumber;
            this.SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }

        /// <summary>
        /// The trigger that starts the PLC statements of this motion ahead of the point by its PLC
        /// trigger time (1/100 s, as a negative delay in ms).
        /// </summary>
        protected virtual void AddTriggerStatement(int triggerIndex)
        {
            int plcTriggerTime = 0;
            if (this.MotionNode is Motion)
            {
                plcTriggerTime = ((Motion)this.MotionNode).PLCTriggerTime;
            }
            this.Hidden.Statements.Add(new KRLSnippetStatement(string.Format(CultureInfo.InvariantCulture,
                "TRIGGER WHEN DISTANCE=1 DELAY={0} DO SPS_TRIG({1}) PRIO=-1", plcTriggerTime * -10, triggerIndex)));
            if (this.advanceValueP1 != "1")
            {
                this.Hidden.Statements.Insert(0, new KRLSnippetStatement(string.Format(
                    "TRIGGER WHEN DISTANCE=0 DELAY=0 DO MAKRO_CHECK({0},FALSE) PRIO=-1", this.advanceValueP1)));
            }
        }

        /// <summary>
        /// Sets the motion parameters of the point: the parameter record P&lt;n&gt;_D that
        /// GetVarDeclarations declares.
        /// </summary>
        protected virtual void AddMparams()
        {
            this.Hidden.Statements.Add(new KRLSnippetStatement(string.Format(CultureInfo.InvariantCulture,
                "VW(#MPARA,TRUE,P{0}_D)", this.firstPointIndex)));
        }

        /// <summary>
        /// The motion line, e.g. "PTP P3 C_PTP" or "CIRC P4,P5 C_DIS"; approximated unless the
        /// motion stops exactly.
        /// </summary>
        protected virtual void AddMoveCommand()
        {
            string motion = this.Variant ?? this.Command;
            string approximation = " C_DIS";
            if (this.MotionNode is PTPMotion || this.MotionNode is KPTPMotion)
            {
                motion = "PTP";
                approximation = " C_PTP";
            }
            else if (this.MotionNode is LINMotion || this.MotionNode is KLINMotion || this.MotionNode is SearchMotion)
            {
                motion = "LIN";
            }
            else if (this.MotionNode is CIRCMotion || this.MotionNode is KCIRCMotion)
            {
                motion = "CIRC";
            }
            string points = this.secondPointIndex == -1
                ? string.Format(CultureInfo.InvariantCulture, "P{0}", this.firstPointIndex)
                : string.Format(CultureInfo.InvariantCulture, "P{0},P{1}", this.firstPointIndex, this.secondPointIndex);
            this.Hidden.Statements.Add(new KRLSnippetStatement(string.Format("{0} {1}{2}", motion, points, this.Approximation ? approximation : string.Empty)));
        }

        /// <summary>
        /// Moves the trigger statements of the PLC folds into the trigger cases: SPS folds of the
        /// first trigger into Trigger1Cases, those that belong to the second trigger (servo gun,
        /// analog VPROP) into Trigger2Cases under the next number.
        /// </summary>
        protected virtual void AddStatementToTrigger()
        {
            KRLStatementCollection first = new KRLStatementCollection();
            KRLStatementCollection second = new KRLStatementCollection();
            foreach (KRLStatement statement in this.SpsStatements)
            {
                KrlVwSpsFoldStatement sps = statement as KrlVwSpsFoldStatement;
                if (sps == null)
                {
                    continue;
                }
                (sps.SecondTrigger ? second : first).AddRange(sps.TriggerStatements);
                second.AddRange(sps.AnaVpropStatements);
            }
            foreach (KRLStatement statement in this.WeaveStatements)
            {
                KrlVwSpsFoldStatement weave = statement as KrlVwSpsFoldStatement;
                if (weave != null)
                {
                    first.AddRange(weave.TriggerStatements);
                }
            }
            if (first.Count > 0)
            {
                this.Trigger1Cases.Add(new KRLCaseStatement(first, new KRLPrimitiveExpression(this.IncTriggerIndex)));
            }
            if (second.Count > 0)
            {
                int number = this.SecondTriggerNumberForThisFold;
                if (number == -1)
                {
                    nextTriggerIndex++;
                    number = nextTriggerIndex;
                }
                this.secondTriggerIndex = number;
                this.Trigger2Cases.Add(new KRLCaseStatement(second, new KRLPrimitiveExpression(number)));
            }
        }

        /// <summary>
        /// The PLC part of the fold parameters: the texts of the motion's PLC folds, separated
        /// by "|".
        /// </summary>
        protected string AppendSPSParams(StringBuilder sb)
        {
            foreach (KRLStatement statement in this.SpsStatements)
            {
                KRLFoldStatement fold = statement as KRLFoldStatement;
                if (fold == null)
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append('|');
                }
                sb.Append(fold.Text);
            }
            return sb.ToString();
        }

        private bool NeedTrigger()
        {
            foreach (KRLStatement statement in this.SpsStatements)
            {
                KrlVwSpsFoldStatement sps = statement as KrlVwSpsFoldStatement;
                if (sps != null && sps.NeedTrigger)
                {
                    return true;
                }
            }
            return this.WeaveStatements.Count > 0 || this.VwUserStatements.Count > 0 || this.addControlCommand;
        }
    }
}
