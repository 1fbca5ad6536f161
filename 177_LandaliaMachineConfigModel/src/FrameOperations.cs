namespace Landalia.MachineConfig.Model
{
    using System;

    /// <summary>
    /// Frame arithmetic: X, Y, Z in mm and the angles A, B, C in degrees, rotating about Z, then Y, then X.
    /// </summary>
    public sealed partial class Frame
    {
        /// <summary>Chains two frames: <paramref name="right"/> is expressed in <paramref name="left"/>.</summary>
        public static Frame operator *(Frame left, Frame right)
        {
            double[,] l = left.ToRotation();
            double[,] r = right.ToRotation();
            var m = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[i, j] = l[i, 0] * r[0, j] + l[i, 1] * r[1, j] + l[i, 2] * r[2, j];
                }
            }

            var result = new Frame
            {
                X = left.X + l[0, 0] * right.X + l[0, 1] * right.Y + l[0, 2] * right.Z,
                Y = left.Y + l[1, 0] * right.X + l[1, 1] * right.Y + l[1, 2] * right.Z,
                Z = left.Z + l[2, 0] * right.X + l[2, 1] * right.Y + l[2, 2] * right.Z
            };

            double b = Math.Asin(-Math.Max(-1.0, Math.Min(1.0, m[2, 0])));
            double a, c;
            if (Math.Abs(Math.Cos(b)) > 1e-12)
            {
                a = Math.Atan2(m[1, 0], m[0, 0]);
                c = Math.Atan2(m[2, 1], m[2, 2]);
            }
            else
            {
                // Gimbal lock: only A + C (or A - C) is defined; C is set to 0.
                a = Math.Atan2(-m[0, 1], m[1, 1]);
                c = 0.0;
            }

            // Adding 0.0 turns a negative zero into zero.
            result.A = a * 180.0 / Math.PI + 0.0;
            result.B = b * 180.0 / Math.PI + 0.0;
            result.C = c * 180.0 / Math.PI + 0.0;
            return result;
        }

        /// <summary>A copy with every value rounded to the given number of decimals.</summary>
        public Frame Round(int decimals)
        {
            return new Frame
            {
                X = Math.Round(this.X, decimals),
                Y = Math.Round(this.Y, decimals),
                Z = Math.Round(this.Z, decimals),
                A = Math.Round(this.A, decimals),
                B = Math.Round(this.B, decimals),
                C = Math.Round(this.C, decimals)
            };
        }

        private double[,] ToRotation()
        {
            double a = this.A * Math.PI / 180.0, b = this.B * Math.PI / 180.0, c = this.C * Math.PI / 180.0;
            double ca = Math.Cos(a), sa = Math.Sin(a), cb = Math.Cos(b), sb = Math.Sin(b), cc = Math.Cos(c), sc = Math.Sin(c);
            return new[,]
            {
                { ca * cb, ca * sb * sc - sa * cc, ca * sb * cc + sa * sc },
                { sa * cb, sa * sb * sc + ca * cc, sa * sb * cc - ca * sc },
                { -sb, cb * sc, cb * cc }
            };
        }
    }
}
