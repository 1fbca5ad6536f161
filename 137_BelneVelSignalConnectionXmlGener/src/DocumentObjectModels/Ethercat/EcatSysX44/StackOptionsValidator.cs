namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatSysX44
{
    using Dtms.Common.Interfaces.EtherCat;

    /// <summary>
    /// Additional validation, which aren't made by the xsd validator.
    /// </summary>
    internal class StackOptionsValidator
    {
        private readonly IEtherCatStackOptions stackOptions;
        private readonly string version;

        public StackOptionsValidator(IEtherCatStackOptions stackOptions, string version)
        {
            this.stackOptions = stackOptions;
            this.version = version;
        }

        /// <summary>
        /// Check, if BusCycle time is at least 1 ms. Not checked for version 8.7 and newer.
        /// </summary>
        /// <param name="actValue">output value of parameter "stackOptions.BusCycleTime"</param>
        /// <returns>true, if validate correct</returns>
        public bool ValidateBusCycleTime(out double actValue)
        {
            // The value is reported before any check, so callers get it for their message even
            // when the version skips the check.
            actValue = this.stackOptions.BusCycleTime;

            // Firmware 8.7 and newer accepts any cycle time, so the 1 ms floor applies only below
            // that version.
            if (this.CheckIsVersionMinimum87(this.version)) 
            {
                return true;
            }

            if (this.stackOptions.BusCycleTime < 1d)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Provides information if version is at least Version 8.7
        /// </summary>
        /// <param name="firmwareVersion">Firmware version</param>
        /// <returns>True, if version is at least 8.7</returns>
        private bool CheckIsVersionMinimum87(string firmwareVersion)
        {
            // A null version counts as older than 8.7; a string System.Version cannot parse throws
            // instead of returning false.
            return firmwareVersion != null && new System.Version(firmwareVersion) >= new System.Version(8, 7);
        }
    }
}
