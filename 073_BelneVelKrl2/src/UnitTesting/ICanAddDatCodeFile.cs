/*
 * Module builder step where WithDatCode leads to a step that adds source code.
 */
namespace BelneVel.Krl2.UnitTesting
{
    public interface ICanAddDatCodeFile : IModuleBuilder
    {
        ICanAddSourceCode WithDatCode(string code);
    }
}
