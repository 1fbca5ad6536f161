/*
 * Checks each device access point for StartupMode.Advanced under its interface submodule's
 * ApplicationRelations when the DAP declares PNIO_Version 2.31 or higher, has SystemRedundancy, or
 * sets CIR_Supported to true. The first violation throws GsdmlConditionException, so later DAPs
 * are not checked.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Exceptions;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;
using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class GsdmlConditionalChecker : IGsdmlConditionalChecker
    {
        private const string _startupModeAdvanceIsNotDefinedException = "Startup mode isn't set to Advance for {0}={1}";

        private const string _systemRedundancyNotValid = "Startup mode isn't set to Advance for presented SystemRedundancy";

        private const string _configurationInRunNotValid = "Startup mode isn't set to Advance for supported Configuration in Run.";

        public void ExpectStartupModeAdvanced(IEnumerable<IDeviceAccessPointItem> daps)
        {
            foreach (var dap in daps)
            {
                ExpectStartupModeAdvanced(dap);
            }
        }

        private static bool IsStartupModeAdvanced(IDeviceAccessPointItem dap)
        {
            // Any missing link in the chain yields null, which counts as not advanced.
            var isContainStartupModeAdvanced = dap.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem?.ApplicationRelations?.StartupMode?.Contains(StartupMode.Advanced);
            return isContainStartupModeAdvanced.HasValue && isContainStartupModeAdvanced.Value;
        }

        private void ExpectStartupModeAdvanced(IDeviceAccessPointItem dap)
        {
            bool isStartupModeAdvanced = IsStartupModeAdvanced(dap);
            // The version check runs first, so its message wins when several conditions fail. That
            // message names PNIO_Version and gives its value.
            if (dap.PNIO_Version >= new VersionString(2, 31) && !isStartupModeAdvanced)
            {
                throw new GsdmlConditionException(string.Format(_startupModeAdvanceIsNotDefinedException,  nameof(dap.PNIO_Version), dap.PNIO_Version));
            }

            if (dap.SystemRedundancy != null && !isStartupModeAdvanced)
            {
                throw new GsdmlConditionException(string.Format(_systemRedundancyNotValid));
            }

            // CIR_Supported counts only when CIR_SupportedSpecified is set.
            if (dap.CIR_SupportedSpecified && dap.CIR_Supported && !isStartupModeAdvanced)
            {
                throw new GsdmlConditionException(string.Format(_configurationInRunNotValid));
            }
        }
    }
}
