namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    /// <summary>
    /// Validation outcomes reported as device alarms.
    /// </summary>
    public enum EtherCatMessage
    {
        NoAddress,
        NoAlias,
        DuplicateAddress,
        DuplicateMasterClock,
        DcNotSupported,
        /// <summary>
        /// A device is connected to another port of its previous device than the one configured.
        /// </summary>
        NotExpectedPort
    }
}
