/*
 * Turns a LIN SUCHEN search motion into a move fold. The constructor builds the display text, a
 * second text without the base, and a parameter list from the SearchMotion. GetVarDeclarations
 * then emits the motion parameter declaration and the target point declaration that the move
 * needs.
 */
using System;
using System.Collections.Generic;

using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    public class KrlVwSuchenFoldStatement : KrlVwMoveFoldStatement
    {
        public KrlVwSuchenFoldStatement(SearchMotion suchen)
            : base(suchen, "SUCHEN8", "SUCHEN")
        {
            // Each sensor is shown as "E" plus its index for a DigitalInput and as "M" plus its
            // index for any other sensor type, for example E12 or M5.
            Text = String.Format("LIN SUCHEN VB={0}[mm/s] RobWzg={1} Base={2} Fern={3}{4} Vred={5}% Nah={6}{7}",
                                            suchen.Velocity,
                                            suchen.Tool,
                                            suchen.Base,
                                            suchen.FarSensor is DigitalInput ? "E" : "M",
                                            suchen.FarSensor.Index,
                                            suchen.ReducedVelocity,
                                            suchen.NearSensor is DigitalInput ? "E": "M",
                                            suchen.NearSensor.Index );

            // Holds the same values without Base, and uses Wzg in place of RobWzg.
            textWithoutBase = String.Format("LIN SUCHEN VB={0}[mm/s] Wzg={1} Fern={2}{3} Vred={4}% Nah={5}{6}",
                                            suchen.Velocity,
                                            suchen.Tool,
                                            suchen.FarSensor is DigitalInput ? "E" : "M",
                                            suchen.FarSensor.Index,
                                            suchen.ReducedVelocity,
                                            suchen.NearSensor is DigitalInput ? "E" : "M",
                                            suchen.NearSensor.Index);

            // Eighteen entries that alternate labels and values. Sensors are coded "1" for a
            // DigitalInput and "2" otherwise, instead of the letters used in Text, and the list
            // ends with an empty string.
            Parameters.AddRange(new []{ "LIN SUCHEN",
                                        " VB=",
                                        suchen.Velocity.ToString(), 
                                        "[mm/s]", 
                                        " RobWzg=",
                                        suchen.Tool.ToString(), 
                                        " Base=", 
                                        suchen.Base.ToString(),
                                        " Fern=",
                                        suchen.FarSensor is DigitalInput ? "1" : "2", 
                                        suchen.FarSensor.Index.ToString(),
                                        " Vred=",
                                        suchen.ReducedVelocity.ToString(), 
                                        "%",
                                        " Nah=",
                                        suchen.NearSensor is DigitalInput ? "1" : "2",
                                        suchen.NearSensor.Index.ToString(),
                                        ""});
        }

        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection typeMemberCollection = new KRLTypeMemberCollection();


            // Both declarations use firstPointIndex and read from MotionNode cast to SearchMotion,
            // so the cast throws unless MotionNode is a SearchMotion. The parameter declaration is
            // added first, then the destination point.
            typeMemberCollection.Add(Functions.MParaDecl(firstPointIndex, ((SearchMotion)MotionNode).Tool, ((SearchMotion)MotionNode).Base, ((SearchMotion)MotionNode).Velocity, 0, 100, 0, "#PATH_MOTION"));
            typeMemberCollection.Add(Functions.E6PosDecl(((SearchMotion)MotionNode).Destination, firstPointIndex));

            return typeMemberCollection;
        }
    }
}
