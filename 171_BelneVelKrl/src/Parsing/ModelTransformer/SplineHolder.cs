/*
 * Mutable box holding one Spline reference that other code can set and read.
 */
namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class SplineHolder
    {
        public Spline Spline { get; set; }
    }
}
