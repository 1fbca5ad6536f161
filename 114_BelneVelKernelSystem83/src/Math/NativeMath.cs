namespace BelneVel.KernelSystem83.Math
{
    /// <summary>
    /// Frame math of the kernel's math library on raw blocks: a vector is three doubles, a
    /// rotation nine doubles row by row, a frame a vector followed by a rotation. Angles are the
    /// ZYX Euler angles A, B, C in degrees (R = Rz(A) * Ry(B) * Rx(C)).
    /// </summary>
    internal static unsafe class NativeMath
    {
        private const double DegToRad = System.Math.PI / 180.0;

        public static ml_CVector3* Vector(ml_CVector3* p, double x, double y, double z)
        {
            double* v = (double*)p;
            v[0] = x;
            v[1] = y;
            v[2] = z;
            return p;
        }

        public static ml_COriMatrix* Rotation(ml_COriMatrix* p, double a, double b, double c)
        {
            Rotation((double*)p, a, b, c);
            return p;
        }

        public static void Rotation(double* r, double a, double b, double c)
        {
            double ca = System.Math.Cos(a * DegToRad), sa = System.Math.Sin(a * DegToRad);
            double cb = System.Math.Cos(b * DegToRad), sb = System.Math.Sin(b * DegToRad);
            double cc = System.Math.Cos(c * DegToRad), sc = System.Math.Sin(c * DegToRad);
            r[0] = ca * cb;
            r[1] = (ca * sb * sc) - (sa * cc);
            r[2] = (ca * sb * cc) + (sa * sc);
            r[3] = sa * cb;
            r[4] = (sa * sb * sc) + (ca * cc);
            r[5] = (sa * sb * cc) - (ca * sc);
            r[6] = -sb;
            r[7] = cb * sc;
            r[8] = cb * cc;
        }

        /// <summary>
        /// The angles of a rotation; at B = +-90 degrees C is taken as 0.
        /// </summary>
        public static void Angles(double* r, double* angles)
        {
            double cb = System.Math.Sqrt((r[0] * r[0]) + (r[3] * r[3]));
            double b = System.Math.Atan2(-r[6], cb);
            double a, c;
            if (cb > 1e-12)
            {
                a = System.Math.Atan2(r[3], r[0]);
                c = System.Math.Atan2(r[7], r[8]);
            }
            else
            {
                a = System.Math.Atan2(-r[1], r[4]);
                c = 0;
            }

            angles[0] = a / DegToRad;
            angles[1] = b / DegToRad;
            angles[2] = c / DegToRad;
        }

        public static void Transpose(double* r)
        {
            Swap(r, 1, 3);
            Swap(r, 2, 6);
            Swap(r, 5, 7);
        }

        public static void Multiply(double* result, double* left, double* right)
        {
            double* m = stackalloc double[9];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[(i * 3) + j] = (left[i * 3] * right[j]) + (left[(i * 3) + 1] * right[3 + j]) + (left[(i * 3) + 2] * right[6 + j]);
                }
            }

            for (int k = 0; k < 9; k++)
            {
                result[k] = m[k];
            }
        }

        /// <summary>
        /// left * right: the rotation R1 * R2 and the position p1 + R1 * p2.
        /// </summary>
        public static void MultiplyFrames(double* result, double* left, double* right)
        {
            double* p = stackalloc double[3];
            for (int i = 0; i < 3; i++)
            {
                p[i] = left[i] + (left[3 + (i * 3)] * right[0]) + (left[4 + (i * 3)] * right[1]) + (left[5 + (i * 3)] * right[2]);
            }

            Multiply(result + 3, left + 3, right + 3);
            result[0] = p[0];
            result[1] = p[1];
            result[2] = p[2];
        }

        /// <summary>
        /// The inverse frame: R^T and -R^T * p.
        /// </summary>
        public static void InvertFrame(double* f)
        {
            double* r = f + 3;
            Transpose(r);
            double x = f[0], y = f[1], z = f[2];
            for (int i = 0; i < 3; i++)
            {
                f[i] = -((r[i * 3] * x) + (r[(i * 3) + 1] * y) + (r[(i * 3) + 2] * z));
            }
        }

        private static void Swap(double* r, int i, int j)
        {
            double t = r[i];
            r[i] = r[j];
            r[j] = t;
        }
    }
}
