using BelneVel.Common.Technology.MovementBasics.Structures;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Position math of a handler without kinematic model: only the inversion of a frame is
    /// computed; forward and inverse transformation need the controller and give null.
    /// </summary>
    public class MathImpl : Math
    {
        public override PositionCartesianStructure Invert(PositionCartesianStructure pos)
        {
            // frame inverse: R^T and -R^T * t, with R = Rz(A) * Ry(B) * Rx(C) (angles in degrees)
            double a = pos.A * System.Math.PI / 180, b = pos.B * System.Math.PI / 180, c = pos.C * System.Math.PI / 180;
            double ca = System.Math.Cos(a), sa = System.Math.Sin(a), cb = System.Math.Cos(b), sb = System.Math.Sin(b), cc = System.Math.Cos(c), sc = System.Math.Sin(c);
            double[,] r =
            {
                { ca * cb, ca * sb * sc - sa * cc, ca * sb * cc + sa * sc },
                { sa * cb, sa * sb * sc + ca * cc, sa * sb * cc - ca * sc },
                { -sb, cb * sc, cb * cc }
            };
            var result = new PositionCartesianStructure(null, false);
            result.X = -(r[0, 0] * pos.X + r[1, 0] * pos.Y + r[2, 0] * pos.Z);
            result.Y = -(r[0, 1] * pos.X + r[1, 1] * pos.Y + r[2, 1] * pos.Z);
            result.Z = -(r[0, 2] * pos.X + r[1, 2] * pos.Y + r[2, 2] * pos.Z);
            // angles of R^T: element (i,j) of R^T is r[j,i]
            double nb = System.Math.Asin(-r[0, 2]);
            result.A = System.Math.Atan2(r[0, 1], r[0, 0]) * 180 / System.Math.PI;
            result.B = nb * 180 / System.Math.PI;
            result.C = System.Math.Atan2(r[1, 2], r[2, 2]) * 180 / System.Math.PI;
            result.Status = pos.Status;
            result.Turn = pos.Turn;
            return result;
        }

        public override PositionCartesianStructure TransformForward(PositionJointStructure pos, PositionCartesianStructure baseFrame, PositionCartesianStructure toolFrame)
        {
            return null;
        }

        public override PositionJointStructure TransformInverse(PositionCartesianStructure pos, PositionCartesianStructure baseFrame, PositionCartesianStructure toolFrame)
        {
            return null;
        }
    }
}
