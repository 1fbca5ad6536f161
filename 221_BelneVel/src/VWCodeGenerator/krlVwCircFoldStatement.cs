/*
 * Wraps a CIRCMotion, which has an intermediate point and a destination, as a fold statement. The
 * constructor builds a display line with the base, a shorter one without it, and a labelled
 * parameter list. SetPointAndTriggerNumber takes two point indices, either from the node or from
 * the running counter, and copies the trigger numbers. GetVarDeclarations then declares both
 * positions and two motion-parameter records under those indices, so it relies on the numbering
 * having been assigned first.
 */
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwCIRCFoldStatement : KrlVwMoveFoldStatement
    {
        // The global CIRC element under control
        CIRCMotion circMotion;

        public KrlVwCIRCFoldStatement(CIRCMotion circMotion) : base(circMotion, "CIR")
        {
            this.circMotion = circMotion;
            Text = string.Format("CIR VB={0}[mm/s] VE={1}% ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]",
                                  circMotion.Velocity, circMotion.ApproxPosRange, circMotion.Acceleration, circMotion.Tool, circMotion.Base, circMotion.PLCTriggerTime);
            textWithoutBase = string.Format("CIR VB={0}[mm/s] VE={1}% ACC={2}% Wzg={3}SPSTrig={4}[1/100s]",
                                  circMotion.Velocity, circMotion.ApproxPosRange, circMotion.Acceleration, circMotion.Tool, circMotion.PLCTriggerTime);

            // The leading token is "3", and values are converted with the current culture's
            // ToString rather than the invariant culture used by the PTP and KPTP statements.
            Parameters.AddRange(new[] {
                "3",
                " VB=", circMotion.Velocity.ToString(), "[mm/s]",
                " VE=", circMotion.ApproxPosRange.ToString(), "%",
                " ACC=", circMotion.Acceleration.ToString(), "%",
                " RobWzg=", circMotion.Tool.ToString(),
                " Base=", circMotion.Base.ToString(),
                " SPSTrig=", circMotion.PLCTriggerTime.ToString(), "[1/100s]"});
        }

        /// <summary>
        /// Assigns two indices, firstPointIndex for the intermediate point and secondPointIndex for
        /// the destination, both of which GetVarDeclarations consumes.
        /// </summary>
        protected override void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
            // The node's numbers are used only when both are set; a -1 in either falls back to the
            // counter. Example: HelpPointNumber 3 and TargetPointNumber 4 give first 3, second 4
            // and next 5.
            if (motionNode.TargetPointNumber != -1 && motionNode.HelpPointNumber != -1)
            {
                firstPointIndex = motionNode.HelpPointNumber;
                // When the node's numbers are used, nextPointIndex is set to one past the target
                // number.
                nextPointIndex = motionNode.TargetPointNumber + 1;
                secondPointIndex = motionNode.TargetPointNumber;
            }
            else
            {
                // The counter path takes two consecutive numbers: with nextPointIndex at 7, first
                // becomes 7, second becomes 8, and the counter ends at 9.
                firstPointIndex = nextPointIndex++;
                secondPointIndex = nextPointIndex++;
            }

            // Trigger numbers are copied from the node in both branches, whichever numbering was
            // used.
            TriggerNumberForThisFold = motionNode.TriggerNumber;
            SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }

        // Get declarations for variables used by th CIRC motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();

            // The intermediate position is declared under firstPointIndex, and the destination,
            // read from the inherited MotionNode, under secondPointIndex.
            varDeclChain.Add(Functions.E6PosDecl(circMotion.IntermediatePosition, firstPointIndex));
            varDeclChain.Add(Functions.E6PosDecl(MotionNode.Destination, secondPointIndex));
            // Both parameter records carry identical values tagged #PATH_MOTION and differ only in
            // their index.
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, circMotion.Tool, circMotion.Base, circMotion.Velocity, circMotion.ApproxPosRange,
                                                 circMotion.Acceleration, circMotion.PLCTriggerTime, "#PATH_MOTION"));
            varDeclChain.Add(Functions.MParaDecl(secondPointIndex, circMotion.Tool, circMotion.Base, circMotion.Velocity, circMotion.ApproxPosRange,
                                                 circMotion.Acceleration, circMotion.PLCTriggerTime, "#PATH_MOTION"));

            return varDeclChain;
        }
    }
}
