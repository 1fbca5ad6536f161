/*
 * Switches that govern how distance calculators are created.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    internal interface IKLibDistanceCalculatorSettings
    {
        bool CreateInactive { get; set; }
        bool CreateNodeByNode { get; set; }
    }
}
