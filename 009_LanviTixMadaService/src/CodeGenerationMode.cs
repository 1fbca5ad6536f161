using Landalia.Logging;
using Landalia.Projector.Model;
using log4net;

namespace LanviTix.MadaService
{
    public enum CodeGenerationMode
    {
        Full,
        Simulation,

        /// <summary>Name of the motion simulation (183): code of the full program.</summary>
        FullProgram = Full,

        /// <summary>Name of the other version (011): generation when the MADA is in the global module (ARC new); a value of its own.</summary>
        GenerateIfMadaInGlobalModuleArcNew = 2,

        /// <summary>Name of the Mada service: no code is generated (an empty filter); a value of its own.</summary>
        GenerationDisabled = 3
    }
}
