/*
 * Point-to-point motion behaviour. It reports itself as non-Cartesian, needs no help point, builds
 * PTP movement data and builds frame data from the current position. Its Obsolete custom generator
 * appends the PTP model to the given statement list in this order: a fold whose text summarises
 * the motion, the parameter block, the $BWDSTART, PDAT_ACT and FDAT_ACT assignments, the BAS and
 * SET_CD_PARAMS calls, the PTP motion and the fold end.
 */
using System.Globalization;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourPtp : MovementBehaviourDefault
    {
        /// <summary>
        /// This class keeps its own backing field, which starts as false, while the base field
        /// starts as true.
        /// </summary>
        private bool isRoboTeamAllowed;

        public override bool IsCartesian => false;
        public override bool IsRoboTeamAllowed
        {
            get { return this.isRoboTeamAllowed; }
            set { this.isRoboTeamAllowed = value; }
        }
        public override bool NeedsHelpPoint => false;
        public override Movements Movement => Movements.PTP;

        protected internal override FrameData CreateFrameData()
        {
            return new FrameData(moveBase, moveBase.Position);
        }

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataPtp(moveBase);
        }

        [System.Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal override BelneVel.Common.Technology.Krl.StatementList OnGenerateKrlModel(BelneVel.Common.Technology.Krl.StatementList statements)
        {
            var moveBaseLogic = statements;

            var opening = new Fold();
            // Worked example: a global point "P1", velocity 100, movement data "PDAT1", tool
            // "Tool1", base "Base2", blending on without APX, and CD set 2 give "PTP <P1> CONT
            // Vel=100 % PDAT1 Tool1 Base2 ColDetect[2] ;%{PE}". A home position leaves out tool
            // and base, and APX shows NEAR in place of CONT. Tool and base names are looked up by
            // index strings formatted with the invariant culture.
            opening.Value = string.Format(
                CultureInfo.InvariantCulture,
                @"PTP {8}{0}{9}{6} Vel={1} % {2}{3}{4}{5}{7} ;%{{PE}}",
                moveBase.Position.DisplayName,                                         //0
                moveBase.Velocity,                                                          //1
                moveBase.MovementData.DisplayName,                                          //2
                (moveBase.Position.IsHomePos) ? string.Empty :
                    " " + moveBase.FrameData.Tools[moveBase.FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)],             //3
                (moveBase.Position.IsHomePos) ? string.Empty :
                    " " + moveBase.FrameData.Bases[moveBase.FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)],             //4
                ((moveBase.FrameData.IsExternalTcp) ? " extTCP " : string.Empty),        //5
                (moveBase.IsAPXEnabled) ?
                    " NEAR" : (moveBase.IsBlendingEnabled) ? " CONT" : string.Empty,        //6
                (moveBase.CurrentCDSetIndex > 0) ? $" ColDetect[{moveBase.CurrentCDSetIndex}]" : string.Empty,  //7
                moveBase.PointParamData.IsGlobal ? "<" : string.Empty, //8
                moveBase.PointParamData.IsGlobal ? ">" : string.Empty); //9

            moveBaseLogic.Add(opening);

            // The parameters are stored between the named start and end markers inside the fold.
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            var bwdAssignment = new Assignment("$BWDSTART");
            bwdAssignment.Set("$BWDSTART", false);
            statements.Add(bwdAssignment);

            var pdatAssignment = new Assignment("PDAT_ACT");
            pdatAssignment.SetId("PDAT_ACT", moveBase.MovementData.VariableName);
            statements.Add(pdatAssignment);

            var fdataAssignment = new Assignment("FDAT_ACT");
            fdataAssignment.SetId("FDAT_ACT", moveBase.NameGeneratorVariable["FrameData"]);
            statements.Add(fdataAssignment);

            statements.AddCall("BAS", new Id { Name = "#PTP_PARAMS" }, moveBase.Velocity);

            statements.AddCall("SET_CD_PARAMS ", moveBase.CurrentCDSetIndex);

            // The configured distance criterion defaults to "C_DIS". Only the exact value "C_PTP"
            // selects PTP blending.
            var distanceCriteriaPtp = moveBase.Configuration.GetValue<string>(
                "BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP",
                "C_DIS") == "C_PTP";

            // Zero means no blending flag. APX takes precedence over C_PTP, which takes precedence
            // over C_DIS, and the result is applied to the motion only when blending is enabled.
            BlendingParameters blendingParameters = 0;
            if (moveBase.IsBlendingEnabled)
            {
                if (moveBase.IsAPXEnabled)
                    blendingParameters = BlendingParameters.C_Apx;
                else if (distanceCriteriaPtp)
                    blendingParameters = BlendingParameters.C_Ptp;
                else
                    blendingParameters = BlendingParameters.C_Dis;
            }

            var pointGeometricSimpleId = new ExpressionGeometricSimpleId { IdReference = new IdReference() };
            pointGeometricSimpleId.IdReference.Name = moveBase.NameGeneratorVariable["Point"];

            var approximationDistance = new ExpressionArithmetic();
            // The cast throws InvalidCastException if MovementData is not a MovementDataPdat.
            approximationDistance.SetConstant(((MovementDataPdat)moveBase.MovementData).ApproximationDistance);

            var ptp = new Ptp
            {
                ApproximationValue = approximationDistance,
                Point = new ExpressionGeometric { Value = pointGeometricSimpleId }
            };
            if (moveBase.IsBlendingEnabled)
                ptp.BlendingParameterFirst = blendingParameters;

            // The motion statement is added under the key "Point", next to the point name from the
            // name generator.
            statements.Add("Point", ptp);

            // Closes the fold opened by the header statement added above.
            statements.Add(new FoldEnd());

            return statements;
        }
    }
}
