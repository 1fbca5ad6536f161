/*
 * Saves the solution held by the given object store; a null store throws NullReferenceException.
 */
using Syritia.ObjectStore;

namespace BelneVel.PartialProjectHandler.ImportWizard.Sim
{
    public partial class ImportFieldbusConfigFromPartialProject
    {
        private static void SaveSolution(IObjectStore objectStore)
        {
            objectStore.Solution.Save();
        }
    }
}
