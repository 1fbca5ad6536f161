/*
 * Pairs a managed program with its .dat code, as an entry of ProgramDataResult.DependentChanges.
 */
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    public class ProgramDataDependentResult
    {
        public IManagedProgram Program { get; set; }

        public string DatCode { get; set; }
    }
}
