/*
 * MEF-exported entry point that imports every statement transformer once and copies them into a
 * list. Each new ProgramTransformerSession receives that list and the Settings object current at
 * the time it is created. Assigning Settings later does not reach sessions that already exist.
 */
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    [Export(typeof(IProgramTransformer))]
    public class ProgramTransformer : IProgramTransformer
    {
        private readonly ICollection<ILanviTixStatementToKrlTransformer> transformers;
        public ITransformationSettings Settings { get; set; } = TransformationSettings.Default;
    
        [ImportingConstructor]
        public ProgramTransformer([ImportMany] IEnumerable<ILanviTixStatementToKrlTransformer> transformers)
        {
            this.transformers = transformers?.ToList() ?? throw new ArgumentNullException(nameof(transformers));
        }

        public IProgramTransformerSession CreateProgramTransformerSession(IEnumerable<IManagedProgram> initialPrograms)
        {
            return new ProgramTransformerSession(initialPrograms, transformers, Settings);
        }
    }
}
