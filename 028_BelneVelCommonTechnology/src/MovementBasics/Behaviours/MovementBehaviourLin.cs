/*
 * Behaviour of the LIN motion, a cartesian straight move to one target point, and home of the
 * blending helper that CIRC also uses. Its KRL output is one fold. It holds a header line, the
 * parameter folds, and the $BWDSTART, LDAT_ACT and FDAT_ACT assignments. Then come the BAS and
 * SET_CD_PARAMS calls and the LIN statement to the generated point variable, closed by FoldEnd.
 */
using System.Globalization;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourLin : MovementBehaviourDefault
    {
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.LIN;

        protected internal override FrameData CreateFrameData()
        {
            return new FrameData(moveBase, moveBase.Position);
        }

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataLin(moveBase);
        }

        [System.Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal override StatementList OnGenerateKrlModel(StatementList statements)
        {
            var opening = new Fold();
            // The invariant format keeps the decimal point in the velocity. E.g. a global point
            // "P3", blending on and velocity 1.5 begin the line "LIN <P3> CONT Vel=1.5 m/s"; with
            // near approximation on, NEAR replaces CONT.
            opening.Value = string.Format(
                CultureInfo.InvariantCulture,
                "LIN {0}{1} Vel={2} m/s {3}{4}{5} ;%{{PE}}",
                BehaviourKrl.PointName(moveBase, moveBase.Position),
                moveBase.IsAPXEnabled ? " NEAR" : moveBase.IsBlendingEnabled ? " CONT" : string.Empty,
                moveBase.Velocity.ToString(CultureInfo.InvariantCulture),
                moveBase.MovementData.DisplayName,
                BehaviourKrl.ToolAndBase(moveBase),
                BehaviourKrl.ColDetect(moveBase));
            statements.Add(opening);
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // The assignment is created with its target and then given FALSE through Set;
            // statements land in the fold in the order they are added.
            var bwdAssignment = new Assignment("$BWDSTART");
            bwdAssignment.Set("$BWDSTART", false);
            statements.Add(bwdAssignment);

            var ldatAssignment = new Assignment("LDAT_ACT");
            ldatAssignment.SetId("LDAT_ACT", moveBase.MovementData.VariableName);
            statements.Add(ldatAssignment);

            var fdatAssignment = new Assignment("FDAT_ACT");
            fdatAssignment.SetId("FDAT_ACT", moveBase.NameGeneratorVariable["FrameData"]);
            statements.Add(fdatAssignment);

            // BAS is called with the identifier #CP_PARAMS and the velocity, then SET_CD_PARAMS
            // with the collision set index.
            statements.AddCall("BAS", new Id { Name = "#CP_PARAMS" }, moveBase.Velocity);
            statements.AddCall("SET_CD_PARAMS ", moveBase.CurrentCDSetIndex);

            var lin = new Lin { Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"]) };
            SetBlending(moveBase, lin);
            statements.Add("Point", lin);

            statements.Add(new FoldEnd());
            return statements;
        }

        /// <summary>
        /// CP motions blend with C_DIS (C_APX when near-point approximation is on); the second
        /// parameter is always C_DIS.
        /// </summary>
        internal static void SetBlending(MovementBase moveBase, BelneVel.Krl.MovementBase motion)
        {
            // With neither flag set, the motion's blending parameters are left untouched.
            if (moveBase.IsBlendingEnabled || moveBase.IsAPXEnabled)
            {
                // APX takes precedence when both flags are set, matching the NEAR-before-CONT
                // choice in the fold line.
                motion.BlendingParameterFirst = moveBase.IsAPXEnabled ? BlendingParameters.C_Apx : BlendingParameters.C_Dis;
                motion.BlendingParameterSecond = BlendingParameters.C_Dis;
            }
        }
    }
}
