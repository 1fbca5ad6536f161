namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Provides interaction with the Krc
    /// </summary>
    public interface IControllerInteraction
    {
        /// <summary>
        /// Gets true if this Service is available.
        /// </summary>
        bool Available { get; }

        /// <summary>
        /// Returns the buscfg-checksum from the krc's shared memory
        /// </summary>
        /// <returns>Checksum</returns>
        /// <remarks>
        /// <para>
        /// If the checksum is 0, check if the KRC is a master
        /// controller or a slave controller.<br />
        /// Otherwise read the configuration checksum of the master
        /// controller from the watch variable <c>$ROBCOR.$NETCHECKSUM_CFG_SAFE</c>.<br />
        /// Otherwise the checksum can be read from the shared memory.
        /// </para>
        /// </remarks>
        uint GetSafetyNetworkChecksum();

        /// <summary>
        /// Returns the sraC-checksum from the krc's shared memory.
        /// </summary>
        /// <returns>Checksum</returns>
        /// <remarks>
        /// <para>
        /// If the checksum is 0, check if the KRC is a master
        /// controller or a slave controller.<br />
        /// Otherwise read the configuration checksum of the master
        /// controller from the watch variable <c>$ROBCOR.$SAFEPAR_CRC</c>.<br />
        /// Otherwise the checksum can be read from the shared memory.
        /// </para>
        /// </remarks>
        uint GetSafetyParameterChecksum();

        /// <summary>
        /// Gets the CIP Safety network number checksum.
        /// </summary>
        /// <returns>CRC of CIP network numbers.</returns>
        uint GetCIPSafetyNetworkNumberChecksum();

        /// <summary>
        /// This method is used to set the configuration
        /// checksum of the buscfg.sav, which is read by the RC-CAB
        /// initialization program.
        /// </summary>
        /// <param name="checksum">New SAF checksum</param>
        /// <remarks>
        /// <para>
        /// Is used by the configuration tool to save the current checksum to the KRC watch variable <c>$ROBCORA.$NETCHECKSUM_CFG_SAFE</c> and the CIP network number checksum to the KRC watch variable <c>$ROBCORA.$CSP_NETWORKNUMBER_CHKSUM</c>.
        /// </para>
        /// </remarks>
        void SetSafetyNetworkChecksum(uint checksum);

        /// <summary>
        /// This method is used to set the configuration
        /// checksum of the sramel.sav, which is read by the SafetyControl.
        /// </summary>
        /// <param name="checksum">New SAF checksum</param>
        /// <remarks>
        /// <para>
        /// Is used by the configuration tool to save the current checksum to the KRC watch variable <c>$ROBCORA.$SAFEPAR_CRC</c>
        /// </para>
        /// </remarks>
        void SetSafetyParameterChecksum(uint checksum);

        /// <summary>
        /// Writes the calculated CIP Safety network numbers checksum to KRC.
        /// </summary>
        /// <param name="checksum">Checksum of CIP network numbers.</param>
        void SetCIPSafetyNetworkNumberChecksum(uint checksum);
    }
}
