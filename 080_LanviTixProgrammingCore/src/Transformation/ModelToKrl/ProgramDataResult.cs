/*
 * Holds one transformation's output for a program: its source text, its .dat text and the
 * dependent results for other programs.
 */
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl 
{
    public class ProgramDataResult
    {
        public IManagedProgram Program { get; set; }

        public string SourceCode { get; set; }

        public string DatCode { get; set; }

        public ProgramDataDependentResult[] DependentChanges { get; set; }
    }
}
