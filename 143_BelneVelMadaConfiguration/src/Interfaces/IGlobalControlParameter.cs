/*
 * Describes one entry of the drive's GlobalControlParameters node list: a settable name plus
 * read-only property wrappers for its settings.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IGlobalControlParameter
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        IProperty<string> Access { get; }

        IProperty<string> EvalBoundary { get; }

        /// <summary>
        /// Index is the only numeric setting; the limits, type and value below are all held as
        /// strings.
        /// </summary>
        IProperty<uint> Index { get; }

        IProperty<string> MaxValue { get; }

        IProperty<string> MinValue { get; }

        IProperty<string> Type { get; }

        IProperty<string> Value { get; }
    }
}
