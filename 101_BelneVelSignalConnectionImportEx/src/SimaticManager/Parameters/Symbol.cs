namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters
{
    class Symbol
    {
        /// <summary>
        /// Plain holder for four string values, P1 to P4, each null until assigned.
        /// </summary>
        public string P1 { get; set; }
        public string P2 { get; set; }
        public string P3 { get; set; }
        public string P4 { get; set; }
    }
}
