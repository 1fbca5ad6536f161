/*
 * Holds property-node path strings; ConveyorDimensions resolves to "Conveyor/ConveyorDimension".
 */
namespace BelneVel.MadaConfiguration.KrcTypes
{
    public static class KnownPropertiesNodes
    {
        /// <summary>
        /// Static auto-property initializers run in text order, so this must stay above
        /// ConveyorDimensions or that path would start with a null prefix.
        /// </summary>
        public static string Conveyor { get; } = nameof(Conveyor);

        public static string ConveyorDimensions { get; } = Conveyor + "/ConveyorDimension";
    }
}
