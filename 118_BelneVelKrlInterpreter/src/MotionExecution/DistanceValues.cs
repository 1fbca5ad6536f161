namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Contains distance in mm.
    /// The structure contains three values, because sometimes the interpreter needs to know the values before the blend starts or after it has finished.
    /// </summary>
    public readonly struct DistanceValues
    {
        /// <summary>
        /// All three values are in mm: within the blend, before it, and after it.
        /// </summary>
        public DistanceValues(double distance, double last, double next)
        {
            Distance = distance;
            Last = last;
            Next = next;
        }

        /// <summary>
        /// Distance in mm within the blend.
        /// </summary>
        public double Distance { get; }

        /// <summary>
        /// Distance in mm before the blend.
        /// </summary>
        public double Last { get; }

        /// <summary>
        /// Distance in mm after the blend.
        /// </summary>
        public double Next { get; }

        /// <summary>
        /// Intended for logging and debugging only.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Distance)}: {Distance}, {nameof(Last)}: {Last}, {nameof(Next)}: {Next}";
        }
    }
}
