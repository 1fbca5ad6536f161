namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// One ADDRESS entry of an exported project (six numbers, kept as read).
    /// </summary>
    internal class Address
    {
        public int A1 { get; set; }

        public int A2 { get; set; }

        public int A3 { get; set; }

        public int A4 { get; set; }

        public int A5 { get; set; }

        public int A6 { get; set; }
    }
}
