namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// One entry of a logic list box.
    /// </summary>
    public class LogicListBoxItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogicListBoxItem" /> class.
        /// </summary>
        /// <param name="element">The entry's text.</param>
        /// <param name="min">Smallest number that may follow the entry.</param>
        /// <param name="max">Largest number that may follow the entry.</param>
        /// <param name="deniedString">Program names the entry is denied for.</param>
        /// <param name="maxReference">Name of the limit that replaces max.</param>
        public LogicListBoxItem(string element, int min, int max, string deniedString, string maxReference)
        {
            this.Element = element;
            this.Min = min;
            this.Max = max;
            this.DeniedString = deniedString;
            this.MaxReference = maxReference;
        }

        public string Element { get; private set; }

        public int Min { get; private set; }

        public int Max { get; private set; }

        public string DeniedString { get; private set; }

        public string MaxReference { get; private set; }
    }
}
