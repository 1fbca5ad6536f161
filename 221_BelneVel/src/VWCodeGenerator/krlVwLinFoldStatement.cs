/*
 * Wraps a LINMotion as a fold statement. The constructor builds a display line, a variant without
 * the base, and a parameter list led by "2". GetVarDeclarations emits one #PATH_MOTION parameter
 * record and one E6Pos declaration for the destination, both keyed by the inherited
 * firstPointIndex.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwLINFoldStatement : KrlVwMoveFoldStatement
    {
        // The global LIN element under control
        LINMotion linMotion;

        public KrlVwLINFoldStatement(LINMotion linMotion) : base(linMotion, "LIN")
        {
            this.linMotion = linMotion;
            // VE gives the approximation value in percent, whereas KLIN shows Genau in
            // millimetres; velocity is in mm/s.
            Text = string.Format("LIN VB={0}[mm/s] VE={1}% ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]",
                                  linMotion.Velocity, linMotion.ApproxPosRange, linMotion.Acceleration, linMotion.Tool, linMotion.Base, linMotion.PLCTriggerTime);
            textWithoutBase = string.Format("LIN VB={0}[mm/s] VE={1}% ACC={2}% Wzg={3} SPSTrig={4}[1/100s]",
                                  linMotion.Velocity, linMotion.ApproxPosRange, linMotion.Acceleration, linMotion.Tool, linMotion.PLCTriggerTime);

            // The tokens alternate label, value and unit, with tool and base carrying no unit
            // token.
            Parameters.AddRange(new[] {
                "2",
                " VB=", linMotion.Velocity.ToString(), "[mm/s]",
                " VE=", linMotion.ApproxPosRange.ToString(), "%",
                " ACC=", linMotion.Acceleration.ToString(), "%",
                " RobWzg=", linMotion.Tool.ToString(),
                " Base=", linMotion.Base.ToString(),
                " SPSTrig=", linMotion.PLCTriggerTime.ToString(), "[1/100s]"
            });
        }

        // Get declarations for variables used by th LIN motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();

            // Unlike KLIN, a zero ApproxPosRange is passed through unchanged here.
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, linMotion.Tool, linMotion.Base, linMotion.Velocity, linMotion.ApproxPosRange, 
                                                 linMotion.Acceleration, linMotion.PLCTriggerTime, "#PATH_MOTION"));
            // The position shares firstPointIndex with the record above.
            varDeclChain.Add(Functions.E6PosDecl(linMotion.Destination, firstPointIndex));

            return varDeclChain;
        }
    }
}
