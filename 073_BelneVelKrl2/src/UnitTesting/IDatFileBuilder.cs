/*
 * Builder contract whose Done call yields the finished IDatFile.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.UnitTesting
{
    public interface IDatFileBuilder
    {
        IDatFile Done();
    }
}
