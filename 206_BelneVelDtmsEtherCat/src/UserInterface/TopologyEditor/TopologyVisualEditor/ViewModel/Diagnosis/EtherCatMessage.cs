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
        DcNotSupported
    }
}
