/*
 * Declares ImportMada, which takes a ContextInfo and returns nothing.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Model;

    public interface IMadaAtomizer
    {
        void ImportMada(ContextInfo contextInfo);
    }
}
