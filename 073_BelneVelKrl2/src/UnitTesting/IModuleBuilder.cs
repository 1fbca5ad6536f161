/*
 * Base module builder contract whose Done call yields the finished IKrlModule.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.UnitTesting
{
    public interface IModuleBuilder
    {
        IKrlModule Done();
    }
}
