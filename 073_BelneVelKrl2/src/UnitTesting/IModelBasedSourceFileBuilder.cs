/*
 * Extends the source file builder with program and function steps; each takes a callback that
 * receives a typed builder, sets it up and returns it.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.UnitTesting
{
    public interface IModelBasedSourceFileBuilder : ISourceFileBuilder
    {
        IModelBasedSourceFileBuilder WithProgram(Func<ProgramBuilder<IKrlFunction>, ProgramBuilder<IKrlFunction>> programBuilder);

        IModelBasedSourceFileBuilder WithFunction(
            Func<FunctionBuilder<IKrlFunction>, FunctionBuilder<IKrlFunction>> functionBuilder);
    }
}
