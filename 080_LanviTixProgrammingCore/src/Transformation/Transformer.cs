/*
 * Exported through MEF as ITransformer and combines both transformation directions. KRL-to-model
 * sessions come from the module transformer unchanged. Model-to-KRL sessions are wrapped so their
 * code output is passed through an optional formatter. AllowDefault lets composition supply null
 * when no formatter is exported, in which case the output stays as produced.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

    [Export(typeof(ITransformer))]
    public class Transformer : ITransformer
    {
        private readonly IProgramTransformer programToKrlTransformer;
        private readonly IKrlModuleTransformer krlModuleToProgramTransformer;
        private readonly IKrlFormatter krlFormatter;

        [ImportingConstructor]
        public Transformer(IProgramTransformer programToKrlTransformer, IKrlModuleTransformer krlModuleToProgramTransformer,
            [Import(AllowDefault = true)] IKrlFormatter krlFormatter)
        {
            this.programToKrlTransformer = programToKrlTransformer ?? throw new ArgumentNullException(nameof(programToKrlTransformer));
            this.krlModuleToProgramTransformer = krlModuleToProgramTransformer ?? throw new ArgumentNullException(nameof(krlModuleToProgramTransformer));
            this.krlFormatter = krlFormatter;
        }

        public IKrlModuleTransformerSession CreateKrlModuleTransformerSession()
        {
            return krlModuleToProgramTransformer.CreateKrlModuleTransformerSession();
        }

        public IProgramTransformerSession CreateProgramTransformerSession(
            IEnumerable<IManagedProgram> initialPrograms)
        {
            return new WrappedProgramTransformerSession(programToKrlTransformer.CreateProgramTransformerSession(initialPrograms), krlFormatter);
        }

        private class WrappedProgramTransformerSession : IProgramTransformerSession
        {
            private readonly IProgramTransformerSession originalSession;
            private readonly IKrlFormatter formatter;

            public WrappedProgramTransformerSession(IProgramTransformerSession originalSession, IKrlFormatter formatter)
            {
                this.originalSession = originalSession;
                this.formatter = formatter;
            }

            public ProgramDataResult TransformToCode(IManagedProgram program)
            {
                ProgramDataResult originalResult = originalSession.TransformToCode(program);
                // Without a formatter the result is returned here, before SetProgramData below.
                if (formatter == null)
                {
                    return originalResult;
                }
                                
                if (!string.IsNullOrEmpty(originalResult.DatCode))
                {
                    originalResult.DatCode = formatter.FormatDat(originalResult.DatCode);
                }

                if (!string.IsNullOrEmpty(originalResult.SourceCode))
                {
                    originalResult.SourceCode = formatter.FormatSrc(originalResult.SourceCode);
                }

                if (originalResult.DependentChanges != null)
                {
                    // Dependent changes get only their .dat code formatted.
                    foreach (var dependent in originalResult.DependentChanges)
                    {
                        if (!string.IsNullOrEmpty(dependent.DatCode))
                        {
                            dependent.DatCode = formatter.FormatDat(dependent.DatCode);
                        }
                    }
                }

                // Stores the formatted .dat code, or null if there was none, on the program.
                program.OriginalProgram.SetProgramData(originalResult.DatCode);
                return originalResult;
            }

            public void Dispose()
            {
                // The wrapped session owns the inner one and disposes it.
                originalSession.Dispose();
                GC.SuppressFinalize(this);
            }
        }
    }
}
