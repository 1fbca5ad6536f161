/*
 * Carries an optional expected data type that is passed down as a hint while the result type of an
 * expression is inferred.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2
{
    public class ValidationOptions
    {
        public IKrlDataType ExpectedType { get; set; }
    }
}
