/*
 * Holds two kLib options: pair nodes one by one, and build pairs for inactive detectors.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    internal class KLibDistanceCalculatorSettings : IKLibDistanceCalculatorSettings
    {
        public bool CreateNodeByNode { get; set; }
        public bool CreateInactive { get; set; }
    }
}
