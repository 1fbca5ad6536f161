using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;

namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    /// <summary>
    /// Hands out the file path provider of a kind: the controller's own Mada files or the simulation files.
    /// </summary>
    public class FilePathProviderFactory : IFilePathProviderFactory
    {
        private static FilePathProviderFactory instance;

        public static IFilePathProviderFactory GetInstance()
        {
            return instance ?? (instance = new FilePathProviderFactory());
        }

        public static IFilePathProvider GetFilePathProvider(FilePathProviderTypes type)
        {
            return type == FilePathProviderTypes.SimuAxes ? new SimuFileNameProvider() : new LandaliaNgFileNameProvider();
        }

        IFilePathProvider IFilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes type)
        {
            return GetFilePathProvider(type);
        }
    }
}
