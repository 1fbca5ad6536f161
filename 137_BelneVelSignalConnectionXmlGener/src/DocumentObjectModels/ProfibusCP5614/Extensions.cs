using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614
{
    /// <summary>
    /// Extension tools
    /// </summary>
    internal static class Extensions
    {
        #region Profibus Master

        /// <summary>
        /// Returns a value for CheckConfigurationData (If true, the connected slaves must match the saved configuration)
        /// </summary>
        internal static bool GetCheckConfigurationData(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("CheckConfigurationData");

            // Only the exact text bool.TrueString ("True") counts as true. A null value, a missing
            // value and "true" in lower case all give false.
            return value == bool.TrueString;
        }

        /// <summary>
        /// Gets a value showing whether the master is Used or not
        /// </summary>
        internal static bool GetIsActive(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("IsActive");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for LdbFileName 
        /// </summary>
        internal static string GetLdbFileName(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("LdbFileName");

            // A missing value becomes an empty string, so the attribute writer never receives
            // null.
            return value ?? string.Empty;
        }
        
        /// <summary>
        /// Returns a value for MasterUsed (Forces the start of the master with a delay of two seconds)
        /// </summary>
        internal static bool GetMasterUsed(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("MasterUsed");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for OnErrorClearOut (Controls whether the outputs are to be cleared in a faulty sequence)
        /// </summary>
        internal static bool GetOnErrorClearOut(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("OnErrorClearOut");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for SlaveDataConsistence (Checks whether data consistency is maintained when the driver reads the input data on the slaves)
        /// </summary>
        internal static bool GetSlaveDataConsistence(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveDataConsistence");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for SlaveErrorAction (If true, RemoveFromBussystem can be triggered from the slave )
        /// </summary>
        internal static bool GetSlaveErrorAction(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveErrorAction");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for SlaveIODataWidth (Accepts bytes or words as the unit of length for IO data)
        /// </summary>
        internal static bool GetSlaveIoDataWidth(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveIoDataWidth");

            // Both of the width units map onto this one flag, and it is true only for the exact
            // text "True".
            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for SlaveModulAddress (Decentralised peripherals slot at which the slave is to be accessed via the driver (1-125); defaulted to 0)
        /// </summary>
        internal static uint GetSlaveModulAddress(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveModulAddress");

            // Absent gives 0. Text that is not an unsigned number throws FormatException, and no
            // range check against 1-125 is done here.
            return value != null ? uint.Parse(value) : 0;
        }

        /// <summary>
        /// Returns a value for SlaveName 
        /// </summary>
        internal static string GetSlaveName(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveName");

            return value ?? string.Empty;
        }

        /// <summary>
        /// Returns a value for SlaveNumber (Number of slave on the bus (1-255); defaulted to 0)
        /// </summary>
        internal static uint GetSlaveNumber(this IDtmProxy proxy)
        {
            // The only getter that passes the extra false argument to GetValue. Absent gives 0,
            // and non-numeric text throws.
            var value = proxy.GetValue("SlaveNumber", false);

            return value != null ? uint.Parse(value) : 0;
        }

        /// <summary>
        /// Returns a value for SlaveStateTimeout (Maximum time in milliseconds up to which all slaves must have reached the Data_Exchange state after the driver is started; defaulted to 0)
        /// </summary>
        internal static int GetSlaveStateTimeout(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveStateTimeout");

            // Absent gives 0. Non-numeric text throws FormatException.
            return value != null ? int.Parse(value) : 0;
        }

        /// <summary>
        /// Returns a value for SlaveUsed (If true, this slave is included in the driver )
        /// </summary>
        internal static bool GetSlaveUsed(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("SlaveUsed");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for WaitForSlaves (Forces the start of the master until all slaves are ready for data exchange)
        /// </summary>
        internal static bool GetWaitForSlaves(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("WaitForSlaves");

            return value == bool.TrueString;
        }

        /// <summary>
        /// Returns a value for WatchdogTime (Monitoring time in milliseconds within which the connection to the driver must be established; defaulted to 0)
        /// </summary>
        internal static int GetWatchdogTime(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("WatchdogTime");

            // Absent gives 0. Non-numeric text throws FormatException.
            return value != null ? int.Parse(value) : 0;
        }
        #endregion
    }
}
