namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
    /// <summary>
    /// Names of the directory arguments of the machine data import, used in argument errors.
    /// </summary>
    internal static class Constants
    {
        public const string DataDirectory = "dataDirectory";

        public const string ConfigDirectory = "configDirectory";
    }
}
