/*
 * Holds the values printed for one end of a connection row.
 */
namespace BelneVel.SignalConnection.XmlGeneration.PrintDocuments
{
    internal class Signal
    {
        internal string AdapterName { get; set; }
        /// <summary>
        /// Set from the number of signals connected to this end, but not shown in the printed
        /// table.
        /// </summary>
        internal int ConnectionCount { get; set; }
        internal string Description { get; set; }
        internal string SignalName { get; set; }
    }
}
