/*
 * Carries an error code, a command result and a reserved word from an AoE command response as
 * plain unsigned fields.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_AOE_CMD_RESPONSE
    {
        public UInt32 dwErrorCode;
        public UInt32 dwCmdResult;
        public UInt32 dwRsvd;

        public DN_EC_T_AOE_CMD_RESPONSE() { }
    }
}
