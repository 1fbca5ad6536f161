/*
 * Behaviour of the CIRC motion, a cartesian move through a help point to a target point. Its KRL
 * output is one fold. It holds a header line, the parameter folds, the $BWDSTART, LDAT_ACT and
 * FDAT_ACT assignments, and the BAS and SET_CD_PARAMS calls. Last comes the CIRC statement naming
 * the generated help point and point variables, with its blending set by the LIN behaviour's
 * helper.
 */
using System.Globalization;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourCirc : MovementBehaviourDefault
    {
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.CIRC;
        public override bool NeedsHelpPoint => true;

        protected internal override FrameData CreateFrameData()
        {
            return new FrameData(moveBase, moveBase.Position);
        }

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataCirc(moveBase);
        }

        [System.Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal override StatementList OnGenerateKrlModel(StatementList statements)
        {
            // The fold line names the help point before the target point, like the CIRC statement.
            var opening = new Fold();
            // The invariant format makes velocity 0.5 print as "0.5". NEAR wins over CONT when
            // both flags are set, and "{{PE}}" comes out as "{PE}". E.g. help "P1", target "P2",
            // blending only and velocity 2 start the line "CIRC P1 P2 CONT Vel=2 m/s".
            opening.Value = string.Format(
                CultureInfo.InvariantCulture,
                "CIRC {0} {1}{2} Vel={3} m/s {4}{5}{6} ;%{{PE}}",
                BehaviourKrl.PointName(moveBase, moveBase.HelpPosition),
                BehaviourKrl.PointName(moveBase, moveBase.Position),
                moveBase.IsAPXEnabled ? " NEAR" : moveBase.IsBlendingEnabled ? " CONT" : string.Empty,
                moveBase.Velocity.ToString(CultureInfo.InvariantCulture),
                moveBase.MovementData.DisplayName,
                BehaviourKrl.ToolAndBase(moveBase),
                BehaviourKrl.ColDetect(moveBase));
            statements.Add(opening);
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            var bwdAssignment = new Assignment("$BWDSTART");
            bwdAssignment.Set("$BWDSTART", false);
            statements.Add(bwdAssignment);

            var ldatAssignment = new Assignment("LDAT_ACT");
            // LDAT_ACT is set to the movement data variable and FDAT_ACT to the generated frame
            // data variable, both as identifiers.
            ldatAssignment.SetId("LDAT_ACT", moveBase.MovementData.VariableName);
            statements.Add(ldatAssignment);

            var fdatAssignment = new Assignment("FDAT_ACT");
            fdatAssignment.SetId("FDAT_ACT", moveBase.NameGeneratorVariable["FrameData"]);
            statements.Add(fdatAssignment);

            statements.AddCall("BAS", new Id { Name = "#CP_PARAMS" }, moveBase.Velocity);
            statements.AddCall("SET_CD_PARAMS ", moveBase.CurrentCDSetIndex);

            var circ = new Circ
            {
                HelpPoint = BehaviourKrl.Point(moveBase.NameGeneratorVariable["HelpPoint"]),
                Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"])
            };
            MovementBehaviourLin.SetBlending(moveBase, circ);
            // The statement goes in under the key "Point"; the FoldEnd after it closes the header
            // fold.
            statements.Add("Point", circ);

            statements.Add(new FoldEnd());
            return statements;
        }
    }
}
