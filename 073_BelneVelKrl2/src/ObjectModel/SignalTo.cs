/*
 * Holds one settable Index property of type Io and nothing else.
 */
namespace BelneVel.Krl2.ObjectModel
{
    internal class SignalTo
    {
        public Io Index { get; set; }
    }
}
