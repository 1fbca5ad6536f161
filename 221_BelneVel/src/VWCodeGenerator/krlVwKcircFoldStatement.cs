/*
 * Wraps a KCIRCMotion, a circular move with an intermediate point and a destination, as a fold
 * statement. The constructor fills both display strings and a parameter list led by "5".
 * SetPointAndTriggerNumber picks two point indices and the trigger numbers the same way the CIRC
 * statement does. GetVarDeclarations declares both positions and two #GLUE_MOTION parameter
 * records under those indices. Unlike the path motion, it substitutes 4711 for a zero
 * approximation range.
 */
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwKCIRCFoldStatement : KrlVwMoveFoldStatement
    {
        /// <summary>
        /// The KCIRCMotion given to the constructor, read again by GetVarDeclarations for both
        /// points.
        /// </summary>
        KCIRCMotion kcircMotion;

        public KrlVwKCIRCFoldStatement(KCIRCMotion kcircMotion) : base(kcircMotion, "KCIR")
        {
            this.kcircMotion = kcircMotion;
            Text = string.Format("KCIR VB={0}[mm/s] Genau={1}[mm] ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]", kcircMotion.Velocity,
                                  kcircMotion.ApproxPosRange, kcircMotion.Acceleration, kcircMotion.Tool, kcircMotion.Base, kcircMotion.PLCTriggerTime);
            textWithoutBase = string.Format("KCIR VB={0}[mm/s] Genau={1}[mm] ACC={2}% Wzg={3} SPSTrig={4}[1/100s]", kcircMotion.Velocity,
                                  kcircMotion.ApproxPosRange, kcircMotion.Acceleration, kcircMotion.Tool, kcircMotion.PLCTriggerTime);

            Parameters.AddRange(new[] {
                "5",
                " VB=", kcircMotion.Velocity.ToString(), "[mm/s]",
                " Genau=", kcircMotion.ApproxPosRange.ToString(), "[mm]",
                " ACC=", kcircMotion.Acceleration.ToString(), "%",
                " RobWzg=", kcircMotion.Tool.ToString(),
                " Base=", kcircMotion.Base.ToString(),
                " SPSTrig=", kcircMotion.PLCTriggerTime.ToString(), "[1/100s]"});
        }

        protected override void SetPointAndTriggerNumber(IFoldExtension motionNode)
        {
            // Both node numbers must differ from -1 for the node's numbering to apply; otherwise
            // two consecutive indices are drawn from the counter.
            if (motionNode.TargetPointNumber != -1 && motionNode.HelpPointNumber != -1)
            {
                firstPointIndex = motionNode.HelpPointNumber;
                // The counter resumes one past the target, so with target 10 the next statement
                // numbered by the counter starts at 11.
                nextPointIndex = motionNode.TargetPointNumber + 1;
                secondPointIndex = motionNode.TargetPointNumber;
            }
            else
            {
                firstPointIndex = nextPointIndex++;
                secondPointIndex = nextPointIndex++;
            }

            // Both trigger numbers are taken from the node in either branch.
            TriggerNumberForThisFold = motionNode.TriggerNumber;
            SecondTriggerNumberForThisFold = motionNode.SecondTriggerNumber;
        }

        // Get declarations for variables used by th KCIRC motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();

            // The intermediate position is declared under firstPointIndex and the destination
            // under secondPointIndex, matching the order set in SetPointAndTriggerNumber.
            varDeclChain.Add(Functions.E6PosDecl(kcircMotion.IntermediatePosition, firstPointIndex));
            varDeclChain.Add(Functions.E6PosDecl(kcircMotion.Destination, secondPointIndex));
            // A zero ApproxPosRange is passed as 4711, cast to short, and any nonzero value passes
            // through unchanged, so 0 becomes 4711 while 12 stays 12.
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, kcircMotion.Tool, kcircMotion.Base, kcircMotion.Velocity,
                                                 (kcircMotion.ApproxPosRange) == 0 ? (short)4711 : kcircMotion.ApproxPosRange,
                                                 kcircMotion.Acceleration, kcircMotion.PLCTriggerTime, "#GLUE_MOTION"));
            // The second record repeats the first record's values and its 4711 substitution,
            // differing only in secondPointIndex.
            varDeclChain.Add(Functions.MParaDecl(secondPointIndex, kcircMotion.Tool, kcircMotion.Base, kcircMotion.Velocity,
                                                 kcircMotion.ApproxPosRange == 0 ? (short)4711 : kcircMotion.ApproxPosRange,
                                                 kcircMotion.Acceleration, kcircMotion.PLCTriggerTime, "#GLUE_MOTION"));

            return varDeclChain;
        }
    }
}
