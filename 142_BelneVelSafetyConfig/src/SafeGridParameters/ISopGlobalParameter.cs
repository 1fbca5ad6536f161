namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Ids and enum values for the global safe operation settings and the mastering test input
    /// selection.
    /// </summary>
    public interface ISopGlobalParameter
    {
        #region protected TOP level
        string SafeOperationMonitoringEnabledId { get; }
        
        #endregion
        #region SAP, CHECK_CAI_MASTERING_TEST_MON_ENABLED Id constants

        /// <summary>
        /// <para>"CAI_MASTERING_TEST_INT_USE" (0)</para>
        /// <para>"Automatically (0)"</para>
        /// </summary>
        uint MasteringInputAtCabinet { get; }
        /// <summary>
        /// <para>"CAI_MASTERING_TEST_SUPPORTED_BY_PROFISAFE" (1)</para>
        /// <para>"Established by ProfiSafe interface" (1)</para>
        /// </summary>
        uint MasteringInputByProfiSafe { get; }
        
        /// <summary>
        /// Identifier for the CAI_MASTERING_TEST_SELECTOR parameter
        /// </summary>
        string MasteringInputId { get; }

        #endregion

        #region Get-Functions

        /// <summary>
        /// Maps a raw value of the MasteringInputId parameter to its display label.
        /// </summary>
        string GetMasteringInputEnumLabel(string value);

        #endregion
    }
}
