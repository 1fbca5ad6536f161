/*
 * Converts Create3D values into their KLib counterparts through stateless extension methods:
 * matrices to HMatrix, material colors to KLib materials, joint axes and degrees of freedom to
 * unit vectors, joint types to joint units, and lists of doubles to Config or VectorN. Each method
 * reads only its input and builds a new KLib object, so no state is shared and the calls can come
 * in any order. Null handling differs by method: some return a fallback value, ToVectorN throws,
 * and enum values without a mapping throw.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Extensions
{
    using System;
    using System.Collections.Generic;
    using LANDALIA.klib.kcore;
    using LANDALIA.klib.kgeo;
    using LANDALIA.klib.kkin;
    using LANDALIA.klib.kplan;
    using TelveVo.Create3D;
    using Color = LANDALIA.klib.kgeo.Color;
    using Material = LANDALIA.klib.kgeo.Material;
    using Vector3 = LANDALIA.klib.kcore.Vector3;

    /// <summary>
    /// Utility extensions to convert from components from KLib and VisComponents.
    /// </summary>
    internal static class KLibTypeConverterExtensions
    {
        /// <summary>
        /// Converts Create3D.Matrix to KLib.HMatrix
        /// </summary>
        /// <param name="mat">
        /// Create3D.Matrix
        /// </param>
        /// <returns>
        /// KLib.HMatrix
        /// </returns>
        public static HMatrix ToHMatrix(this Matrix mat)
        {
            // Arguments are passed row by row: the first four are Nx, Ox, Ax and Px, then the y
            // row, the z row and finally the w row.
            return new HMatrix(
                mat.Nx,
                mat.Ox,
                mat.Ax,
                mat.Px,
                mat.Ny,
                mat.Oy,
                mat.Ay,
                mat.Py,
                mat.Nz,
                mat.Oz,
                mat.Az,
                mat.Pz,
                mat.Nw,
                mat.Ow,
                mat.Aw,
                mat.Pw);
        }

        /// <summary>
        /// Writes all 16 entries row by row, each rounded to the given number of decimals and
        /// followed by a comma, so the text ends with a trailing comma; an identity matrix with
        /// decimals 2 gives "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1,".
        /// </summary>
        public static string ToStringRounded(this HMatrix hMatrix, int decimals)
        {
            string output = "";
            // A null matrix gives an empty string rather than an exception.
            if (hMatrix == null)
            {
                return output;
            }

            for (uint i = 0; i < 4; i++)
            {
                for (uint j = 0; j < 4; j++)
                {
                    output += Math.Round(hMatrix.get(i, j), decimals) + ",";
                }
            }
            return output;
        }

        /// <summary>
        /// Maps each signed axis to the matching unit vector; for example Negative_Y gives (0, -1,
        /// 0).
        /// </summary>
        public static Vector3 ToVector3(this JointAxis jointAxis)
        {
            switch (jointAxis)
            {
                case JointAxis.Negative_X: return new Vector3(-1, 0, 0);
                case JointAxis.Negative_Y: return new Vector3(0, -1, 0);
                case JointAxis.Negative_Z: return new Vector3(0, 0, -1);
                case JointAxis.Positive_X: return new Vector3(1, 0, 0);
                case JointAxis.Positive_Y: return new Vector3(0, 1, 0);
                case JointAxis.Positive_Z: return new Vector3(0, 0, 1);
                // Any enum value outside the six signed axes has no direction and throws.
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Converts a Create3DMaterial into a KLib Material.
        /// If the parameter material is null a default Material of color Material.orange()  will be returned.
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static Material ToKLibMaterial(this IMaterial material)
        {
            if (material == null)
            {
                return Material.orange();
            }

            IMaterial mat = material;
            // Each 0 to 255 channel, alpha included, is scaled into the range 0 to 1; the d suffix
            // keeps the division in floating point, so 128 becomes about 0.502 and 255 becomes
            // 1.0.
            return Material.createRef(
                Color.createRef(
                    mat.Color.Red / 255d, mat.Color.Green / 255d, mat.Color.Blue / 255d, mat.Color.Alpha / 255d));
        }

        /// <summary>
        /// Copies the list into a Config of the same length, index by index; a null list returns
        /// null and an empty list gives a Config of size 0.
        /// </summary>
        public static Config ToKLibConfig(this IList<double> position)
        {
            if (position == null)
            {
                return null;
            }

            int size = position.Count;
            Config config = new Config(size);
            for (int i = 0; i < size; i++)
            {
                config.set(i, position[i]);
            }

            return config;
        }

        /// <summary>
        /// Converts the value with the input unit into an angle in radians for KLIB.
        /// </summary>
        /// <param name="value">Value in input unit.</param>
        /// <param name="unit">Input unit.</param>
        /// <returns>Value converted to angles.</returns>
        public static double ToConvertedUnitValue(this double value, JointUnit unit)
        {
            // VC Joints have inputs as angles, KLib joints can have inputs in different meters
            return unit == JointUnit.ANGLE_1 ? value * kcore.DEG2RAD : value;
        }

        /// <summary>
        /// Converts <code>TelveVo.Create3D.JointType</code> to <code>LANDALIA.klib.kkin.JointUnit</code>.
        /// </summary>
        /// <param name="jointType">The <code>TelveVo.Create3D.JointType</code>.</param>
        /// <returns>The <code>LANDALIA.klib.kkin.JointUnit</code>.</returns>
        public static JointUnit ToKLibJointUnit(this JointType jointType)
        {
            // Rotary joints take angle values and prismatic joints take length values; any other
            // joint type throws NotSupportedException.
            if (jointType == JointType.RotaryJoint)
            {
                return JointUnit.ANGLE_1;
            }

            if (jointType == JointType.PrismaticJoint)
            {
                return JointUnit.LENGTH_1;
            }

            throw new NotSupportedException($"Joint of type {jointType} is not supported.");
        }

        /// <summary>
        /// Only X, Y and Z map to unit vectors; any other degree of freedom throws
        /// InvalidOperationException.
        /// </summary>
        public static Vector3 ToVector3(this DegreeOfFreedom jogDegreeOfFreedom)
        {
            switch (jogDegreeOfFreedom)
            {
                case DegreeOfFreedom.X: return new Vector3(1, 0, 0);
                case DegreeOfFreedom.Y: return new Vector3(0, 1, 0);
                case DegreeOfFreedom.Z: return new Vector3(0, 0, 1);
                default: throw new InvalidOperationException();
            }
        }

        public static VectorN ToVectorN(this IList<double> doubleList)
        {
            // Unlike ToKLibConfig, a null list is rejected here: NotNull throws
            // ArgumentNullException naming doubleList.
            doubleList.NotNull(nameof(doubleList));
            VectorN resultVector = new VectorN(doubleList.Count);
            for (int i = 0; i < doubleList.Count; i++)
            {
                resultVector.set(i, doubleList[i]);
            }

            return resultVector;
        }

        /// <summary>
        /// Copies X, Y and Z one to one, with no change of unit or axis.
        /// </summary>
        public static Vector3 ToKLibVector3(this TelveVo.Create3D.Vector3 vcVector3)
        {
            return new Vector3(vcVector3.X, vcVector3.Y, vcVector3.Z);
        }
    }
}
