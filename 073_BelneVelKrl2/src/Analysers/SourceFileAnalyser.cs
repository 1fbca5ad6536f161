/*
 * Abstract base for analysers that run only on src and sub files.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    public abstract class SourceFileAnalyser : BackgroundAnalyser
    {
        public override FileType GetAnalyserType()
        {
            return FileType.Src | FileType.Sub;
        }
    }
}
