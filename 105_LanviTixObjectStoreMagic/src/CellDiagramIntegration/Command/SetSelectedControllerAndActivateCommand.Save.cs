namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration.Command
{
    using Syritia.ObjectStore;

    public partial class SetSelectedControllerAndActivateCommand
    {
        private static void SaveSolution(IObjectStore objectStore)
        {
            objectStore.Solution.Save();
        }
    }
}
