namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters
{
    /// <summary>
    /// Holds one string property, P1, which is null until it is set.
    /// </summary>
    class RuntimeCalibration
    {
        public string P1 { get; set; }
    }
}
