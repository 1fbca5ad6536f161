using Landalia.Logging;
using Landalia.Projector.Model;
using log4net;

namespace LanviTix.MadaService
{
    public enum CodeGenerationMode
    {
        Full,
        Simulation
    }
}
