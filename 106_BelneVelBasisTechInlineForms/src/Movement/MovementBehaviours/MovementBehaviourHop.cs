/*
 * Defines the Hop movement behaviour: a cartesian move with no help point, labelled "HOP" in the
 * inline form, using frame data on the movement's position and PTP movement data. Code generation
 * writes a fold whose header sums up the hop. It then adds the parameter fold, resets $BWDSTART,
 * sets collision-detection parameters and calls HopMove before closing the fold. The world version
 * passes extra arguments and adds trigger statements, a LIN or PTP to the point, and
 * SetDefaultValues. Other versions first select frame data and use the short HopMove call.
 */
using System;
using System.Globalization;
using BelneVel.BasisTech.InlineForms.HopStructureParameter;
using BelneVel.BasisTech.InlineForms.Movement;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Movement.MovementBehaviours
{
    using Lin = BelneVel.Krl.Lin;
    using Ptp = BelneVel.Krl.Ptp;

    public class MovementBehaviourHop : MovementBehaviourDefault
    {
        
        protected override void AddElementsBefore()
        {
            moveBase.InlineFormGenerator.AddLabel("HOP");
        }

        
        public override bool IsCartesian
        {
            get { return true; }
        }

        public override Movements Movement
        {
            get { return Movements.Hop; }
        }

        public override bool NeedsHelpPoint
        {
            get { return false; }
        }

        protected override FrameData CreateFrameData()
        {
            return new FrameData(moveBase, moveBase.Position);
        }

        protected override MovementData CreateMovementData()
        {
            return new MovementDataPtp(moveBase);
        }

        [Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected override StatementList OnGenerateKrlModel(
            StatementList statements)
        {
            var moveBasisTechBase = moveBase as Hop;
            if (moveBasisTechBase == null)
            {
                throw new InvalidCastException("Could not get HOP data from MovementBase!");
            }

            var tool = moveBase.FrameData.Tools[moveBase.FrameData.CurrentToolIndex.ToString(CultureInfo.InvariantCulture)];
            var baseFrame = moveBase.FrameData.Bases[moveBase.FrameData.CurrentBaseIndex.ToString(CultureInfo.InvariantCulture)];
            var cont = moveBase.IsBlendingEnabled ? " CONT" : string.Empty;

            // The placeholders are filled out of order. {8} and {9} wrap the position name in
            // angle brackets for global points. {6} is NEAR when APX is on, otherwise CONT when
            // blending. {10} adds Move_Indirect, {5} adds extTCP, and {7} adds ColDetect only for
            // a set index above 0. The escaped braces yield a literal {PE}. For example, a local
            // position P1 with blending but no APX, velocity 1.5 and hop data HD1 gives "HOP P1
            // CONT Vel_Transfer=1.5 m/s HD1" followed by tool and base.
            statements.Add(new Fold
            {
                Value =
                    string.Format(CultureInfo.InvariantCulture, @"HOP {8}{0}{9}{6} Vel_Transfer={1} m/s {2}{10} {3} {4}{5}{7} ;%{{PE}}", moveBase.Position.DisplayName, moveBasisTechBase.TransferVelocity, moveBasisTechBase.HopData.DisplayName, tool, baseFrame, moveBase.FrameData.IsExternalTcp ? " extTCP " : string.Empty, moveBase.IsAPXEnabled ? " NEAR" : cont, 
                    moveBase.CurrentCDSetIndex > 0 ? $" ColDetect[{moveBase.CurrentCDSetIndex}]" : string.Empty, moveBase.PointParamData.IsGlobal ? "<" : string.Empty, moveBase.PointParamData.IsGlobal ? ">" : string.Empty, moveBasisTechBase.MoveIndirect ? " Move_Indirect" : string.Empty)
            }
            );
            
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            var assignmentFoldStart = new Assignment("$BWDSTART");
            assignmentFoldStart.Set("$BWDSTART", false);
            statements.Add(assignmentFoldStart);

            // The FDAT_ACT assignment comes before the BAS(#FRAMES) call. The world version skips
            // both steps and instead passes $BASE_C and the F-prefixed frame name to HopMove.
            if (!moveBasisTechBase.IsWorldVersion)
            {
                var assignment = new Assignment("FDAT_ACT");
                assignment.SetId("FDAT_ACT", moveBase.NameGeneratorVariable["FrameData"]);
                statements.Add(assignment);
                
                statements.AddCall("BAS", new Id { Name = "#FRAMES" });
            }


            statements.AddCall("SET_CD_PARAMS ", moveBase.CurrentCDSetIndex);
            
            

            if (moveBasisTechBase.IsWorldVersion)
            {
                // Stored on the Hop and passed as the last HopMove argument. It is true only with
                // more than one trigger, so a single trigger gives false. It also decides between
                // LIN and PTP below.
                moveBasisTechBase.IsWithTrigger = moveBasisTechBase.ActionData.Triggers.Count > 1;


                // The arguments are positional: current position, target, transfer velocity, hop
                // data, indirect flag, the H-prefixed position name, $BASE_C, the F-prefixed name
                // and the trigger flag.
                statements.AddCall("HopMove", new Id("$POS_ACT"), new Id(moveBase.Position.VariableName),
                    moveBasisTechBase.TransferVelocity, new Id(moveBasisTechBase.HopData.VariableName), moveBasisTechBase.MoveIndirect, new Id("H" + moveBase.Position.DisplayName), new Id("$BASE_C"), new Id("F" + moveBase.Position.DisplayName), moveBasisTechBase.IsWithTrigger);

                moveBasisTechBase.ActionData.AddStatements(statements);

                var point = new ExpressionGeometricSimpleId();
                point.IdReference = new IdReference();
                point.IdReference.Name = moveBase.NameGeneratorVariable["Point"];
                var mainaxis = moveBase.Variables.GetVariable<string>("$MAIN_AXIS");
                var numax = moveBase.Variables.GetIntVariable("$NUM_AX");
                // PTP is chosen only when the main axis is #CC with four axes and no trigger is
                // used. In every other case, including those axes with triggers, a LIN is
                // generated.
                if (!((mainaxis == "#CC" && numax == 4) && !moveBasisTechBase.IsWithTrigger))
                {
                    var lin = new Lin
                    {
                        Point = new ExpressionGeometric { Value = point }
                    };

                    // Without blending, the LIN carries no blending parameters. With blending, the
                    // first parameter is APO_DIST when APX is enabled and C_DIS otherwise, and the
                    // second is always C_DIS.
                    if (moveBase.IsBlendingEnabled)
                    {
                        if (moveBase.IsAPXEnabled)
                        {
                            lin.BlendingParameterFirst = BlendingParameters.APO_DIST;
                        }
                        else
                        {
                            lin.BlendingParameterFirst = BlendingParameters.C_DIS;
                        }
                        lin.BlendingParameterSecond = BlendingParameters.C_DIS;
                        
                    }


                    statements.Add("Point", lin);
                }
                else
                {
                    var ptp = new Ptp
                    {
                        Point = new ExpressionGeometric { Value = point }
                    };

                    statements.Add("Point", ptp);


                }



                statements.AddCall("SetDefaultValues");
            }
            else
            {
                // The short form ends after the H-prefixed position name, with no base, frame name
                // or trigger flag.
                statements.AddCall("HopMove", new Id("$POS_ACT"), new Id(moveBase.Position.VariableName),
                moveBasisTechBase.TransferVelocity, new Id(moveBasisTechBase.HopData.VariableName), moveBasisTechBase.MoveIndirect, new Id("H" + moveBase.Position.DisplayName));
            }

            statements.Add(new FoldEnd());

            return statements;
        }




    }
}
