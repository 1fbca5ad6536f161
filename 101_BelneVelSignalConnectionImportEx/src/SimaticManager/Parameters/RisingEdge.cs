namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters
{
    /// <summary>
    /// Plain container of three string values, P1 to P3, null until assigned.
    /// </summary>
    class RisingEdge
    {
        public string P1 { get; set; }
        public string P2 { get; set; }
        public string P3 { get; set; }
    }
}
