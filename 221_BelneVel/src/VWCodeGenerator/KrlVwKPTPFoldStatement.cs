/*
 * Wraps a KPTPMotion as a fold statement. The constructor builds a display line and a labelled
 * parameter list from the motion's velocity, approximation range, acceleration, tool, base and
 * trigger time. GetVarDeclarations then emits one motion-parameter declaration and one E6Pos
 * declaration for the destination, both keyed by the inherited firstPointIndex as it stands when
 * the method is called.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;
using System.Globalization;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwKPTPFoldStatement : KrlVwMoveFoldStatement
    {
        // The global KPTP element under control
        KPTPMotion kptpMotion;

        public KrlVwKPTPFoldStatement(KPTPMotion kptpMotion) : base(kptpMotion, "KPTP")
        {
            this.kptpMotion = kptpMotion;
            // Text is formatted with the current culture, while Parameters below uses the
            // invariant culture, so a fractional value could show a different decimal separator in
            // the two.
            Text = string.Format("KPTP VB={0}% Genau={1}[mm] ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]", kptpMotion.Velocity,
                                  kptpMotion.ApproxPosRange, kptpMotion.Acceleration, kptpMotion.Tool, kptpMotion.Base, kptpMotion.PLCTriggerTime);

            // Parameters repeats the same values as separate label, value and unit tokens after a
            // leading "1", the same leading token the PTP statement uses; velocity is in percent
            // here as well.
            Parameters.AddRange(new[] {
                "1",
                " VB=",  kptpMotion.Velocity.ToString(CultureInfo.InvariantCulture), "%",
                " Genau=",  kptpMotion.ApproxPosRange.ToString(CultureInfo.InvariantCulture), "mm",
                " ACC=",  kptpMotion.Acceleration.ToString(CultureInfo.InvariantCulture), "%",
                " RobWzg=", kptpMotion.Tool.ToString(CultureInfo.InvariantCulture),
                " Base=", kptpMotion.Base.ToString(CultureInfo.InvariantCulture),
                " SPSTrig=", kptpMotion.PLCTriggerTime.ToString(CultureInfo.InvariantCulture), "[1/100s]"
            });
        }

        // Get declarations for variables used by th KPTP motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();

            // The parameter record is tagged #KPTP_MOTION, and the position follows under the same
            // index, so both declarations for the point share one number.
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, kptpMotion.Tool, kptpMotion.Base,
                                                 kptpMotion.Velocity, kptpMotion.ApproxPosRange,
                                                 kptpMotion.Acceleration, kptpMotion.PLCTriggerTime, "#KPTP_MOTION"));
            varDeclChain.Add(Functions.E6PosDecl(kptpMotion.Destination, firstPointIndex));

            return varDeclChain;
        }
    }
}
