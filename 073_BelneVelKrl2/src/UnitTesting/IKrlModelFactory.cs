/*
 * Supplies a KrlModel for a given error strategy and system modules provider, so tests can obtain
 * a model with chosen error handling.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.UnitTesting
{
    public interface IKrlModelFactory
    {
        KrlModel GetOrCreateModel(ErrorStrategy errorStrategy, ISystemModulesProvider systemModulesProvider);
    }
}
