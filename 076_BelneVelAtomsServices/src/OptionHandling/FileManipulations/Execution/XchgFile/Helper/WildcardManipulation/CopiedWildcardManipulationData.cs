/*
 * Groups two lists, the file paths and the UndoneWildcardManipulationData entries, created empty
 * in the constructor; the private setters keep each list instance fixed while callers fill it.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation
{
    class CopiedWildcardManipulationData
    {
        public CopiedWildcardManipulationData()
        {
            UndoneWildcardManipulationDatas = new List<UndoneWildcardManipulationData>();
            PotentiallyCopiedFiles = new List<string>();
        }
        public List<string> PotentiallyCopiedFiles { get; private set; }
        public List<UndoneWildcardManipulationData> UndoneWildcardManipulationDatas { get; private set; }
    }
}
