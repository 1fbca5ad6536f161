namespace BelneVel.MadaConfiguration.Database
{
    using JetBrains.Annotations;

    /// <summary>
    /// The <see cref="SupplyCurrent"/> class
    /// </summary>
    public class SupplyCurrent
    {
        #region Instantiation and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplyCurrent"/> class
        /// </summary>
        public SupplyCurrent(double maxCurrent60s, double maxCurrent30s, double maxCurrent1s)
        {
            // The constructor takes the 60s value first and the 1s value last, the reverse of the
            // assignment order, so positional callers must keep that order.
            MaxCurrent1s = maxCurrent1s;
            MaxCurrent30s = maxCurrent30s;
            // No check orders the three limits; for example, a 1s limit below the 30s limit is
            // stored unchanged.
            MaxCurrent60s = maxCurrent60s;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the max current for 1s
        /// </summary>
        [PublicAPI]
        public double MaxCurrent1s { get; private set; }

        /// <summary>
        /// Gets the max current for 30s
        /// </summary>
        [PublicAPI]
        public double MaxCurrent30s { get; private set; }

        /// <summary>
        /// Gets the max current for 60s
        /// </summary>
        [PublicAPI]
        public double MaxCurrent60s { get; private set; }

        #endregion
    }
}
