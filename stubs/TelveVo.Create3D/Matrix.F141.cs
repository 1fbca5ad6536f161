// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>Sets the N (x) axis column.</summary>
        public void SetN(Vector3 n)
        {
            m[0] = n.X;
            m[4] = n.Y;
            m[8] = n.Z;
        }

        /// <summary>Sets the O (y) axis column.</summary>
        public void SetO(Vector3 o)
        {
            m[1] = o.X;
            m[5] = o.Y;
            m[9] = o.Z;
        }

        /// <summary>Sets the A (z, approach) axis column.</summary>
        public void SetA(Vector3 a)
        {
            m[2] = a.X;
            m[6] = a.Y;
            m[10] = a.Z;
        }

        /// <summary>
        /// Turns the frame so that its approach axis (A) points along (i, j, k) by the shortest rotation;
        /// the position stays.
        /// </summary>
        public void SetIJK(double i, double j, double k)
        {
            var target = new Vector3(i, j, k);
            target.Normalize();
            Vector3 current = this.GetA();
            if (target.Length <= 0 || current.Length <= 0)
            {
                return;
            }

            Vector3 axis = Vector3.Cross(current, target);
            double sin = axis.Length;
            double cos = current * target;
            if (sin < 1e-12)
            {
                if (cos > 0)
                {
                    return;
                }

                // opposite direction: half a turn about the O axis
                axis = this.GetO();
                sin = 0;
                cos = -1;
            }

            axis.Normalize();
            double x = axis.X, y = axis.Y, z = axis.Z, c1 = 1 - cos;
            var rot = new Matrix(new double[]
            {
                cos + x * x * c1, x * y * c1 - z * sin, x * z * c1 + y * sin, 0,
                y * x * c1 + z * sin, cos + y * y * c1, y * z * c1 - x * sin, 0,
                z * x * c1 - y * sin, z * y * c1 + x * sin, cos + z * z * c1, 0,
                0, 0, 0, 1
            });
            Vector3 n = Rotate(rot, this.GetN()), o = Rotate(rot, this.GetO()), a = Rotate(rot, current);
            this.SetN(n);
            this.SetO(o);
            this.SetA(a);
        }

        /// <summary>Replaces this rigid transformation by its inverse.</summary>
        public void Invert()
        {
            System.Array.Copy(this.Inverse().m, m, 16);
        }

        private static Vector3 Rotate(Matrix rot, Vector3 v)
        {
            var r = rot.m;
            return new Vector3(
                r[0] * v.X + r[1] * v.Y + r[2] * v.Z,
                r[4] * v.X + r[5] * v.Y + r[6] * v.Z,
                r[8] * v.X + r[9] * v.Y + r[10] * v.Z);
        }
    }
}
