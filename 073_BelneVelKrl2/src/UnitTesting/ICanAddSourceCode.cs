/*
 * Module builder step where WithSourceCode leads to a step that adds dat code.
 */
namespace BelneVel.Krl2.UnitTesting
{
    public interface ICanAddSourceCode : IModuleBuilder
    {
        ICanAddDatCodeFile WithSourceCode(string code);
    }
}
