/*
 * Shared base for spline fold statements. It tracks the parent point index, maps movement types to
 * list numbers, and assigns point indices either from the motion node or from the shared
 * nextPointIndex counter. It also decides whether trigger statements are needed and caches that
 * answer for the life of the instance. SplineFoldFunctions holds the static string-to-number and
 * orientation conversions used by both block and segment folds.
 */
using System;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Design.Spline;
using BelneVel.KrcFileLib.Code.KRLDOM;

// ReSharper disable once CheckNamespace
namespace BelneVel.VWCodeGenerator.Spline
{
    /// <summary>
    /// base class for fold
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class SplFoldStatementBase : KrlVwMoveFoldStatement
    {
        #region Fields

        /// <summary>
        /// A value of -1 from the motion node means none was given, and SetParentPontIndex then
        /// replaces it with the block's first point index.
        /// </summary>
        private int parentPointIndex;

        private readonly SplineBase splNode;

        /// <summary>
        /// Set by NeedCases. Once true, NeedTriggerStatements returns triggerCheckValue without
        /// looking at the child lists again, so later changes to those lists do not change the
        /// answer.
        /// </summary>
        private bool triggerCheck;

        private bool triggerCheckValue;

        #endregion

        #region Init / Dispose
        /// <summary>
        /// Initializes a new instance of the <see cref="SplFoldStatementBase"/> class.
        /// </summary>
        /// <param name="motionNode">The spline motion node.</param>
        /// <param name="command">The KRL command.</param>
        /// <param name="variant">The motion variant.</param>
        public SplFoldStatementBase(SplineBase motionNode, string command, string variant)
            : base(motionNode, command, variant)
        {
            this.triggerCheck = false;
            this.splNode = motionNode;
            this.parentPointIndex = motionNode.ParentPoint;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the parent point index.
        /// </summary>
        /// <value>The parent point index.</value>
        public virtual int ParentPointIndex
        {
            get { return this.parentPointIndex; }
            set { this.parentPointIndex = value; }
        }
        /// <summary>
        /// Gets the get spline block statement.
        /// </summary>
        /// <value>The get spline block statement.</value>
        protected virtual KrlVwSplineBlockFoldStatement GetSplineBlockStatement
        {
            get
            {
                // Returns null here; subclasses override this to find their block.
                return null;
            }
        }

        protected virtual string GetActPointExtension()
        {
            // When secondPointIndex is -1, Act_P2 repeats the first point. For example, first 7
            // gives ", 50:Act_P1=P7-Act_P2=P7".
            return String.Format(", 50:Act_P1=P{0}-Act_P2=P{1}", firstPointIndex, secondPointIndex == -1 ? firstPointIndex : secondPointIndex);
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Returns the list-number of type of spline motion
        /// </summary>
        /// <returns>list number of spline motion type</returns>
        protected int GetMovementTypeListNumber()
        {
            // The comparison is case-insensitive, so "SLIN" gives 2. Any unrecognised type gives
            // 4.
            switch (this.splNode.MovementType.ToLower())
            {
                case "spl":
                    return 1;
                case "slin":
                    return 2;
                case "scir":
                    return 3;
                default:
                    return 4;
            }
        }

        protected bool NeedCases(bool triggerAvailable)
        {
            triggerCheckValue = triggerAvailable;
            triggerCheck = true;
            return triggerCheckValue;
        }

        protected bool NeedTriggerStatements()
        {
            if (triggerCheck)
            {
                return triggerCheckValue;
            }
            // Returns true if any SPS, weave or user child reports NeedTrigger, or if
            // addControlCommand is set. Every return goes through NeedCases, so the result is
            // cached.
            if (SpsStatements.Count > 0 | WeaveStatements.Count > 0 | VwUserStatements.Count > 0 | addControlCommand)
            {
                if (SpsStatements != null)
                {
                    foreach (var si in SpsStatements)
                    {
                        if (((KrlVwSpsFoldStatement)si).NeedTrigger) return NeedCases(true);
                    }
                }
                if (SpsStatements != null)
                {
                    foreach (var si in WeaveStatements)
                    {
                        if (((KrlVwSpsFoldStatement)si).NeedTrigger) return NeedCases(true);
                    }
                }
                if (SpsStatements != null)
                {
                    foreach (var si in VwUserStatements)
                    {
                        if (((KrlVwUserFoldStatement)si).NeedTrigger) return NeedCases(true);
                    }
                }
                if (addControlCommand)
                {
                    return NeedCases(true);
                }
                else
                {
                    return NeedCases(false);
                }
            }
            return NeedCases(false);
        }

        protected virtual void SetParentPontIndex()
        {
            // GetSplineBlockStatement must return a block here. The base version returns null, so
            // this path needs a subclass that overrides it.
            if (this.parentPointIndex == -1)
            {
                KrlVwSplineBlockFoldStatement splineBlockStm = this.GetSplineBlockStatement;
                this.parentPointIndex = splineBlockStm.firstPointIndex;
            }
        }
        #endregion // Methods

        protected override void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
            // Chooses between the SCIR and default path based on MotionNode, not on the motionNode
            // argument.
            var splMove = MotionNode as SplineBase;
            
            if (splMove != null && splMove.MovementType == "SCIR")
            {
                SetCirPointAndTriggerNumber(motionNode);
            }
            else
            {
                SetDafaultPointAndTriggerNumber(motionNode);
            }
        }

        private void SetCirPointAndTriggerNumber(IFoldExtension motionNode)
        {
            // Fixed numbers are used only when both the target and help point are set. Otherwise
            // two consecutive indices are drawn; for example, nextPointIndex 10 gives first 10,
            // second 11 and leaves the counter at 12.
            if (motionNode.TargetPointNumber != -1 && motionNode.HelpPointNumber != -1)
            {
                // The help point becomes the first (auxiliary) point and the target the second,
                // matching GetVarDeclarations and the SCIRC line.
                firstPointIndex = motionNode.HelpPointNumber;
                // The shared counter is set just past the fixed target number, so later freshly drawn
                // indices continue after it.
                nextPointIndex = motionNode.TargetPointNumber + 1;
                secondPointIndex = motionNode.TargetPointNumber;
            }
            else
            {
                firstPointIndex = nextPointIndex++;
                secondPointIndex = nextPointIndex++;
            }
            TriggerNumberForThisFold = motionNode.TriggerNumber;
            SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }

        private void SetDafaultPointAndTriggerNumber(IFoldExtension motionNode)
        {
            // Draws a fresh index when no target is set. Otherwise, target 20 gives first point 20
            // and moves the counter to 21, even if higher numbers had been drawn before.
            if (motionNode.TargetPointNumber == -1)
            {
                firstPointIndex = nextPointIndex++;
            }
            else
            {
                firstPointIndex = motionNode.TargetPointNumber;
                nextPointIndex = motionNode.TargetPointNumber + 1;
            }
            TriggerNumberForThisFold = motionNode.TriggerNumber;
            SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }
    }

    ///<summary>Class that contains all spline movement relevant helper methodes</summary>
    public static class SplineFoldFunctions
    {
        ///<summary>string of error messsage </summary>
        public const string NoEndsplineKrlMessage = "MESSAGE_ENDSPLINE()";

        /// <summary>
        /// Ignores null and objects that are not KrlVwSpsFoldStatement. The attribute is ORed in,
        /// while the level is overwritten.
        /// </summary>
        public static void AddPlcFoldAttribute(object statement, FoldAttributes attribute, string attributeLevel)
        {
            var stm = statement as KrlVwSpsFoldStatement;

            if (stm != null)
            {
                stm.FoldAttribute |= attribute;
                stm.FoldAttributeLevel = attributeLevel;
            }
        }

        /// <summary>
        /// The comparison is case-insensitive: "ein" gives 2, "aus" gives 3 and anything else gives
        /// 1. AddMoveCommand turns 2 into START=0 and 3 into END=0. A null argument throws.
        /// </summary>
        public static int GetConstVelocityListNumber(string constVelocityValue)
        {
            switch (constVelocityValue.ToLower())
            {
                case "ein":
                    return 2;
                case "aus":
                    return 3;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Requires an exact case-insensitive match, so only "ein" gives 1. ConvertOriType and
        /// ConvertBlockOriType use a substring test instead.
        /// </summary>
        public static int GetOriConstantListNumber(string oriConst)
        {
            string oriConstLower = oriConst.ToLower();
            if (oriConstLower == "ein")
            {
                return 1;
            }
            else
            {
                return 2;
            }

        }
        /// <summary>
        /// A block OriConst containing "ein" wins and gives CONSTANT. Otherwise, a segment oriType
        /// containing "standard" gives VAR, and anything else gives IGNORE; for example, OriConst
        /// "aus" with oriType "Standard" gives VAR.
        /// </summary>
        public static string ConvertOriType(SplineBlock sblock, string oriType)
        {
            if (sblock.OriConst.SourceString.ToLower().IndexOf("ein", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "CONSTANT";
            }
            if (oriType.IndexOf("standard", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "VAR";
            }
            return "IGNORE";
        }
    }
}
