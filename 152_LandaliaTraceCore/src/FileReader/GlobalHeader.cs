namespace Landalia.Trace.Core.FileReader
{
    /// <summary>
    /// Fields of the global block in a trace header file.
    /// </summary>
    public class GlobalHeader
    {
        public long EndTime { get; set; }

        public string Comment { get; set; } = string.Empty;

        public string Date { get; set; } = string.Empty;

        public string Time { get; set; } = string.Empty;

        public string TimeNspart { get; set; } = string.Empty;

        public string TraceName { get; set; } = string.Empty;

        public string UCmd1 { get; set; } = string.Empty;

        public string UCmd101 { get; set; } = string.Empty;

        public string UCmd103 { get; set; } = string.Empty;

        public string UCmd110 { get; set; } = string.Empty;

        public string UCmd111 { get; set; } = string.Empty;

        public string UCmd112 { get; set; } = string.Empty;

        /// <summary>
        /// Writes the global block back as "code,value" lines with CRLF endings. Codes 1 and
        /// 101-112 follow the reader's enum. EndTime, TimeNspart and TraceName are not written.
        /// </summary>
        public override string ToString()
        {
            return "" +
                   "#BEGINGLOBALHEADER" + "\r\n" +
                   "  1," + UCmd1 + "\r\n" +
                   "101," + UCmd101 + "\r\n" +
                   "102," + Comment + "\r\n" +
                   "103," + UCmd103 + "\r\n" +
                   "104," + Date + "\r\n" +
                   "105," + Time + "\r\n" +
                   "110," + UCmd110 + "\r\n" +
                   "111," + UCmd111 + "\r\n" +
                   "112," + UCmd112 + "\r\n" +
                   "#ENDGLOBALHEADER";
        }
    }
}
