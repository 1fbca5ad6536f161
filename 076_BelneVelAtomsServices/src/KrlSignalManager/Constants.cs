/*
 * Holds the properties-node path under which an option's signal region is stored.
 */
namespace BelneVel.AtomsServices.KrlSignalManager
{
    internal class Constants {
        internal const string RegionRootPath = "SignalRegion";
    }
}
