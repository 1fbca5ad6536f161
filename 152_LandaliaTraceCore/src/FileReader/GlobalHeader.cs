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

        #region names of the analysis reader (BelneVel.WorkVisual.Trace.Analysis)

        /// <summary>
        /// The analysis reader's name of <see cref="TraceName"/>.
        /// </summary>
        public string traceName
        {
            get => TraceName;
            set => TraceName = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd1"/>.
        /// </summary>
        public string uCmd_1
        {
            get => UCmd1;
            set => UCmd1 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd101"/>.
        /// </summary>
        public string uCmd_101
        {
            get => UCmd101;
            set => UCmd101 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd103"/>.
        /// </summary>
        public string uCmd_103
        {
            get => UCmd103;
            set => UCmd103 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd110"/>.
        /// </summary>
        public string uCmd_110
        {
            get => UCmd110;
            set => UCmd110 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd111"/>.
        /// </summary>
        public string uCmd_111
        {
            get => UCmd111;
            set => UCmd111 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd112"/>.
        /// </summary>
        public string uCmd_112
        {
            get => UCmd112;
            set => UCmd112 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="Comment"/>.
        /// </summary>
        public string comment
        {
            get => Comment;
            set => Comment = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="Date"/>.
        /// </summary>
        public string date
        {
            get => Date;
            set => Date = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="Time"/>.
        /// </summary>
        public string time
        {
            get => Time;
            set => Time = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="TimeNspart"/>.
        /// </summary>
        public string time_nspart
        {
            get => TimeNspart;
            set => TimeNspart = value;
        }

        #endregion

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
