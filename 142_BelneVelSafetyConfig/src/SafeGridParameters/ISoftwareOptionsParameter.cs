namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Maps short combinatorics keys like (2.1) for constant strings and 
    /// contains some constant string Id for SafeGridParameters.
    /// </summary>
    public interface ISoftwareOptionsParameter
    {
        #region TOP level protected

        /// <summary>
        /// Identifier for the CAI_MASTERING_TEST_MON_ENABLED parameter
        /// </summary>
        string CartesianMonitoringEnabledId { get; }
        /// <summary>
        /// Identifier for the CUSTOMER_INTERFACE parameter
        /// </summary>
        string CustomerInterfaceParamId { get; }
        /// <summary>
        /// Identifier for the SAFEOUT_ACK parameter
        /// </summary>
        string OperatorSafetyAcknowledgeParamId { get; }
        /// <summary>
        /// Identifier for the PERIPHERAL_CONTACTOR parameter
        /// </summary>
        string PeripheralContactorParamId { get; }
        /// <summary>
        /// Identifier for the RESCUE_SYSTEM_ENABLE parameter
        /// </summary>
        string RescueSystemEnabled { get; }
        /// <summary>
        /// Identifier for the SECOND_BRAKE_ENABLE parameter
        /// </summary>
        string SecondBrakeEnabled { get; }

        #endregion

        #region CUSTOMER_INTRERFACE Id constants

        #region StandardId
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_INTERNAL_USE" (0)</para>
        /// <para>"Automatically" (0)</para>
        /// </summary>
        uint AutomaticCustomerInterface { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_DISCRETE_WITH_OP_MODE_OUT_SUPPORT" (1)</para>
        /// <para>"Discrete with OperatingModeOutput" (1)</para>
        /// </summary>
        uint DiscreteWithOperatingModeOutput { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_DISCRETE_C5MICRO_WITH_JR_SUPPORT (2)"</para>
        /// <para>"Discrete C5Micro with JR (2)"</para>
        /// </summary>
        uint DiscreteC5MicroWithJr { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_DISCRETE_C5MICRO_WITH_JR_AND_OP_MODE_OUT_SUPPORT" (3)</para>
        /// <para>"Discrete C5Micro with JR and OperatingModeOutput" (3)</para>
        /// </summary>
        uint DiscreteC5MicroWithJrAndOperatingModeOutput { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_FSOE_WITH_MEDICAL_2ND_BRAKE" (4)</para>
        /// <para>"PROFISAFE with Medical 2nd Brake" (4)</para>
        /// </summary>
        uint ProfisafeWithMedical2ndBrake { get; }
        #endregion

        #region SupportedId
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_CAI" (10)</para>
        /// <para>"X11" (10)"</para>
        /// </summary>
        uint X11CustomerInterface { get; }
        /// <summary>
        /// Customer interface value for CIP Safety.
        /// </summary>
        uint CipSafetyCustomerInterface { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_FSOE_WITHOUT_2ND_BRAKE_TEST" (14)</para>
        /// <para>"PROFISAFE" (14)</para>
        /// </summary>
        uint? ProfiSafeCustomerInterface { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_FSOE_WITHOUT_2ND_BRAKE_TEST_FOR_SIB_ROBOTS" (15)</para>
        /// <para>"PROFISAFE_SIB" (15) </para>
        /// </summary>
        uint ProfiSafeSmallRobotCustomerInterface { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_IFBSAFE" (20)</para>
        /// <para>"Single Interface for CIP-Safety" (20)</para>
        /// </summary>
        uint? SibCustomerInterface { get; }
        /// <summary>
        /// including 3rd brake [Medical] and speed monitoring T2 [collaboration]
        /// <para>"CUSTOM_INTERFACE_IFBSAFE_EXTENDED" (21)</para>
        /// <para>"Extended Single Interface for CIP-Safety" (21)</para>
        /// </summary>
        uint? SibExtendedCustomerInterface { get; }
        /// <summary>
        /// This is the most common SiB interface configuration in SC 8.0 onwards
        /// <para>"CUSTOM_INTERFACE_IFBSAFE_RETROFIT" (22)</para>
        /// <para>"Single Interface for CIP-Safety - Retrofit" (22)"</para>
        /// </summary>
        uint SibRetrofitCustomerInterface { get; }
        /// <summary>
        /// <para>"CUSTOM_INTERFACE_IFBSAFE_EXTENDED_RETROFIT" (23)</para>
        /// <para>Extended Single Interface for CIP-Safety - Retrofit" (23)"</para>
        /// </summary>
        uint? SibRetrofitExtendedCustomerInterface { get; }
        #endregion

        #endregion

        #region PERIPHERAL_CONTACTOR Id constants
        /// <summary>
        /// <para>"PERIPHERAL_CONTACTORS_INTERNAL_USE" (0)</para>
        /// <para>"Automatically"</para>
        /// </summary>
        uint PeripheralContactorNotUsed { get; }
        /// <summary>
        /// <para>"PERIPHERAL_CONTACTORS_SUPPORTED_BY_KRC" (1)</para>
        /// <para>"Established by KRC"</para>
        /// </summary>        
        uint PeripheralContactorByKrc { get; }
        /// <summary>
        /// <para>"PERIPHERAL_CONTACTORS_SUPPORTED_BY_SAFETY" (2)</para>
        /// <para>"Established by external PLC"</para>
        /// </summary>
        uint PeripheralContactorByExternalPlc { get; }
        #endregion

        #region Function-Params
        /// <summary>
        /// Per-axis ids: each call takes the axis number and returns the id for that axis, so
        /// callers loop over the axes rather than holding a fixed list. The T1 maximum velocity has
        /// one linear and one rotatory id per axis.
        /// </summary>
        string GetMaxVelocityT1LinearId(uint axisNumber);
        string GetMaxVelocityT1RotatoryId(uint axisNumber);
        /// <summary>
        /// The safety stop tolerance also comes as a linear and a rotatory id per axis. These
        /// getters take the same axis numbering as the T1 velocity getters above.
        /// </summary>
        string GetSafetyStopToleranceLinearId(uint axisNumber);
        string GetSafetyStopToleranceRotatoryId(uint axisNumber);
        #endregion

        #region NewWorkspaceMonitoring

        /// <summary>
        /// Per-axis brake time id for the workspace monitoring settings. It takes the same axis
        /// number as the getters above.
        /// </summary>
        string GetSpaceAxisBrakeTimeParamId(uint axisNumber);
        #endregion
    }
}
