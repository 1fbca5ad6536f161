using Landalia.Logging;
using Landalia.Projector.Model;
using BelneVel.CoreUtil.Utilities;
using log4net;

namespace LanviTix.MadaService
{
    public enum CodeGenerationMode
    {
        Full,
        Simulation
    }
}
