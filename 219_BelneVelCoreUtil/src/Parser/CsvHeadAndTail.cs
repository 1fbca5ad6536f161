namespace BelneVel.CoreUtil.Parser
{
    using System.Collections.Generic;

    /// <summary>
    /// A CSV text split into its header record and the following records.
    /// </summary>
    public class CsvHeadAndTail
    {
        public CsvHeadAndTail(IList<string> header, IEnumerable<IList<string>> tail)
        {
            this.Header = header;
            this.Tail = tail;
        }

        public IList<string> Header { get; }

        public IEnumerable<IList<string>> Tail { get; }
    }
}
