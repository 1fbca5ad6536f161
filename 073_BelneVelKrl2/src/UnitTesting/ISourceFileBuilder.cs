/*
 * Builds an ISourceFile; AddFile calls chain, and WithPath moves to a model-based builder.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.UnitTesting
{
    public interface ISourceFileBuilder
    {
        ISourceFileBuilder AddFile(string path, string krlCode);

        ISourceFileBuilder AddFile(string krlCode);

        ISourceFile Done();

        IModelBasedSourceFileBuilder WithPath(string sourcePath);
    }
}
