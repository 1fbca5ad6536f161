/*
 * Wraps a KLINMotion as a fold statement. The constructor builds a display line, a variant without
 * the base, and a parameter list led by "4". GetVarDeclarations emits one #GLUE_MOTION parameter
 * record and one E6Pos declaration for the destination, both keyed by the inherited
 * firstPointIndex.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwKLINFoldStatement : KrlVwMoveFoldStatement
    {
        // The global KLIN element under control
        KLINMotion klinMotion;

        public KrlVwKLINFoldStatement(KLINMotion klinMotion) : base(klinMotion, "KLIN")
        {
            this.klinMotion = klinMotion;
            // Velocity is shown in mm/s and the approximation range as Genau in mm.
            // textWithoutBase drops the base and labels the tool Wzg instead of RobWzg.
            Text = string.Format("KLIN VB={0}[mm/s] Genau={1}[mm] ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]", klinMotion.Velocity,
                                  klinMotion.ApproxPosRange, klinMotion.Acceleration, klinMotion.Tool, klinMotion.Base, klinMotion.PLCTriggerTime);
            textWithoutBase = string.Format("KLIN VB={0}[mm/s] Genau={1}[mm] ACC={2}% Wzg={3} SPSTrig={4}[1/100s]", klinMotion.Velocity,
                                  klinMotion.ApproxPosRange, klinMotion.Acceleration, klinMotion.Tool, klinMotion.PLCTriggerTime);

            // Values here use the current culture's ToString, so the tokens follow the machine's
            // number format.
            Parameters.AddRange(new[] {
                "4",
                " VB=", klinMotion.Velocity.ToString(), "[mm/s]",
                " Genau=", klinMotion.ApproxPosRange.ToString(), "[mm]",
                " ACC=", klinMotion.Acceleration.ToString(), "%",
                " RobWzg=", klinMotion.Tool.ToString(),
                " Base=", klinMotion.Base.ToString(),
                " SPSTrig=", klinMotion.PLCTriggerTime.ToString(), "[1/100s]"});
        }

        // Get declarations for variables used by th KLIN motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();
            //glue motion knows inrange function
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, klinMotion.Tool, klinMotion.Base,
                                                 klinMotion.Velocity, (klinMotion.ApproxPosRange) == 0 ? (short)4711 : klinMotion.ApproxPosRange,
                                                 klinMotion.Acceleration, klinMotion.PLCTriggerTime, "#GLUE_MOTION"));
            // The destination is declared after its parameter record, under the same
            // firstPointIndex.
            varDeclChain.Add(Functions.E6PosDecl(klinMotion.Destination, firstPointIndex));

            return varDeclChain;
        }
    }
}
