namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Represents analysed values of a field of a machine.
    /// </summary>
    public class StatisticFieldValue
    {
        /// <summary>
        /// Creates a new instance of the <see cref="StatisticFieldValue"/> class.
        /// </summary>
        /// <param name="statisticField"></param>
        /// <param name="value"></param>
        public StatisticFieldValue(StatisticField statisticField, string value)
        {
            this.StatisticField = statisticField;
            this.Value = value;
            // Starts at 0. StatisticField.AddValue increments it right after creation, so every
            // stored value has a count of at least 1 once AddValue returns.
            this.Count = 0;
        }

        /// <summary>
        /// Gets the parent field of the value.
        /// </summary>
        public StatisticField StatisticField { get; }

        /// <summary>
        /// Gets the value of the field.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the number of occurance of the value.
        /// </summary>
        public int Count { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{this.StatisticField.FullName}, Value: {this.Value}, Count: {this.Count}";
        }
    }
}
