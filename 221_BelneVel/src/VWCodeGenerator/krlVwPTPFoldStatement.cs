/*
 * Wraps a PTPMotion as a fold statement. The constructor builds a display line, a variant without
 * the base, and a labelled parameter list. GetVarDeclarations emits one #PTP_MOTION parameter
 * record and one E6Pos declaration for the destination, both numbered by the inherited
 * firstPointIndex.
 */
using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;
using System.Globalization;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwPTPFoldStatement : KrlVwMoveFoldStatement
    {
        // The global PTP element under control
        PTPMotion ptpMotion;

        public KrlVwPTPFoldStatement(PTPMotion ptpMotion) : base(ptpMotion, "PTP")
        {
            this.ptpMotion = ptpMotion;
            // Velocity, approximation and acceleration are all given in percent for this motion
            // type. These strings use the current culture.
            Text = string.Format("PTP VB={0}% VE={1}% ACC={2}% RobWzg={3} Base={4} SPSTrig={5}[1/100s]",
                                  ptpMotion.Velocity, ptpMotion.ApproxPosRange, ptpMotion.Acceleration, ptpMotion.Tool, ptpMotion.Base, ptpMotion.PLCTriggerTime);
            textWithoutBase = string.Format("PTP VB={0}% VE={1}% ACC={2}% Wzg={3} SPSTrig={4}[1/100s]",
                                  ptpMotion.Velocity, ptpMotion.ApproxPosRange, ptpMotion.Acceleration, ptpMotion.Tool, ptpMotion.PLCTriggerTime);

            // The leading token "1" is shared with the KPTP statement. Values are converted with
            // the invariant culture, so these tokens do not depend on the machine's locale, unlike
            // Text.
            Parameters.AddRange(new[] {
                "1",
                " VB=", ptpMotion.Velocity.ToString(CultureInfo.InvariantCulture), "%",
                " VE=", ptpMotion.ApproxPosRange.ToString(CultureInfo.InvariantCulture), "%",
                " ACC=", ptpMotion.Acceleration.ToString(CultureInfo.InvariantCulture), "%",
                " RobWzg=", ptpMotion.Tool.ToString(CultureInfo.InvariantCulture),
                " Base=", ptpMotion.Base.ToString(CultureInfo.InvariantCulture),
                " SPSTrig=", ptpMotion.PLCTriggerTime.ToString(CultureInfo.InvariantCulture), "[1/100s]"
            });
        }

        // Get declarations for variables used by th PTP motion
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            var varDeclChain = new KRLTypeMemberCollection();

            // The range is passed unchanged, including zero, and the record is tagged #PTP_MOTION.
            varDeclChain.Add(Functions.MParaDecl(firstPointIndex, ptpMotion.Tool, ptpMotion.Base, ptpMotion.Velocity, 
                                                 ptpMotion.ApproxPosRange, ptpMotion.Acceleration, ptpMotion.PLCTriggerTime, "#PTP_MOTION"));
            // The destination follows under the same firstPointIndex, keeping the parameter record
            // and position paired.
            varDeclChain.Add(Functions.E6PosDecl(ptpMotion.Destination, firstPointIndex));

            return varDeclChain;
        }
    }
}
