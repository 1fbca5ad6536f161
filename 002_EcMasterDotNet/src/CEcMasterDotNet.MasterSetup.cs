/*
 * Wraps a native EtherCAT master library for one master instance: it sets the instance up in one
 * of several run modes, tears it down again, and forwards configuration, state and slave queries
 * to the native calls. InitMaster picks the mode from which parameter objects are non-null,
 * records each layer it starts as a flag in m_tRunMode, and stores the instance id in
 * m_dwMasterInstanceId, which every later wrapper passes to native code. DeinitMaster reads those
 * flags to undo the layers in a fixed order and then clears them. The RAS client and mailbox
 * gateway client layers are shared across objects through connection counters. The performance
 * meter methods do nothing until PerfMeasInit has created the descriptor in m_pTscMeasDesc.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security.Permissions;
using System.IO;
using EcMasterDotNet.InternalTypes;
using System.Runtime.ExceptionServices;

#region EcMasterDotNet

namespace EcMasterDotNet
{
    public partial class CEcMasterDotNet : IDisposable
    {
        #region public wrapped methods of CEcWrapper-lib

        /// <summary>
        /// Reads the input process variable entries of one slave. A managed buffer sized for
        /// wNumOfVarsToRead native entries is pinned, filled by native code, then walked entry by
        /// entry and converted to the public type. For example, if 4 entries are requested and
        /// native reports 3, the buffer holds 4 entries but the returned array has 3.
        /// </summary>
        public ECError GetSlaveInpVarInfoEx(bool bFixedAddress, ushort wSlaveAddress, ushort wNumOfVarsToRead, out DN_EC_T_PROCESS_VAR_INFO_EX[] pSlaveProcVarInfoEntries, out ushort pwReadEntries)
        {
            // Out parameters must be assigned on every path, so they start as null and 0 and keep
            // those values unless the native call succeeds.
            pSlaveProcVarInfoEntries = null;
            pwReadEntries = 0;
            ushort _pwReadEntries = 0;
            // The native struct size serves both to size the buffer and as the stride when
            // ecGetObjectByIdx locates each entry.
            uint sizeInBytes = (uint)Marshal.SizeOf(typeof(SDN_EC_T_PROCESS_VAR_INFO_EX));
            byte[] pbyEntriesBuffer = new byte[sizeInBytes * wNumOfVarsToRead];
            // The buffer is pinned so the garbage collector cannot move it while native code
            // writes into it through the raw pointer. The handle must be freed once the entries
            // have been copied out.
            GCHandle pinnedArray = GCHandle.Alloc(pbyEntriesBuffer, GCHandleType.Pinned);
            IntPtr pSlaveProcVarInfoEntries_ptr = pinnedArray.AddrOfPinnedObject();

            // Native code writes up to wNumOfVarsToRead entries and reports the number it actually
            // wrote in _pwReadEntries.
            ECError _eRes = (ECError)CEcWrapper.ecGetSlaveInpVarInfoEx(m_dwMasterInstanceId, bFixedAddress, wSlaveAddress, wNumOfVarsToRead, pSlaveProcVarInfoEntries_ptr, ref _pwReadEntries);
           
            if (ECError.EC_NOERROR == _eRes)
            {
                // The array is sized to the count native code reported, not to the count
                // requested.
                pSlaveProcVarInfoEntries = new DN_EC_T_PROCESS_VAR_INFO_EX[_pwReadEntries];
                for(uint uiWrkIndex = 0; uiWrkIndex < _pwReadEntries; uiWrkIndex++)
                {
                    IntPtr pStruct = IntPtr.Zero;
                    // Computes the address of entry uiWrkIndex inside the pinned buffer, using
                    // sizeInBytes as the stride.
                    CEcWrapper.ecGetObjectByIdx(pSlaveProcVarInfoEntries_ptr, uiWrkIndex, sizeInBytes, ref pStruct);

                    // PtrToStructure copies the native layout into the SDN struct, and Conv maps
                    // that struct to the public DN type.
                    pSlaveProcVarInfoEntries[uiWrkIndex] = (DN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(Marshal.PtrToStructure(pStruct, typeof(SDN_EC_T_PROCESS_VAR_INFO_EX)));
                }
                pwReadEntries = _pwReadEntries;
            }
	        // The pin is released on both the success and the error path.
	        pinnedArray.Free();
        	return _eRes; 
        }

        /// <summary>
        /// Same flow as GetSlaveInpVarInfoEx: pin a buffer, let native code fill it, and convert
        /// each reported entry. Here it reads the output process variables.
        /// </summary>
        public ECError GetSlaveOutpVarInfoEx(bool bFixedAddress, ushort wSlaveAddress, ushort wNumOfVarsToRead, out DN_EC_T_PROCESS_VAR_INFO_EX[] pSlaveProcVarInfoEntries, out ushort pwReadEntries)
        {
            pSlaveProcVarInfoEntries = null;
            pwReadEntries = 0;
            ushort _pwReadEntries = 0;
            uint sizeInBytes = (uint)Marshal.SizeOf(typeof(SDN_EC_T_PROCESS_VAR_INFO_EX));
            byte[] pbyEntriesBuffer = new byte[sizeInBytes * wNumOfVarsToRead];
            GCHandle pinnedArray = GCHandle.Alloc(pbyEntriesBuffer, GCHandleType.Pinned);
            IntPtr pSlaveProcVarInfoEntries_ptr = pinnedArray.AddrOfPinnedObject();

            // Only the native call differs from the input variant. The out values again stay null
            // and 0 unless the call succeeds.
            ECError _eRes = (ECError)CEcWrapper.ecGetSlaveOutpVarInfoEx(m_dwMasterInstanceId, bFixedAddress, wSlaveAddress, wNumOfVarsToRead, pSlaveProcVarInfoEntries_ptr, ref _pwReadEntries);
            if (ECError.EC_NOERROR == _eRes)
            {
                pSlaveProcVarInfoEntries = new DN_EC_T_PROCESS_VAR_INFO_EX[_pwReadEntries];
                for (uint uiWrkIndex = 0; uiWrkIndex < _pwReadEntries; uiWrkIndex++)
                {
                    IntPtr pStruct = IntPtr.Zero;
                    CEcWrapper.ecGetObjectByIdx(pSlaveProcVarInfoEntries_ptr, uiWrkIndex, sizeInBytes, ref pStruct);

                    pSlaveProcVarInfoEntries[uiWrkIndex] = (DN_EC_T_PROCESS_VAR_INFO_EX)CEcWrapperTypes.Conv(Marshal.PtrToStructure(pStruct, typeof(SDN_EC_T_PROCESS_VAR_INFO_EX)));
                }
                pwReadEntries = _pwReadEntries;
            }
	        pinnedArray.Free();
	        return _eRes;             
        }

        #endregion

        #region master/RAS Setup code

        /// <summary>
        /// Returns the directory of the executing assembly with exactly one trailing separator. For
        /// example, C:\app\lib.dll becomes C:\app\. If GetDirectoryName yields null, null is
        /// returned unchanged.
        /// </summary>
        private static string GetInstallDir()
        {
            string installDir = Assembly.GetExecutingAssembly().Location;
            installDir = Path.GetDirectoryName(installDir);
            if (null != installDir)
                installDir = installDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;  // append path separator if it does not exist
            return installDir;
        }

        /// <summary>
        /// Chooses the mode from the first non-null parameter object. With oInitMaster it sets up a
        /// local master, optionally with a RAS server and a mailbox gateway server. Otherwise
        /// oRasParms selects a RAS client and oMbxGatewayParms a mailbox gateway client. With all
        /// three null, only a master instance is created. The first failing step's error is
        /// returned.
        /// </summary>
        public ECError InitMaster(uint dwMasterInstanceId, DN_EC_T_INIT_MASTER_PARMS oInitMaster, DN_EC_T_INITRASPARAMS oRasParms, DN_EC_T_INIT_MBXGATEWAY_PARMS oMbxGatewayParms, bool bUseAuxClock)
        {
            // target to folder where EcMaster driver-installer MSI has put AtemRASSrv.dll and AtemEeprom.dll, RtxLibApi.dll
            CEcWrapper.ecSetInstallDir(GetInstallDir());

            ECError dwRes;

            // Any mode left over from an earlier call is torn down first, so the new flags do not
            // stack on old ones.
            if (0 != m_tRunMode)
                DeinitMaster();

            if (null != oInitMaster)
            {
                // Each flag is set before its layer is started, so DeinitMaster knows which layers
                // to undo.
                m_tRunMode |= EcRunMode.Local;

                /* init RAS server if requested */
                if (null != oRasParms)
                {
                    m_tRunMode |= EcRunMode.RasServer;

                    // The RAS server starts before the master instance exists. If it fails,
                    // nothing else is created.
                    dwRes = RasSrvStart(oRasParms);
                    if (ECError.EC_NOERROR != dwRes)
                        return dwRes;
                }

                /* create a master instance */
                uint dwInst = 0;
                m_dwMasterInstanceId = dwMasterInstanceId;
                // The requested id goes in, and native code returns the id to use in dwInst.
                dwRes = (ECError)CEcWrapper.ecInit(m_dwMasterInstanceId, false, ref dwInst);
                if (ECError.EC_NOERROR != dwRes)
                    return dwRes;

                // All later calls use the id chosen by native code, not the one the caller passed.
                m_dwMasterInstanceId = dwInst;

                /* set event in order to notify the master when this context is "left" */
                if (IsRunModeEnabled(EcRunMode.Local))
                {
					// The auxiliary clock is set up only when the caller asks for it. Otherwise
					// m_pvTimingEvent stays zero and teardown skips the clock.
					if (bUseAuxClock)
					{
						/* init auxclock module, adjust clock to new sysclock frequency */
						UInt32 ClkModule = 0;
						UInt32 FrequencySet = oInitMaster.dwBusCycleTimeUsec;
						// The clamp to 10 caps the rate at 100000 and also prevents dividing by
						// zero when the cycle time is 0.
						if (FrequencySet < 10)
						{
							FrequencySet = 10;
						}
						// The event is kept in a field so DeinitMaster can deinit the clock and
						// delete the event later.
						m_pvTimingEvent = CEcWrapper.ecOsCreateEvent();
						if (IntPtr.Zero == m_pvTimingEvent)
						{
							// On failure the steps completed so far are undone in reverse: the
							// instance is released, the RAS server is stopped if started, and all
							// mode flags are cleared.
							CEcWrapper.ecOsDbgMsg("ERROR: insufficient memory to create timing event!\n");
							CEcWrapper.ecDone(m_dwMasterInstanceId);
							if (IsRunModeEnabled(EcRunMode.RasServer))
								RasSrvStop(3000);
							m_tRunMode = 0;
							return ECError.EC_NOMEMORY;
						}
						// Clock module 0 is set to the computed rate and signals m_pvTimingEvent.
						ECError eErr = (ECError)CEcWrapper.ecOsAuxClkInit(ClkModule, (1000000u / FrequencySet), m_pvTimingEvent);
						if (ECError.EC_NOERROR != eErr)
						{
							CEcWrapper.ecOsDbgMsg("ERROR at auxiliary clock initialization!\n");
							// The event is deleted and the field zeroed so that no later teardown
							// touches it again.
							CEcWrapper.ecOsDeleteEvent(m_pvTimingEvent);
							m_pvTimingEvent = IntPtr.Zero;
							CEcWrapper.ecDone(m_dwMasterInstanceId);
							if (IsRunModeEnabled(EcRunMode.RasServer))
								RasSrvStop(3000);
							m_tRunMode = 0;
							return eErr;
						}
					}
                }
                /* get SDouble type up to dll border */
                SDN_EC_T_INIT_MASTER_PARMS NInitWrkMst = (SDN_EC_T_INIT_MASTER_PARMS)CEcWrapperTypes.Conv(oInitMaster);

                /* create function pointer in the file process context and provide it to internal io package */
                IntPtr pvMyNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(this.m_pfNativDbgMsgEvent);
                // Replaces the log callback with a native pointer to the m_pfNativDbgMsgEvent
                // delegate. Holding the delegate in a field keeps it reachable for as long as this
                // object lives.
                NInitWrkMst.pfLogMsgCallBack = pvMyNativDbgMsgEvent;

                // The converted parameters are passed by ref. A failure here is returned as is.
                dwRes = (ECError)CEcWrapper.ecInitMaster2(m_dwMasterInstanceId, ref NInitWrkMst);
                if (ECError.EC_NOERROR == dwRes)
                {
                    /* init mbox gateway server if requested */
                    if (null != oMbxGatewayParms)
                    {
                        // The mailbox gateway server is started only after the master has been
                        // initialised successfully.
                        m_tRunMode |= EcRunMode.MbxGatewaySrv;

                        ECError eErr = MbxGatewaySrvStart(oMbxGatewayParms);
                        if (ECError.EC_NOERROR != eErr)
                        {
                            // Undoes the setup in reverse order of creation: master, then
                            // auxiliary clock and event, then RAS server, then the instance
                            // itself. Finally the flags are cleared.
                            CEcWrapper.ecDeinitMaster(m_dwMasterInstanceId);
                            if (IntPtr.Zero != m_pvTimingEvent)
                            {
                                CEcWrapper.ecOsAuxClkDeinit();
                                CEcWrapper.ecOsDeleteEvent(m_pvTimingEvent);
                                m_pvTimingEvent = IntPtr.Zero;
                            }
                            if (IsRunModeEnabled(EcRunMode.RasServer))
                                RasSrvStop(3000);
                            CEcWrapper.ecDone(m_dwMasterInstanceId);
                            m_tRunMode = 0;
                            return eErr;
                        }

                    }
                }
                // Returns the result of ecInitMaster2, or success if the gateway server also
                // started.
                return dwRes;
            }
            else if (null != oRasParms)
            {
                // RAS client mode is reached only when oInitMaster is null and oRasParms is not.
                m_tRunMode |= EcRunMode.RasClient;

                /* init RAS client */
                m_dwMasterInstanceId = dwMasterInstanceId;
                // The RAS client layer is shared and counted. Only the first connection
                // initialises it, and DeinitMaster closes it when the last one goes away. The
                // counter is taken back when initialisation fails.
                if (m_dwRasConnectionCounter++ == 0)
                {
                    // Only the first RAS connection fills these client parameters. Later
                    // connections reuse the already initialised client layer.
                    SDN_ATEMRAS_T_CLNTPARMS tClntParms = new SDN_ATEMRAS_T_CLNTPARMS();

                    IntPtr pvMyNativRasEvent = Marshal.GetFunctionPointerForDelegate(this.m_pfNativRasEvent);

                    // The keep-alive trigger, stack size and priority are fixed values. The only
                    // caller-supplied field is the log level.
                    tClntParms.dwKeepAliveTrigger = 100;
                    tClntParms.dwAdmStackSize = 4 * 1024;
                    tClntParms.dwAdmPrio = 1;
                    // RAS notifications are routed to the m_pfNativRasEvent delegate, with no
                    // context pointer.
                    tClntParms.pfNotification = pvMyNativRasEvent;
                    tClntParms.pvNotifCtxt = IntPtr.Zero;
                    IntPtr pvMyNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(this.m_pfNativDbgMsgEvent);
                    tClntParms.pfLogMsgCallBack = pvMyNativDbgMsgEvent;
                    tClntParms.dwLogLevel = (uint)(oRasParms.dwLogLevel );

                    dwRes = (ECError)CEcWrapper.ecRasClntInit(ref tClntParms, false);
                    if (ECError.EC_NOERROR != dwRes)
                    {
                        // Taking the counter back means the next connection attempt runs the
                        // client initialisation again.
                        m_dwRasConnectionCounter--;
                        return dwRes;
                    }
                }

                /* create a master instance */
                uint dwInst = 0;
                m_dwMasterInstanceId = dwMasterInstanceId;
                // Unlike the local master branch, ecInit is called here with true.
                dwRes = (ECError)CEcWrapper.ecInit(m_dwMasterInstanceId, true, ref dwInst);
                if (ECError.EC_NOERROR != dwRes)
                {
                    return dwRes;
                }
                m_dwMasterInstanceId = dwInst;

                // The connection is added last, and its result becomes the result of InitMaster.
                return RasClntAddConnection(oRasParms);
            }
            else if (null != oMbxGatewayParms)
            {
                // Mailbox gateway client mode is reached only when both oInitMaster and oRasParms
                // are null.
                m_tRunMode |= EcRunMode.MbxGateway;

                /* init Mbx Gateway client */
                m_dwMasterInstanceId = dwMasterInstanceId;
                // Uses the same counting as the RAS client. Only the first connection initialises
                // the shared gateway client layer.
                if (m_dwMbxGatewayConnectionCounter++ == 0)
                {
                    SDN_EC_T_MBX_GATEWAY_CLNT_PARMS tMbxGwClntParms = new SDN_EC_T_MBX_GATEWAY_CLNT_PARMS();

                    /* create function pointer in the file process context and provide it to internal package */
                    IntPtr pvMyNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(this.m_pfNativDbgMsgEvent);
                    tMbxGwClntParms.pfLogMsgCallBack = pvMyNativDbgMsgEvent;
                    tMbxGwClntParms.dwLogLevel = (uint)(oMbxGatewayParms.dwLogLevel);

                    dwRes = (ECError)CEcWrapper.ecMbxGatewayClntInit(ref tMbxGwClntParms);
                    if (ECError.EC_NOERROR != dwRes)
                    {
                        // The count is restored so that a later call retries the gateway client
                        // initialisation.
                        m_dwMbxGatewayConnectionCounter--;
                        return dwRes;
                    }
                }

                /* create a master instance */
                uint dwInst = 0;
                m_dwMasterInstanceId = dwMasterInstanceId;
                // This mode uses ecInit2, which takes two flags (false, true) instead of the
                // single flag that ecInit takes.
                dwRes = (ECError)CEcWrapper.ecInit2(m_dwMasterInstanceId, false, true, ref dwInst);
                if (ECError.EC_NOERROR != dwRes)
                {
                    return dwRes;
                }
                m_dwMasterInstanceId = dwInst;

                // The gateway connection is added last, and its result is returned.
                return MbxGatewayClntAddConnection(oMbxGatewayParms);
            }
            else
            {
                /* create a master instance */
                uint dwInst = 0;
                // With no parameter objects, no run mode flag is set. DeinitMaster then only calls
                // ecDone for this instance.
                m_dwMasterInstanceId = dwMasterInstanceId;
                dwRes = (ECError)CEcWrapper.ecInit(m_dwMasterInstanceId, true, ref dwInst);
                if (ECError.EC_NOERROR != dwRes)
                {
                    return dwRes;
                }
                m_dwMasterInstanceId = dwInst;
            }
            return ECError.EC_NOERROR;
        }


        /// <summary>
        /// Tears the layers down in this order: RAS client connection, mailbox gateway client
        /// connection, mailbox gateway server, local master with its auxiliary clock, then RAS
        /// server. After that it releases the instance and clears the flags. A failed remove or
        /// stop returns at once and leaves m_tRunMode unchanged.
        /// </summary>
        public ECError DeinitMaster()
        {
            ECError dwRetVal = ECError.EC_NOERROR;
            /* RAS is it a client shift down we need to close our TCP/IP connection */
            if (IsRunModeEnabled(EcRunMode.RasClient))
            {
                // A failed removal returns before the counter is decremented.
                dwRetVal = RasClntRemoveConnection(2000);
                if (ECError.EC_NOERROR != dwRetVal)
                    return dwRetVal;
                // The greater-than-zero check keeps the unsigned counter from wrapping below zero.
                if (m_dwRasConnectionCounter > 0)
                {
                    m_dwRasConnectionCounter--;
                    if (0 == m_dwRasConnectionCounter)
                    {
                        // The shared client layer is closed only when the last connection is gone.
                        CEcWrapper.ecRasClntClose(2000);
                    }
                }
            }

            /* Mbx Gateway is it a client shift down we need to close our TCP/IP connection */
            if (IsRunModeEnabled(EcRunMode.MbxGateway))
            {
                // Mirrors the RAS client teardown for the mailbox gateway client and its counter.
                dwRetVal = MbxGatewayClntRemoveConnection();
                if (ECError.EC_NOERROR != dwRetVal)
                    return dwRetVal;
                if (m_dwMbxGatewayConnectionCounter > 0)
                {
                    m_dwMbxGatewayConnectionCounter--;
                    if (0 == m_dwMbxGatewayConnectionCounter)
                    {
                        // The gateway client layer is deinitialised only when the last connection
                        // is removed.
                        CEcWrapper.ecMbxGatewayClntDeinit(2000);
                    }
                }
            }

            /* Mbx Gateway is it a server we need to shut it down at first*/
            if (IsRunModeEnabled(EcRunMode.MbxGatewaySrv))
            {
                // The gateway server is stopped before the master it serves is deinitialised.
                dwRetVal = MbxGatewaySrvStop(3000);
                if (ECError.EC_NOERROR != dwRetVal)
                    return dwRetVal;
            }

            /* kill the auxiliary clock module if allocated */
            if (IsRunModeEnabled(EcRunMode.Local))
            {
                // This result is kept but not checked. Clock cleanup and the later steps still
                // run.
                dwRetVal = (ECError)CEcWrapper.ecDeinitMaster(m_dwMasterInstanceId);

                if (IntPtr.Zero != m_pvTimingEvent)
                {
                    // The clock is stopped before the event it signals is deleted, which is the
                    // reverse of the setup order.
                    CEcWrapper.ecOsAuxClkDeinit();
                    CEcWrapper.ecOsDeleteEvent(m_pvTimingEvent);
                    m_pvTimingEvent = IntPtr.Zero;
                }
            }

            /* RAS is it a server we need to shut it down at least detach our TCP/IP-Port */
            if (IsRunModeEnabled(EcRunMode.RasServer))
            {
                // On success, RasSrvStop's result replaces the one stored from ecDeinitMaster.
                dwRetVal = RasSrvStop(3000);
                if (ECError.EC_NOERROR != dwRetVal)
                    return dwRetVal;
            }
            // This line is reached only when no remove or stop step returned early.
            CEcWrapper.ecDone(m_dwMasterInstanceId);
            m_tRunMode = 0;
            return dwRetVal;
        }

        #endregion

        #region mini performance meter functions

        /* Init an array for mesaure desriptors. Main Idea to easy messure blocks by code */
        public void PerfMeasInit(UInt64 dwlFreqSet, uint dwNumMeas)
        {
            // Calling init again while a descriptor exists does nothing, so new frequency and
            // count arguments are ignored until PerfMeasDeinit runs.
            if (IntPtr.Zero != m_pTscMeasDesc)
            {
                /* nothing to do already created*/
                return;
            }
            // Native code stores the new descriptor in m_pTscMeasDesc through the ref argument.
            CEcWrapper.ecPerfMeasInit(ref m_pTscMeasDesc, dwlFreqSet, dwNumMeas);
        }

        public void PerfMeasDeinit()
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                /* nothing to do already destroyed */
                return;
            }
            CEcWrapper.ecPerfMeasDeinit(m_pTscMeasDesc);
            // Zeroing the field turns the other meter calls back into no-ops and lets PerfMeasInit
            // create a new descriptor.
            m_pTscMeasDesc = IntPtr.Zero;
        }

        /* Increments reference counter to TSC module if off. Turns interrupt control on if off set flag to counting */
        public void PerfMeasEnable()
        {
            // Like every meter method below, this returns silently when no descriptor exists.
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            CEcWrapper.ecPerfMeasEnable(m_pTscMeasDesc);
        }

        /* Starts time measurement for block defined by index. Reads timestamp counter (TSC) to determine the block's start time.
           @param index Index (id) for which start should be taken. */
        public void PerfMeasStart(uint dwIndex)
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // Records the start timestamp for block dwIndex.
            CEcWrapper.ecPerfMeasStart(m_pTscMeasDesc, dwIndex);
        }

        /* Stops time measurement for block defined by index. Reads timestamp counter (TSC) to determine the block's stop time.
           Updates measurement descriptor.
           @param index Index (id) for which measurement should be stopped. */
        public void PerfMeasEnd(uint dwIndex)
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // Pairs with PerfMeasStart for the same dwIndex.
            CEcWrapper.ecPerfMeasEnd(m_pTscMeasDesc, dwIndex);
        }

        /* Resets measurement counter for block defined by index */
        public void PerfMeasReset(uint dwIndex)
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // Clears the measurement data of block dwIndex only.
            CEcWrapper.ecPerfMeasReset(m_pTscMeasDesc, dwIndex);
        }

        /* Decrements usage counter (of all users). Restores IRQ controller isr enable state at last mini performance meter user */
        public void PerfMeasDisable()
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // Passes the shared descriptor to native code to drop this user of the meter.
            CEcWrapper.ecPerfMeasDisable(m_pTscMeasDesc);
        }

        /* Processes time measurement data and logs to system. Use only with the OS Version without debugger running.
        If debugger interface is used use "ecPerfMeasShowDbgMsg" the will not capture by kernel debugger.
        Show only indices (block id's) ,so if m_paMeas[i].dwCnt != 0. Outputs data in PerformanceQueryCounter performance counter cycles.  */
        public void PerfMeasShow(uint dwIndex, String[] aszMeasCaption)
        {
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // The captions array is handed unchanged to native code together with the index.
            CEcWrapper.ecPerfMeasShow(m_pTscMeasDesc, dwIndex, aszMeasCaption);
        }

        /* Only for test purposes ,irq shall be nested and disabled by target system driver,
           set back to 1 asap users finished */
        public void PerfMeasSetIrqCtlEnabled(bool bEnabled)
        {
            // The descriptor is checked here even though the native call does not take it, so this
            // has no effect before PerfMeasInit.
            if (IntPtr.Zero == m_pTscMeasDesc)
            {
                return;
            }
            // The setting is passed straight to native code.
            CEcWrapper.ecPerfMeasSetIrqCtlEnabled(bEnabled);
        }

        #endregion

        #region public wrapped methods

        /// <summary>
        /// Each wrapper below follows one pattern: every argument passes through
        /// CEcWrapperTypes.Conv, the native call gets m_dwMasterInstanceId, and the native result
        /// is mapped with ConvResAsError or ConvRes.
        /// </summary>
        public ECError SetMasterParms(DN_EC_T_INIT_MASTER_PARMS pParms)
        {
            SDN_EC_T_INIT_MASTER_PARMS _pParms = (SDN_EC_T_INIT_MASTER_PARMS)CEcWrapperTypes.Conv(pParms);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetMasterParms(m_dwMasterInstanceId, _pParms));
            return _dwRes;
        }

        /// <summary>
        /// Requests the redundancy state; the request is forwarded as the converted bool.
        /// </summary>
        public ECError SetMasterRedStateReq(bool bActive)
        {
            bool _bActive = (bool)CEcWrapperTypes.Conv(bActive);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetMasterRedStateReq(m_dwMasterInstanceId, _bActive));
            return _dwRes;
        }

        public ECError GetMasterRedState(ref bool pbActive)
        {
            // The caller's value is passed in, and the native result is assigned back to pbActive.
            bool _pbActive = (bool)CEcWrapperTypes.Conv(pbActive);
            // Native code may overwrite the copy, and the copy is written back to the caller.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMasterRedState(m_dwMasterInstanceId, ref _pbActive));
            pbActive = _pbActive;
            return _dwRes;
        }

        public IntPtr GetMasterRedProcessImageInputPtr()
        {
            // The native pointer is returned without any check. A caller that dereferences it
            // depends on native code returning a valid address.
            IntPtr _pdwRes = (IntPtr)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetMasterRedProcessImageInputPtr(m_dwMasterInstanceId));
            return _pdwRes;
        }

        public IntPtr GetMasterRedProcessImageOutputPtr()
        {
            // Same as the input pointer, but for the output process image.
            IntPtr _pdwRes = (IntPtr)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetMasterRedProcessImageOutputPtr(m_dwMasterInstanceId));
            return _pdwRes;
        }

        public ECError ScanBus(UInt32 dwTimeout)
        {
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            // The timeout is passed on as given.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecScanBus(m_dwMasterInstanceId, _dwTimeout));
            return _dwRes;
        }

        public ECError RescueScan(UInt32 dwTimeout)
        {
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            // Same single-timeout pattern as ScanBus.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecRescueScan(m_dwMasterInstanceId, _dwTimeout));
            return _dwRes;
        }

        public ECError GetMasterInfo(DN_EC_T_MASTER_INFO pMasterInfo)
        {
            SDN_EC_T_MASTER_INFO _pMasterInfo = (SDN_EC_T_MASTER_INFO)CEcWrapperTypes.Conv(pMasterInfo);
            // The converted struct is passed by value. No converted data is copied back into
            // pMasterInfo.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetMasterInfo(m_dwMasterInstanceId, _pMasterInfo));
            return _dwRes;
        }

        /// <summary>
        /// The length is passed separately and is not derived from the array, so it comes entirely
        /// from the caller.
        /// </summary>
        public ECError ConfigureMaster(DN_EC_T_CNF_TYPE eCnfType, byte[] pbyCnfData, UInt32 dwCnfDataLen)
        {
            DN_EC_T_CNF_TYPE _eCnfType = (DN_EC_T_CNF_TYPE)CEcWrapperTypes.Conv(eCnfType);
            byte[] _pbyCnfData = (byte[])CEcWrapperTypes.Conv(pbyCnfData);
            UInt32 _dwCnfDataLen = (UInt32)CEcWrapperTypes.Conv(dwCnfDataLen);
            // Forwards the configuration type, data and length to ecConfigureMaster.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigureMaster(m_dwMasterInstanceId, _eCnfType, _pbyCnfData, _dwCnfDataLen));
            return _dwRes;
        }

        /// <summary>
        /// Takes the same arguments as ConfigureMaster but calls ecConfigLoad instead.
        /// </summary>
        public ECError ConfigLoad(DN_EC_T_CNF_TYPE eCnfType, byte[] pbyCnfData, UInt32 dwCnfDataLen)
        {
            DN_EC_T_CNF_TYPE _eCnfType = (DN_EC_T_CNF_TYPE)CEcWrapperTypes.Conv(eCnfType);
            byte[] _pbyCnfData = (byte[])CEcWrapperTypes.Conv(pbyCnfData);
            UInt32 _dwCnfDataLen = (UInt32)CEcWrapperTypes.Conv(dwCnfDataLen);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigLoad(m_dwMasterInstanceId, _eCnfType, _pbyCnfData, _dwCnfDataLen));
            return _dwRes;
        }

        /// <summary>
        /// Excludes the slave with the given physical address from the configuration.
        /// </summary>
        public ECError ConfigExcludeSlave(UInt16 wPhysAddress)
        {
            UInt16 _wPhysAddress = (UInt16)CEcWrapperTypes.Conv(wPhysAddress);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigExcludeSlave(m_dwMasterInstanceId, _wPhysAddress));
            return _dwRes;
        }

        /// <summary>
        /// Counterpart of ConfigExcludeSlave for the same physical address.
        /// </summary>
        public ECError ConfigIncludeSlave(UInt16 wPhysAddress)
        {
            UInt16 _wPhysAddress = (UInt16)CEcWrapperTypes.Conv(wPhysAddress);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigIncludeSlave(m_dwMasterInstanceId, _wPhysAddress));
            return _dwRes;
        }

        /// <summary>
        /// The slave, the previous slave and its port are converted and forwarded in that order.
        /// </summary>
        public ECError ConfigSetPreviousPort(UInt16 wPhysAddress, UInt16 wPhysAddressPrev, UInt16 wPortPrev)
        {
            UInt16 _wPhysAddress = (UInt16)CEcWrapperTypes.Conv(wPhysAddress);
            UInt16 _wPhysAddressPrev = (UInt16)CEcWrapperTypes.Conv(wPhysAddressPrev);
            UInt16 _wPortPrev = (UInt16)CEcWrapperTypes.Conv(wPortPrev);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigSetPreviousPort(m_dwMasterInstanceId, _wPhysAddress, _wPhysAddressPrev, _wPortPrev));
            return _dwRes;
        }

        /// <summary>
        /// The head and tail address and port pairs are forwarded in the order they appear in the
        /// signature.
        /// </summary>
        public ECError ConfigAddJunctionRedundancyConnection(UInt16 wHeadPhysAddress, UInt16 wHeadRedPort, UInt16 wTailPhysAddress, UInt16 wTailRedPort)
        {
            UInt16 _wHeadPhysAddress = (UInt16)CEcWrapperTypes.Conv(wHeadPhysAddress);
            UInt16 _wHeadRedPort = (UInt16)CEcWrapperTypes.Conv(wHeadRedPort);
            UInt16 _wTailPhysAddress = (UInt16)CEcWrapperTypes.Conv(wTailPhysAddress);
            UInt16 _wTailRedPort = (UInt16)CEcWrapperTypes.Conv(wTailRedPort);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigAddJunctionRedundancyConnection(m_dwMasterInstanceId, _wHeadPhysAddress, _wHeadRedPort, _wTailPhysAddress, _wTailRedPort));
            return _dwRes;
        }


        /// <summary>
        /// Takes no arguments besides the instance id.
        /// </summary>
        public ECError ConfigApply()
        {
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigApply(m_dwMasterInstanceId));
            return _dwRes;
        }

        /// <summary>
        /// The reset flag and timeout are forwarded unchanged.
        /// </summary>
        public ECError ConfigExtend(bool bResetConfig, UInt32 dwTimeout)
        {
            bool _bResetConfig = (bool)CEcWrapperTypes.Conv(bResetConfig);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecConfigExtend(m_dwMasterInstanceId, _bResetConfig, _dwTimeout));
            return _dwRes;
        }

        /// <summary>
        /// The timeout comes before the requested state, matching the native call.
        /// </summary>
        public ECError SetMasterState(UInt32 dwTimeout, DN_EC_T_STATE eReqState)
        {
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            DN_EC_T_STATE _eReqState = (DN_EC_T_STATE)CEcWrapperTypes.Conv(eReqState);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetMasterState(m_dwMasterInstanceId, _dwTimeout, _eReqState));
            return _dwRes;
        }

        /// <summary>
        /// The state is returned directly, so there is no error code to check.
        /// </summary>
        public DN_EC_T_STATE GetMasterState()
        {
            DN_EC_T_STATE _eRes = (DN_EC_T_STATE)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetMasterState(m_dwMasterInstanceId));
            return _eRes;
        }

        /// <summary>
        /// Start and Stop differ only in the native call they make.
        /// </summary>
        public ECError Start(UInt32 dwTimeout)
        {
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecStart(m_dwMasterInstanceId, _dwTimeout));
            return _dwRes;
        }

        public ECError Stop(UInt32 dwTimeout)
        {
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecStop(m_dwMasterInstanceId, _dwTimeout));
            return _dwRes;
        }

        /// <summary>
        /// Returns the native slave id directly, with no ECError.
        /// </summary>
        public uint GetSlaveId(UInt16 wStationAddress)
        {
            UInt16 _wStationAddress = (UInt16)CEcWrapperTypes.Conv(wStationAddress);
            uint _eRes = (uint)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetSlaveId(m_dwMasterInstanceId, _wStationAddress));
            return _eRes;
        }

        /// <summary>
        /// The out value is zeroed first so it can be converted and passed to native code by ref.
        /// </summary>
        public ECError GetSlaveFixedAddr(uint dwSlaveId, out ushort pwFixedAddr)
        {
            uint _dwSlaveId = (uint)CEcWrapperTypes.Conv(dwSlaveId);
            pwFixedAddr = 0;
            ushort _pwFixedAddr = (ushort)CEcWrapperTypes.Conv(pwFixedAddr);
            // Native code writes the fixed address into the local copy, which is then assigned to
            // the out parameter.
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetSlaveFixedAddr(m_dwMasterInstanceId, _dwSlaveId, ref _pwFixedAddr));
            pwFixedAddr = _pwFixedAddr;
            return _dwRes;
        }

        /// <summary>
        /// Same as GetSlaveId but looks up the slave by its auto-increment position.
        /// </summary>
        public uint GetSlaveIdAtPosition(UInt16 wAutoIncAddress)
        {
            UInt16 _wAutoIncAddress = (UInt16)CEcWrapperTypes.Conv(wAutoIncAddress);
            uint _eRes = (uint)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetSlaveIdAtPosition(m_dwMasterInstanceId, _wAutoIncAddress));
            return _eRes;
        }

        /// <summary>
        /// Returns a bool instead of an ECError. A fresh object is converted to the native struct,
        /// filled by ref, then converted back into pSlaveProp.
        /// </summary>
        public bool GetSlaveProp(uint dwSlaveId, out DN_EC_T_SLAVE_PROP pSlaveProp)
        {
            UInt32 _dwSlaveId = (UInt32)CEcWrapperTypes.Conv(dwSlaveId);
            pSlaveProp = new DN_EC_T_SLAVE_PROP();
            SDN_EC_T_SLAVE_PROP _pSlaveProp = (SDN_EC_T_SLAVE_PROP)CEcWrapperTypes.Conv(pSlaveProp);
            bool _eRes = (bool)CEcWrapperTypes.ConvRes(CEcWrapper.ecGetSlaveProp(m_dwMasterInstanceId, _dwSlaveId, ref _pSlaveProp));
            pSlaveProp = (DN_EC_T_SLAVE_PROP)CEcWrapperTypes.Conv(_pSlaveProp);
            return _eRes;
        }

        /// <summary>
        /// Because the parameter is ref, the caller's value is passed in and replaced by whatever
        /// native code writes.
        /// </summary>
        public ECError GetSlavePortState(uint dwSlaveId, ref ushort pwPortState)
        {
            uint _dwSlaveId = (uint)CEcWrapperTypes.Conv(dwSlaveId);
            ushort _pwPortState = (ushort)CEcWrapperTypes.Conv(pwPortState);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetSlavePortState(m_dwMasterInstanceId, _dwSlaveId, ref _pwPortState));
            pwPortState = _pwPortState;
            return _dwRes;
        }

        /// <summary>
        /// Both out values are zeroed so they can be passed to native code by ref, then copied
        /// back.
        /// </summary>
        public ECError GetSlaveState(uint dwSlaveId, out UInt16 pwCurrDevState, out UInt16 pwReqDevState)
        {
            UInt32 _dwSlaveId = (UInt32)CEcWrapperTypes.Conv(dwSlaveId);
            pwCurrDevState = 0;
            UInt16 _pwCurrDevState = (UInt16)CEcWrapperTypes.Conv(pwCurrDevState);
            pwReqDevState = 0;
            UInt16 _pwReqDevState = (UInt16)CEcWrapperTypes.Conv(pwReqDevState);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecGetSlaveState(m_dwMasterInstanceId, _dwSlaveId, ref _pwCurrDevState, ref _pwReqDevState));
            pwReqDevState = _pwReqDevState;
            pwCurrDevState = _pwCurrDevState;
            return _dwRes;
        }

        /// <summary>
        /// The requested state and timeout are forwarded together in a single native call.
        /// </summary>
        public ECError SetSlaveState(uint dwSlaveId, UInt16 wNewReqDevState, UInt32 dwTimeout)
        {
            uint _dwSlaveId = (uint)CEcWrapperTypes.Conv(dwSlaveId);
            UInt16 _wNewReqDevState = (UInt16)CEcWrapperTypes.Conv(wNewReqDevState);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecSetSlaveState(m_dwMasterInstanceId, _dwSlaveId, _wNewReqDevState, _dwTimeout));
            return _dwRes;
        }

        /// <summary>
        /// The data buffer and wLen are passed separately, so the length is not checked against the
        /// array.
        /// </summary>
        public ECError TferSingleRawCmd(byte byCmd, uint dwMemoryAddress, byte[] pbyData, UInt16 wLen, UInt32 dwTimeout)
        {
            byte _byCmd = (byte)CEcWrapperTypes.Conv(byCmd);
            uint _dwMemoryAddress = (uint)CEcWrapperTypes.Conv(dwMemoryAddress);
            byte[] _pbyData = (byte[])CEcWrapperTypes.Conv(pbyData);
            UInt16 _wLen = (UInt16)CEcWrapperTypes.Conv(wLen);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecTferSingleRawCmd(m_dwMasterInstanceId, _byCmd, _dwMemoryAddress, _pbyData, _wLen, _dwTimeout));
            return _dwRes;
        }

        /// <summary>
        /// Fixed or auto-increment addressing, selected by bFixedAddressing, applies to
        /// wSlaveAddress. Native code reads into pbyData using the caller-supplied length.
        /// </summary>
        public ECError ReadSlaveRegister(bool bFixedAddressing, UInt16 wSlaveAddress, UInt16 wRegisterOffset, byte[] pbyData, UInt16 wLen, UInt32 dwTimeout)
        {
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            UInt16 _wSlaveAddress = (UInt16)CEcWrapperTypes.Conv(wSlaveAddress);
            UInt16 _wRegisterOffset = (UInt16)CEcWrapperTypes.Conv(wRegisterOffset);
            byte[] _pbyData = (byte[])CEcWrapperTypes.Conv(pbyData);
            UInt16 _wLen = (UInt16)CEcWrapperTypes.Conv(wLen);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            ECError _dwRes = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecReadSlaveRegister(m_dwMasterInstanceId, _bFixedAddressing, _wSlaveAddress, _wRegisterOffset, _pbyData, _wLen, _dwTimeout));
            return _dwRes;
        }
        #endregion

    }
}
#endregion
