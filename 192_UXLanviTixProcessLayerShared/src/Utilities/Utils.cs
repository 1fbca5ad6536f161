using System;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Attribute to guard a particular parameter from null check redundancy analysis
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
        // No extra functionality is needed over and above Attribute for our
        // purposes.
    }

    public static class Utils
    {
        /// <summary>
        /// Identifies the valid default value for the type. This is the regular default for reference
        /// types and the initialized value for value types.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object GetDefault(this Type type)
        {
            if (type == null)
            {
                return null;
            }

            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            return null;
        }
        
        /// <summary>
        /// Identifies if the object is not null and can be considered valid
        ///
        /// This method is tagged with special attribute to ensure the parameter is null checked prior to invocation
        /// and is supplied the guard clause to avoid the need for double checks by the compiler and resharper
        /// This method is complementary to IWrapper.IsValid
        /// </summary>
        /// <param name="o">Object to check for validity</param>
        public static bool IsNotNullAndIsValid([ValidatedNotNull] this object o)
        {
            // An object is valid when it is not null and, if it is a wrapper, reports itself as
            // valid; any other object only has to be non-null.
            if (o == null || o is IWrapper wrapper && !wrapper.IsValid)
            {
                return false;
            }

            o.MarkAsNullChecked();
            return true;
        }

        public static bool IsNotNullAndIsValid([ValidatedNotNull] this object o1, [ValidatedNotNull] object o2)
        {
            return IsNotNullAndIsValid(o1) && IsNotNullAndIsValid(o2);
        }

        public static bool IsNotNullAndIsValid([ValidatedNotNull] this object o1, [ValidatedNotNull] object o2, [ValidatedNotNull] object o3)
        {
            return IsNotNullAndIsValid(o1) && IsNotNullAndIsValid(o2) && IsNotNullAndIsValid(o3);
        }
        
        /// <summary>
        ///     Extension method that enables to mark a specific parameter as validated for null without actually null checking.
        ///     This is required inn a few cases where the <see cref="ValidatedNotNullAttribute"/> is required.
        /// </summary>
        /// <typeparam name="T">Type of parameter</typeparam>
        /// <param name="o">Parameter to mark as null checked</param>
        /// <returns>Resulting object passed</returns>
        public static T MarkAsNullChecked<T>([ValidatedNotNull] this T o)
        {
            return o;
        }
        
        /// <summary>
        /// Returns the opening angle between two surfaces from their normals, measured about the
        /// path direction and lying in the range from 0 to 2π.
        /// </summary>
        public static double OpeningAngleBetweenSurfaces(Vector3 rightSurfaceNormal, Vector3 leftSurfaceNormal, Vector3 pathDirection)
        {
            var crossProduct = Vector3.Cross(rightSurfaceNormal, leftSurfaceNormal);

            // Nearly parallel normals give no usable rotation axis: normals pointing the same way
            // give π, and opposite normals, whose sum is short, give 0.
            if (crossProduct.Length < 0.001)
            {
                if ((rightSurfaceNormal + leftSurfaceNormal).Length <= 1)
                {
                    return 0.0;
                }

                return Math.PI;
            }
                
            crossProduct.Normalize();
            var unitCrossProduct = crossProduct;

            // bisecting angle has to be inside the bucket
            var sumOfPathDirAndCross = Vector3.Add(pathDirection, unitCrossProduct);
                
            // The length of the sum of two unit vectors exceeds √2 exactly when the angle between
            // them is under 90°.
            if (sumOfPathDirAndCross.Length > Math.Sqrt(2))
            {
                // take opposite crossproduct if cross product does not point inside bucket.
                unitCrossProduct = -1 * unitCrossProduct;
            }

            var a1 = rightSurfaceNormal.X;
            var a2 = rightSurfaceNormal.Y;
            var a3 = rightSurfaceNormal.Z;

            var b1 = leftSurfaceNormal.X;
            var b2 = leftSurfaceNormal.Y;
            var b3 = leftSurfaceNormal.Z;
                
            var bn1 = unitCrossProduct.X;
            var bn2 = unitCrossProduct.Y;
            var bn3 = unitCrossProduct.Z;

            // denominator
            var den = a1 * b1 + a2 * b2 + a3 * b3;

            // numerator
            var num = a1 * b2 * bn3 + b1 * bn2 * a3 + bn1 * a2 * b3 - (a3 * b2 * bn1 + b3 * bn2 * a1 + bn3 * a2 * b1);
            
            // Atan2 lies in -π to π, so adding π moves the result into 0 to 2π; for example,
            // perpendicular normals give either π/2 or 3π/2 depending on the sign.
            return Math.Atan2(num, den) + Math.PI;
        }

    }
}
