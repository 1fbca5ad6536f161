namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    /// <summary>
    /// this is an helper class provides some math things which is neccary in some cases
    /// </summary>
    class MathHelper
    {
        /// <summary>
        /// For example, 90 degrees gives PI / 2, about 1.5708.
        /// </summary>
        internal static double DegToRad(double degrees)
        {
            return (degrees / 180.0) * System.Math.PI;
        }
    }
}
