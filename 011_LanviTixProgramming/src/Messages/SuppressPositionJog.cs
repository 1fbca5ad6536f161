namespace LanviTix.Programming.Messages
{
    /// <summary>
    /// Represents a request to change the state of the Position Jog feature.
    /// </summary>
    public class SuppressPositionJog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressPositionJog"/> class.
        /// </summary>
        /// <param name="suppress">Indicates if Position Jog should be suppressed or not.</param>
        public SuppressPositionJog(bool suppress)
        {
            // True asks receivers to suppress Position Jog. False asks them to allow it again.
            this.Suppress = suppress;
        }

        /// <summary>
        /// Gets a value indicating whether the position jog should be suppressed or not.
        /// </summary>
        public bool Suppress { get; }
    }
}
