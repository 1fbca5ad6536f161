/*
 * Abstract base shared by operator elements; it adds no members.
 */
using BelneVel.Krl2.Contracts;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.ObjectModel
{
    [ExcludeFromCodeCoverage]
    internal abstract class Operator : KrlElement, IKrlOperator
    {
    }
}
