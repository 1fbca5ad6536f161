/*
 * Bridges a native EtherCAT master library into .NET: it turns native callbacks into .NET events
 * and wraps native calls for client registration, remote-access and mailbox-gateway servers and
 * clients, CoE transfers, error text, IoControl and configuration. The constructor builds one
 * delegate per native callback kind and keeps each in a field, and the function pointers taken
 * from these delegates are what native code calls back into. Master and RAS notifications enter
 * through throwEcEvent and throwRasEvent. These fetch the notification data, collect any
 * error-message strings, and raise the ntfy, appntfy or rasntfy delegate lists. The events add to
 * those lists with a compare-exchange loop. Most native calls pass m_dwMasterInstanceId, and the
 * server and connection handles record what is currently open so that the stop and remove calls
 * know whether there is work to do.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.IO;
using System.Diagnostics;
using EcMasterDotNet.InternalTypes;


namespace EcMasterDotNet
{
    ///////////////////////////////////////////////////////////////////////////
    // Notification related stuff

    public partial class CEcMasterDotNet : IDisposable
    {
        /**
        * Cycle time.
        */
        const uint REMOTE_CYCLE_TIME       = 2;
        /**
        * Watchdog timeout.
        */
        const uint REMOTE_WD_TO_LIMIT      = 10000;
        /**
        * RAS receive thread priority.
        */
        const UInt32  REMOTE_RECV_THREAD_PRIO  = 0;

        /**
        * Master priority.
        */
        const uint MAIN_THREAD_PRIO        = 0;


        ///////////////////////////////////////////////////////////////////////////
        // Attributes

        /**
        * Last error of command SB_SCAN_BUS.
        */
        ECError m_eLastScanBusRes;

        /**
        * Handle of the remote server.
        */
        IntPtr m_pRemoteApiSrvHandle;
        /// <summary>
        /// Handle from MbxGatewaySrvStart; zero means no gateway server is recorded, and
        /// MbxGatewaySrvStop then returns EC_NOERROR without a native call.
        /// </summary>
        IntPtr m_pMbxGatewaySrvHandle;
        /// <summary>
        /// Set only when RasClntAddConnection succeeds. While it is non-zero, a second add returns
        /// EC_NOTSUPPORTED and OnHandleRasNotification reacts to CONNECTION notifications.
        /// </summary>
        IntPtr m_pvRasConnectionHandle;

        /// <summary>
        /// Instance argument for most native calls in this class; the constructor starts it at 0.
        /// </summary>
        uint m_dwMasterInstanceId;
        /// <summary>
        /// Filled by RegisterClient on success and passed to UnregisterClient.
        /// </summary>
        uint m_dwClientId;

        /**
         * Unique client transfer id.
         */
        UInt32 m_dwUniqueTransferId;

        /**
         * Stores the run mode.
         */
        EcRunMode m_tRunMode;

        IntPtr m_pvTimingEvent;
        IntPtr m_pEoe;
        IntPtr m_pTscMeasDesc;

        /// <summary>
        /// Each native callback delegate is held in a field because a function pointer from
        /// Marshal.GetFunctionPointerForDelegate does not keep its delegate alive. If the garbage
        /// collector reclaimed one of these while native code still held its pointer, the next
        /// callback would fail.
        /// </summary>
        NativeEcEventNotif m_pfNativEcEvent;
        NativeRapiNotif m_pfNativRasEvent;
        NativePerfNotif m_pfNativPerfEvent;
        NativeTranslateNotif m_pfNativTranslateEvent;
        NativeDbgMsgNotif m_pfNativDbgMsgEvent;

        ///////////////////////////////////////////////////////////////////////////
        // Construction / Destruction

        public CEcMasterDotNet()
        {
            m_dwUniqueTransferId                    = 0;
            m_dwClientId                            = 0;
            m_dwMasterInstanceId                    = 0;
            // Stays EC_NOTFOUND until an SB_STATUS notification reaches OnHandleEcNotification.
            m_eLastScanBusRes                       = ECError.EC_NOTFOUND;
            m_tRunMode                              = EcRunMode.None;
            m_pRemoteApiSrvHandle                   = IntPtr.Zero;
            m_pMbxGatewaySrvHandle                  = IntPtr.Zero;
            m_pvRasConnectionHandle                 = IntPtr.Zero;
            m_pvTimingEvent                         = IntPtr.Zero;
            m_pEoe                                  = IntPtr.Zero;
            m_pTscMeasDesc                          = IntPtr.Zero;

            // Register handlers
            OnEcNotification                       += OnHandleEcNotification;
            // These handlers are combined in the constructor, before any outside subscriber can
            // exist. Delegate.Combine appends, so these internal handlers run first: the scan
            // result and connection state are updated before application handlers see the same
            // notification.
            OnRasNotification                      += OnHandleRasNotification;

            // One delegate per native callback kind; RegisterClient, the RAS and gateway start and
            // connect methods, EnablePerformanceMeasuring and EnableTranslation turn these into
            // function pointers later.
            m_pfNativEcEvent                        = new NativeEcEventNotif(throwEcEvent);
            m_pfNativRasEvent                       = new NativeRapiNotif(throwRasEvent);
            m_pfNativTranslateEvent                 = new NativeTranslateNotif(throwTranslateEvent);
            m_pfNativPerfEvent                      = new NativePerfNotif(throwPerfEvent);
            m_pfNativDbgMsgEvent                    = new NativeDbgMsgNotif(throwDbgMsgEvent);

            // Translation is switched on for every new instance; Dispose switches it off again
            // through EnableTranslation(false).
            IntPtr fptr_m_pfNativTranslateEvent     = Marshal.GetFunctionPointerForDelegate(m_pfNativTranslateEvent);
            CEcWrapper.ecEnableTranslation(fptr_m_pfNativTranslateEvent);
        }

        /// <summary>
        /// Native entry point for master notifications. Every path, including the catch, returns
        /// EC_NOERROR, so a failure here is only reported through dbgntfy and never surfaces as a
        /// native error code or an exception in native code.
        /// </summary>
        uint throwEcEvent(uint dwCode, IntPtr unmParms)
        {
            try
            {
                // A notification for which IsThrottledNotification is true is acknowledged and
                // dropped before any data is fetched or any handler runs.
                if (IsThrottledNotification((DN_NotifyCode)dwCode))
                {
                    return (uint)ECError.EC_NOERROR;
                }


                DN_NotifyCode eNotifyCode = (DN_NotifyCode)dwCode;

                // The data type derived from the code tells ecGetNotificationData how to read
                // unmParms, yielding a data pointer and its byte length.
                CEcWrapperTypes.NotificationDataType eType = CEcWrapperTypes.GetNotificationDataType(eNotifyCode);

                IntPtr pvData           = new IntPtr();
                uint dwDataLength       = 0;

                // If the data cannot be fetched, the notification is dropped silently: no handler
                // is called and success is still returned.
                ECError result = (ECError)CEcWrapper.ecGetNotificationData(dwCode, (uint)eType, unmParms, ref pvData, ref dwDataLength);

                if (result != ECError.EC_NOERROR)
                    return (uint)ECError.EC_NOERROR;

                // AppNotification?
                if (dwCode >= 0x80000 && dwCode <= 0x8FFFF)
                {

                    // Codes 0x80000 to 0x8FFFF go only to appntfy, rebased to start at zero: for
                    // example, 0x80005 is delivered as 5. ntfy is not raised for these codes, and
                    // they are dropped entirely when no application handler is subscribed.
                    if (appntfy != null)
                    {
                        // The input array always has dwDataLength bytes. When pvData is zero, the
                        // bytes stay zero; a length of 0 gives an empty array.
                        byte[] indata   = new byte[dwDataLength];
                        IntPtr ptr      = Marshal.AllocHGlobal(indata.Length);
                        if (pvData != IntPtr.Zero)
                            Marshal.Copy(pvData, indata, 0, indata.Length);

                        byte[] outdata;
                        // The handler can return reply bytes through outdata, or null for no
                        // reply.
                        appntfy(dwCode - 0x80000, indata, out outdata);

                        Marshal.FreeHGlobal(ptr);

                        // A non-null reply is copied into a temporary unmanaged block, handed to
                        // ecSetNotificationData, and the block is freed as soon as that call
                        // returns.
                        if (outdata != null)
                        {
                            IntPtr ptr2     = Marshal.AllocHGlobal(outdata.Length);
                            Marshal.Copy(outdata, 0, ptr2, outdata.Length);
                            CEcWrapper.ecSetNotificationData(unmParms, ptr2, (uint)outdata.Length);
                            Marshal.FreeHGlobal(ptr2);
                        }
                    }
                    return (uint)ECError.EC_NOERROR;
                }


                List<string> MsgData        = new List<string>();

                // Converts the raw data pointer into the managed object that handlers receive as
                // data; its type depends on the notification code.
                object oData                = CEcWrapperTypes.ConvNotificationData(eNotifyCode, pvData);
                IntPtr pszErrMsgDesc        = new IntPtr();

                // Error strings are collected only when this parse succeeds; otherwise handlers
                // get an empty string array.
                result                      = (ECError)CEcWrapper.ecParseNotificationErrMsg(m_dwMasterInstanceId, dwCode, unmParms, ref pszErrMsgDesc);

                // Error message string available?
                if (result == ECError.EC_NOERROR)
                {
                    UInt32 dwIdx                                    = 0;
                    EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP Str   = new EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP();

                    // Reads strings by index from 0 until the first non-success result. For
                    // example, with three strings, indices 0, 1 and 2 succeed, index 3 fails, and
                    // MsgData ends with three entries.
                    result = (ECError)CEcWrapper.ecGetNotificationErrMsg(pszErrMsgDesc, dwIdx, ref Str);

                    while (result == ECError.EC_NOERROR)
                    {
                        MsgData.Add(Str.Data);
                        result = (ECError)CEcWrapper.ecGetNotificationErrMsg(pszErrMsgDesc, ++dwIdx, ref Str);
                    }

                    // The description is released only in this success branch, after the last
                    // string has been read.
                    CEcWrapper.ecFreeNotificationErrMsg(pszErrMsgDesc);
                }

                // Master notification?
                if (ntfy != null)
                {
                    // The ntfy list includes this instance's own OnHandleEcNotification, so
                    // SB_STATUS results are recorded even when no application handler is
                    // subscribed.
                    ntfy((DN_NotifyType)CEcWrapper.ecParseNotificationType(dwCode), eNotifyCode, oData, MsgData.ToArray());
                }

                return (uint)ECError.EC_NOERROR;
            }catch(Exception e)
            {
                // Any exception from conversion or from a handler is logged under the MASTER type
                // and swallowed.
                reportException(String.Format("throwEcEvent(dwCode={0})", (DN_NotifyCode)dwCode) , DN_EC_LOG_TYPE.MASTER, e);
                return (uint)ECError.EC_NOERROR;
            }

        }

        /// <summary>
        /// Native entry point for RAS notifications. It follows the same fetch, convert,
        /// collect-strings and raise sequence as throwEcEvent, but with no throttling, no
        /// application-code range, and a data type of 0. Every path also returns EC_NOERROR.
        /// </summary>
        uint throwRasEvent(uint dwCode, IntPtr unmParms)
        {
            try
            {
                object oData                = null;
                List<string> MsgData        = new List<string>();

                IntPtr pvData               = new IntPtr();
                uint dwDataLength           = 0;

                ECError result              = (ECError)CEcWrapper.ecGetNotificationData(dwCode, 0, unmParms, ref pvData, ref dwDataLength);

                if (result != ECError.EC_NOERROR)
                    return (uint)ECError.EC_NOERROR;

                DN_RasNotifyCode eNotifyCode = (DN_RasNotifyCode)dwCode;

                // Converts the data with the RAS-specific converter; oData stays null only if that
                // converter returns null.
                oData           = CEcWrapperTypes.ConvRasNotificationData(eNotifyCode, pvData);
                IntPtr pszErrMsgDesc    = new IntPtr();

                // RAS notifications have their own parse call, but their strings are read and
                // freed with the same calls as master notifications.
                result              = (ECError)CEcWrapper.ecParseRasNotificationErrMsg(m_dwMasterInstanceId, dwCode, unmParms, ref pszErrMsgDesc);

                // Error message string available?
                if (ECError.EC_NOERROR == result)
                {
                    UInt32 dwIdx                                    = 0;
                    EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP Str   = new EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP();

                    result = (ECError)CEcWrapper.ecGetNotificationErrMsg(pszErrMsgDesc, dwIdx, ref Str);

                    while (ECError.EC_NOERROR == result)
                    {
                        MsgData.Add(Str.Data);
                        result = (ECError)CEcWrapper.ecGetNotificationErrMsg(pszErrMsgDesc, ++dwIdx, ref Str);
                    }

                    CEcWrapper.ecFreeNotificationErrMsg(pszErrMsgDesc);
                }

                // RAS notification?
                if (rasntfy != null)
                {
                    // rasntfy includes OnHandleRasNotification, which can remove the client
                    // connection while the list is being invoked.
                    rasntfy((DN_NotifyType)CEcWrapper.ecParseNotificationType(dwCode), (DN_RasNotifyCode)dwCode, oData, MsgData.ToArray());
                }

                return (uint)ECError.EC_NOERROR;
            }
            catch(Exception e)
            {
                // Exceptions are logged under the RASCLIENT type and swallowed, so nothing
                // propagates into native code.
                reportException(String.Format("throwRasEvent(dwCode={0})", (DN_RasNotifyCode)dwCode), DN_EC_LOG_TYPE.RASCLIENT, e);
                return (uint)ECError.EC_NOERROR;
            }
        }

        /// <summary>
        /// Receives a function name and a time value from native performance measuring and forwards
        /// them unchanged when a handler is subscribed.
        /// </summary>
        void throwPerfEvent(string pszFktName, uint dwTime)
        {
            if (perfntfy != null)
            {
                perfntfy(pszFktName, dwTime);
            }
        }

        /// <summary>
        /// The handler receives msg.Data by ref, so it can replace the text; the replacement is
        /// what travels back in the struct passed by ref to this callback.
        /// </summary>
        void throwTranslateEvent(uint code, ref EcMasterDotNet.InternalTypes.SDN_EC_STRING_HLP msg)
        {
            if (ntranslate != null)
            {
                ntranslate(code, ref msg.Data);
            }
        }

        /// <summary>
        /// Native log type and severity arrive as integers and are cast to the .NET log enums
        /// without range checks.
        /// </summary>
        void throwDbgMsgEvent(uint type, uint severity, String msg)
        {
            if (dbgntfy != null)
            {
                dbgntfy((DN_EC_LOG_TYPE)type, (DN_EC_LOG_LEVEL)severity, msg);
            }
        }

        /// <summary>
        /// Builds one error-level message containing the exception text plus the stack trace of the
        /// thread doing the reporting; nothing is logged when dbgntfy has no subscriber.
        /// </summary>
        void reportException(String fname, DN_EC_LOG_TYPE type, Exception e)
        {
            if (dbgntfy != null)
            {
                dbgntfy(type, (DN_EC_LOG_LEVEL)EcLogMsg.EC_LOG_LEVEL_ERROR, "Exception in '"+fname+"':\n" + e + "\n!STACKTRACE!\n" + System.Environment.StackTrace);
            }

        }
        /// <summary>
        /// Detaches the two handlers the constructor added and turns translation off. Client registration, servers and
        /// connections are left for the caller to close.
        /// </summary>
        public void Dispose()
        {
            // Unregister our notification handlers
            OnEcNotification        -= OnHandleEcNotification;
            OnRasNotification       -= OnHandleRasNotification;

            // Passes a zero function pointer, which turns translation off at the native level.
            EnableTranslation(false);
        }
        /// <summary>
        /// Some common values from EcDefs.h, EcType.h etc.
        /// </summary>
        /**
        * ATEMCAT Version (EC_CAT_VERSION()).
        * Defined in EcType.h
        */
        public static uint s_ATECAT_VERSION { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_ATECAT_VERSION); } }

        /**
         * ATEMCAT Signature (EC_WRAPPER_SIGNATURE).
         * Defined in EcMasterWrapper.h
         */
        public static uint s_ATECAT_SIGNATURE { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_ATECAT_SIGNATURE); } }

        /**
         * Invalid slave id (EC_INVALID_SLAVE_ID). Defined in EcDefs.h
         */
        public static uint s_INVALID_SLAVE_ID { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_INVALID_SLAVE_ID); } }
        /**
         * Master slave id (EC_MASTER_SLAVE_ID). Defined in EcDefs.h
         */
        public static uint s_MASTER_SLAVE_ID { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_MASTER_SLAVE_ID); } }
        /**
         * Maximum number of master instances (EC_MAX_NUMOF_MASTER_INSTANCES). Defined in EcDefs.h
         */
        public static uint s_MAX_NUMOF_MASTER_INSTANCES { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_MAX_NUMOF_MASTER_INSTANCES); } }
        /**
         * Slave id for EL9500 (EC_MASTER_RED_SLAVE_ID). Defined in EcDefs.h
         */
        public static uint s_MASTER_RED_SLAVE_ID { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_MASTER_RED_SLAVE_ID); } }
        /**
         * Address of the junction red enabled slave, usually the last slave of the network (EC_EL9010_SLAVE_ID). Defined in EcDefs.h
         */
        public static uint s_EL9010_SLAVE_ID { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_EL9010_SLAVE_ID); } }
        /**
         * Framelost test slave 9400 (EC_FRAMELOSS_SLAVE_ID). Defined in EcDefs.h
         */
        public static uint s_FRAMELOSS_SLAVE_ID { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_FRAMELOSS_SLAVE_ID); } }
        /**
         * Junction red configuration parameter for EL9500 in ENI (EC_JUNCTION_RED_FLAG). Defined in EcDefs.h
         */
        public static uint s_JUNCTION_RED_FLAG { get { return CEcWrapper.ecGetDefaultValue(EC_T_DEFALT_VALUE.EC_T_DEFALT_VALUE_JUNCTION_RED_FLAG); } }

        #region "Notification event"

        private List<ThrottleElem> m_cThrottleQueue = new List<ThrottleElem>();

        #region "Register notification handler wrapper"

        /// <summary>
        /// Backing fields for the custom events below. Each is null while nobody is subscribed,
        /// which is why every raising method checks for null first.
        /// </summary>
        private EcNotification ntfy;
        private AppNotification appntfy;
        private RasNotification rasntfy;
        private TranslateNotification ntranslate;
        private PerfNotification perfntfy;
        private DbgMsgNotification dbgntfy;

        /// <summary>
        /// Only SB_STATUS is handled: its result code is stored as the last scan-bus result. The
        /// cast requires the data object for SB_STATUS to be a DN_EC_T_SB_STATUS_NTFY_DESC.
        /// </summary>
        public void OnHandleEcNotification(DN_NotifyType type, DN_NotifyCode code, Object data, String[] errMsgs)
        {
            if (code == DN_NotifyCode.SB_STATUS)
            {
                DN_EC_T_SB_STATUS_NTFY_DESC scanBusResultDesc = (DN_EC_T_SB_STATUS_NTFY_DESC)data;

                m_eLastScanBusRes = (ECError)scanBusResultDesc.dwResultCode;
            }
        }

        public void OnHandleRasNotification(DN_NotifyType type, DN_RasNotifyCode code, Object data, String[] errMsgs)
        {
            // Reacts only while a client connection is recorded. For that one cause value, it
            // removes the connection with a 1000 timeout, which zeroes the handle so later
            // CONNECTION notifications are ignored.
            if (code == DN_RasNotifyCode.CONNECTION && m_pvRasConnectionHandle != IntPtr.Zero)
            {
                DN_ATEMRAS_T_CONNOTIFYDESC conDesc = (DN_ATEMRAS_T_CONNOTIFYDESC)data;

                if (conDesc.dwCause == 0x98110191)
                {
                    RasClntRemoveConnection(1000);
                }
            }

        }

        /**
         * Supported run modes.
         */
        public bool IsLocalMaster()
        {
            // True when the Local bit is set in the run mode.
            return IsRunModeEnabled(EcRunMode.Local);
        }
        public bool IsRunModeEnabled(EcRunMode mode)
        {
            // Bitwise test: true when any bit of mode is also set in m_tRunMode. Passing a
            // combination of two flags returns true if either one is enabled. m_tRunMode starts as
            // None, so every mode tests false until it is changed.
            return ((m_tRunMode & mode) != 0);
        }

        #endregion

        /// <summary>
        /// Lock-free subscription: read the current list, build a new combined list, then swap it
        /// in only if the field still holds the list that was read. If another thread changed the
        /// field in between, the loop retries with the newer list, so no concurrent add or remove
        /// is lost.
        /// </summary>
        public event EcNotification OnEcNotification
        {
            add
            {
                EcNotification oldHandler;
                EcNotification newHandler;
                EcNotification current = ntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (EcNotification)Delegate.Combine(oldHandler, value);                    
                    // CompareExchange returns the value that was in the field; it equals
                    // oldHandler exactly when the swap succeeded.
                    current = System.Threading.Interlocked.CompareExchange(ref ntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
            remove
            {
                EcNotification oldHandler;
                EcNotification newHandler;
                EcNotification current = ntfy;
                do
                {
                    oldHandler = current;
                    // Removing a handler that is not in the list leaves the list unchanged;
                    // removing the last handler sets the field to null.
                    newHandler = (EcNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref ntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
        }

        /// <summary>
        /// Same compare-exchange pattern over appntfy. Subscribers receive codes from the
        /// application range rebased to zero, and can return reply bytes.
        /// </summary>
        public event AppNotification OnAppNotification
        {
            add {
                AppNotification oldHandler;
                AppNotification newHandler;
                AppNotification current = this.appntfy;
                do {
                    oldHandler = current;
                    newHandler = (AppNotification)Delegate.Combine(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.appntfy, newHandler, oldHandler);
                } while(current != oldHandler);
            }
            remove {
                AppNotification oldHandler;
                AppNotification newHandler;
                AppNotification current = this.appntfy;
                do {
                    oldHandler = current;
                    newHandler = (AppNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.appntfy, newHandler, oldHandler);
                } while(current != oldHandler);
            }
        }

        /// <summary>
        /// Same compare-exchange pattern over rasntfy, which receives the RAS notifications raised
        /// by throwRasEvent.
        /// </summary>
        public event RasNotification OnRasNotification
        {
            add
            {
                RasNotification oldHandler;
                RasNotification newHandler;
                RasNotification current = this.rasntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (RasNotification)Delegate.Combine(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.rasntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
            remove
            {
                RasNotification oldHandler;
                RasNotification newHandler;
                RasNotification current = this.rasntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (RasNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.rasntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
        }

        /// <summary>
        /// Same compare-exchange pattern over ntranslate. Subscribers only run while translation is
        /// enabled at the native level.
        /// </summary>
        public event TranslateNotification OnTranslateNotification
        {
            add
            {
                TranslateNotification oldHandler;
                TranslateNotification newHandler;
                TranslateNotification current = ntranslate;
                do
                {
                    oldHandler = current;
                    newHandler = (TranslateNotification)Delegate.Combine(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref ntranslate, newHandler, oldHandler);
                } while (current != oldHandler);
            }
            remove
            {
                TranslateNotification oldHandler;
                TranslateNotification newHandler;
                TranslateNotification current = ntranslate;
                do
                {
                    oldHandler = current;
                    newHandler = (TranslateNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref ntranslate, newHandler, oldHandler);
                } while (current != oldHandler);
            }
        }

        /// <summary>
        /// Same compare-exchange pattern over perfntfy. Data arrives only after
        /// EnablePerformanceMeasuring(true).
        /// </summary>
        public event PerfNotification OnPerfNotification
        {
            add
            {
                PerfNotification oldHandler;
                PerfNotification newHandler;
                PerfNotification current = perfntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (PerfNotification)Delegate.Combine(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref perfntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
            remove
            {
                PerfNotification oldHandler;
                PerfNotification newHandler;
                PerfNotification current = perfntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (PerfNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref perfntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
        }

        /// <summary>
        /// Same compare-exchange pattern over dbgntfy, which receives native log messages and the
        /// exception reports from reportException.
        /// </summary>
        public event DbgMsgNotification OnDbgMsgNotification
        {
            add
            {
                DbgMsgNotification oldHandler;
                DbgMsgNotification newHandler;
                DbgMsgNotification current = dbgntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (DbgMsgNotification)Delegate.Combine(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref dbgntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
            remove
            {
                DbgMsgNotification oldHandler;
                DbgMsgNotification newHandler;
                DbgMsgNotification current = dbgntfy;
                do
                {
                    oldHandler = current;
                    newHandler = (DbgMsgNotification)Delegate.Remove(oldHandler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref dbgntfy, newHandler, oldHandler);
                } while (current != oldHandler);
            }
        }

        #endregion

        /**
        * The function registers a client in the master instance, a callback function
        * and a context pointer are given as a parameter. In addition to that the
        * function returns some important information at the REGISTERRESULTS
        * structure.
        * \return Status of the operation.
        */
        public ECError RegisterClient(out REGISTERRESULTS pRegRes)
        {
            // The client id is cleared first, so a failed registration leaves it at 0 rather than
            // at a stale earlier value.
            m_dwClientId            = 0;
            SDN_EC_T_REGISTERPARMS oParms   = new SDN_EC_T_REGISTERPARMS();

            // This pointer is what routes master notifications into throwEcEvent; until a client
            // is registered, that callback is not handed to the master here.
            IntPtr fptr_OnEcEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativEcEvent);
            oParms.pfnNotify        = fptr_OnEcEvent;
            oParms.pCallerData      = new IntPtr();

            pRegRes                 = new REGISTERRESULTS();

            // The result structure is converted to its native form, filled by reference, then
            // converted back; the caller receives it even when registration fails.
            SDN_REGISTERRESULTS tRegRes = (SDN_REGISTERRESULTS)CEcWrapperTypes.Conv(pRegRes);

            ECError res             = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecRegisterClient2(m_dwMasterInstanceId, ref oParms, ref tRegRes));

            pRegRes                 = (REGISTERRESULTS)(CEcWrapperTypes.Conv(tRegRes));

            if (ECError.EC_NOERROR == res)
            {
                m_dwClientId        = pRegRes.dwClntId;
            }

            return res;
        }

        /**
         * The function unregisters a client from the EtherCAT master instance.\n
         * Remove all registered notification callbacks for this client\n@see IEcMaster::RegisterClient
         *
         * \return Status of the operation.
         */
        public ECError UnregisterClient()
        {
            // The stored client id is not reset here, so it keeps its value after unregistering.
            ECError res             = (ECError)CEcWrapper.ecUnregisterClient2(m_dwMasterInstanceId, m_dwClientId);
            return res;
        }

        /// <summary>
        /// Starts the remote-access server and records its handle. A cycle time of 0 falls back to
        /// REMOTE_CYCLE_TIME: for example, 0 gives 2, while 4 stays 4. A watchdog limit of 0 falls
        /// back to 5000. The reconnect limit is fixed at 60000.
        /// </summary>
        private ECError RasSrvStart(DN_EC_T_INITRASPARAMS oParms)
        {
            IntPtr pvSrvHandle      = IntPtr.Zero;
            SDN_ATEMRAS_T_SRVPARMS tParms = new SDN_ATEMRAS_T_SRVPARMS();

            tParms.oAddr            = oParms.abyIpAddr;
            tParms.wPort            = oParms.wPort;
            tParms.dwCycleTime      = (oParms.dwCycleTime > 0) ? oParms.dwCycleTime : REMOTE_CYCLE_TIME;
            tParms.dwWDTOLimit      = (oParms.dwWDTOLimit > 0) ? oParms.dwWDTOLimit : 5000;
            tParms.dwReConTOLimit   = 60000;
            tParms.dwMasterPrio     = MAIN_THREAD_PRIO;
            tParms.dwClientPrio     = REMOTE_RECV_THREAD_PRIO;
            tParms.pvNotifCtxt      = IntPtr.Zero;
            // No notification callback is given to the server; only its log output is routed, to
            // throwDbgMsgEvent.
            tParms.pfNotification   = IntPtr.Zero;
            tParms.dwConcNotifyAmount = 100;
            tParms.dwMbxNotifyAmount = 50;
            tParms.dwMbxUsrNotifySize = 3000;
            tParms.dwCycErrInterval = 500;

            IntPtr fptr_m_pfNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativDbgMsgEvent);

            tParms.pfLogMsgCallBack   = fptr_m_pfNativDbgMsgEvent;
            tParms.dwLogLevel       = (UInt32)oParms.dwLogLevel;

            // The handle is stored whatever the result is, so after a failed start the field holds
            // whatever value the native call left.
            ECError res = (ECError)CEcWrapper.ecRasSrvStart(ref tParms, ref pvSrvHandle, false);

            m_pRemoteApiSrvHandle = pvSrvHandle;

            return res;
        }

        private ECError RasSrvStop(uint dwTimeout)
        {
            if (m_pRemoteApiSrvHandle == IntPtr.Zero)
            {
                return ECError.EC_NOERROR;
            }

            // The field is cleared before the native stop, so a repeated call returns EC_NOERROR
            // at once, even if this stop fails.
            IntPtr pvRemoteApiSrvHandle = m_pRemoteApiSrvHandle;
            m_pRemoteApiSrvHandle       = IntPtr.Zero;

            return (ECError)CEcWrapper.ecRasSrvStop(pvRemoteApiSrvHandle, dwTimeout);
        }

        /// <summary>
        /// Starts the mailbox gateway server with a fixed queue of 10 frames, logging through
        /// throwDbgMsgEvent, and stores the handle regardless of the result.
        /// </summary>
        private ECError MbxGatewaySrvStart(DN_EC_T_INIT_MBXGATEWAY_PARMS oParms)
        {
            IntPtr pvSrvHandle = IntPtr.Zero;
            SDN_EC_T_MBX_GATEWAY_SRV_PARMS tParms = new SDN_EC_T_MBX_GATEWAY_SRV_PARMS();

            tParms.oAddr = oParms.abyIpAddr;
            tParms.wPort = oParms.wPort;
            tParms.dwMaxQueuedFrames = 10;
            tParms.dwThreadPriority = MAIN_THREAD_PRIO;
            
            IntPtr fptr_m_pfNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativDbgMsgEvent);
            tParms.pfLogMsgCallBack = fptr_m_pfNativDbgMsgEvent;
            tParms.dwLogLevel = (uint)oParms.dwLogLevel;

            ECError res = (ECError)CEcWrapper.ecMbxGatewaySrvStart(m_dwMasterInstanceId, ref tParms, ref pvSrvHandle);

            m_pMbxGatewaySrvHandle = pvSrvHandle;

            return res;
        }

        private ECError MbxGatewaySrvStop(uint dwTimeout)
        {
            if (m_pMbxGatewaySrvHandle == IntPtr.Zero)
            {
                return ECError.EC_NOERROR;
            }

            // Same clear-then-stop order as RasSrvStop, so a second call does not stop the server
            // twice.
            IntPtr pvMbxGatewaySrvHandle = m_pMbxGatewaySrvHandle;
            m_pMbxGatewaySrvHandle = IntPtr.Zero;

            return (ECError)CEcWrapper.ecMbxGatewaySrvStop(pvMbxGatewaySrvHandle, dwTimeout);
        }

        private ECError RasClntAddConnection(DN_EC_T_INITRASPARAMS oRasParms)
        {
            // Only one client connection is tracked at a time; a second add is refused until
            // RasClntRemoveConnection clears the handle.
            if (m_pvRasConnectionHandle != IntPtr.Zero)
            {
                return ECError.EC_NOTSUPPORTED;
            }
            
            SDN_ATEMRAS_T_CLNTCONDESC pConDesc = new SDN_ATEMRAS_T_CLNTCONDESC();

            // Zero means default for each of these: a cycle time of 0 gives REMOTE_CYCLE_TIME, a
            // watchdog of 0 gives 500, and a watchdog timeout limit of 0 gives 5000. Non-zero
            // values pass through unchanged.
            pConDesc.dwCycleTime        = oRasParms.dwCycleTime > 0 ? oRasParms.dwCycleTime : REMOTE_CYCLE_TIME;
            pConDesc.dwPktAdminSize     = 20;
            pConDesc.dwRecvPrio         = REMOTE_RECV_THREAD_PRIO;
            pConDesc.dwWatchDog         = (oRasParms.dwWatchDog > 0) ? oRasParms.dwWatchDog : 500;
            pConDesc.dwWDTOLimit        = (oRasParms.dwWDTOLimit > 0) ? oRasParms.dwWDTOLimit : 5000;

            // Only the first four bytes of the address are copied. A shorter array throws
            // IndexOutOfRangeException, and extra bytes are ignored.
            pConDesc.oAddr              = new byte[4];
            pConDesc.oAddr[0]           = oRasParms.abyIpAddr[0];
            pConDesc.oAddr[1]           = oRasParms.abyIpAddr[1];
            pConDesc.oAddr[2]           = oRasParms.abyIpAddr[2];
            pConDesc.oAddr[3]           = oRasParms.abyIpAddr[3];
            pConDesc.wPort              = oRasParms.wPort;

            pConDesc.dwInstanceID       = CEcWrapper.ecGetMasterByID(m_dwMasterInstanceId);
            pConDesc.qwOemKey = oRasParms.qwOemKey;

            IntPtr fptr_m_pfNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativDbgMsgEvent);

            pConDesc.pfLogMsgCallBack    = fptr_m_pfNativDbgMsgEvent;
            pConDesc.dwLogLevel         = (UInt32)oRasParms.dwLogLevel;

            // Blocks the calling thread for 300 ms before every connection attempt.
            Thread.Sleep(300);

            ECError res                 = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecRasClntAddConnection(m_dwMasterInstanceId, ref pConDesc));

            if (ECError.EC_NOERROR == res)
            {
                // The handle is stored only on success, so a failed add leaves no connection
                // recorded and a later add is allowed.
                m_pvRasConnectionHandle = pConDesc.pvConHandle;
            }

            return res;
        }

        private ECError RasClntRemoveConnection(uint dwTimeout)
        {
            if (m_pvRasConnectionHandle == IntPtr.Zero)
            {
                return ECError.EC_NOERROR;
            }

            // The handle is cleared whatever the native result is, so a failed removal still
            // counts as disconnected here.
            ECError res             = (ECError)CEcWrapper.ecRasClntRemoveConnection(m_dwMasterInstanceId, m_pvRasConnectionHandle, dwTimeout);
            m_pvRasConnectionHandle = IntPtr.Zero;

            return res;
        }

        /**
         * Returns true if the passed server is responding, else false.
         * @param abyIpAddr Ip address of the server.
         * @param wPort The port of the server.
         * @return True if the passed server is responding.
         */
        public static bool IsRemoteServerUp(byte[] abyIpAddr, UInt16 wPort)
        {
            // Port 3 returns true without any network check.
            if (3 == wPort)
            {
                return true;
            }

            // try to ping the remote server
            Ping pingSender         = new Ping();

            // IPAddress accepts 4-byte (IPv4) or 16-byte (IPv6) arrays; any other length throws
            // ArgumentException.
            System.Net.IPAddress ip = new System.Net.IPAddress(abyIpAddr);

            // Synchronous ping with the default timeout. Any status other than Success returns
            // false, while errors such as PingException propagate to the caller.
            PingReply reply         = pingSender.Send(ip);

            return reply.Status == IPStatus.Success;
        }

        /// <summary>
        /// Unlike the RAS client, no connection handle is kept and no guard stops repeated adds;
        /// the address is copied with the same four-byte rule.
        /// </summary>
        private ECError MbxGatewayClntAddConnection(DN_EC_T_INIT_MBXGATEWAY_PARMS oMbxGatewayParms)
        {
            SDN_EC_T_MBX_GATEWAY_CLNT_CONDESC tConDesc = new SDN_EC_T_MBX_GATEWAY_CLNT_CONDESC();

            tConDesc.oAddr = new byte[4];

            tConDesc.oAddr[0] = oMbxGatewayParms.abyIpAddr[0];
            tConDesc.oAddr[1] = oMbxGatewayParms.abyIpAddr[1];
            tConDesc.oAddr[2] = oMbxGatewayParms.abyIpAddr[2];
            tConDesc.oAddr[3] = oMbxGatewayParms.abyIpAddr[3];
            tConDesc.wPort = oMbxGatewayParms.wPort;

            IntPtr fptr_m_pfNativDbgMsgEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativDbgMsgEvent);
            tConDesc.pfLogMsgCallBack = fptr_m_pfNativDbgMsgEvent;

            tConDesc.dwLogLevel = (uint)oMbxGatewayParms.dwLogLevel;

            Thread.Sleep(300);

            ECError res = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecMbxGatewayClntAddConnection(m_dwMasterInstanceId, ref tConDesc));

            return res;
        }

        private ECError MbxGatewayClntRemoveConnection()
        {
            // Closes the gateway client connection of this master instance; there is no handle to
            // check or clear here.
            ECError res = (ECError)CEcWrapper.ecMbxGatewayClntRemoveConnection(m_dwMasterInstanceId);

            return res;
        }

        /**
         * The function sends an CoE mailbox download request while the EtherCAT master is running
         *
         * \return Status of the operation.
         */
        public ECError MbxGatewayCoeSdoDownload(UInt16 wAddress, UInt16 wObIndex, byte byObSubIndex,
            byte[] pbyData, UInt32 dwDataLen, UInt32 dwTimeout, UInt32 dwFlags)
        {
            // Each argument passes through CEcWrapperTypes.Conv and is cast back to its
            // native-call type before the download.
            UInt16 fwAddress = (UInt16)CEcWrapperTypes.Conv(wAddress);
            UInt16 fwObIndex = (UInt16)CEcWrapperTypes.Conv(wObIndex);
            byte fbyObSubIndex = (byte)CEcWrapperTypes.Conv(byObSubIndex);
            byte[] fpbyData = (byte[])CEcWrapperTypes.Conv(pbyData);
            UInt32 fdwDataLen = (UInt32)CEcWrapperTypes.Conv(dwDataLen);
            UInt32 fdwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            UInt32 fdwFlags = (UInt32)CEcWrapperTypes.Conv(dwFlags);

            // dwDataLen is sent separately from pbyData, so the caller must keep the two
            // consistent.
            ECError fres = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecMbxGatewayClntCoeSdoDownload(m_dwMasterInstanceId,
                fwAddress, fwObIndex, fbyObSubIndex, fpbyData, fdwDataLen, fdwTimeout, fdwFlags));

            return fres;
        }

        /**
         * The function sends an CoE mailbox read request while the EtherCAT master is running.
         *
         * \return Status of the operation.
         */

        public ECError MbxGatewayCoeSdoUpload(UInt16 wAddress, UInt16 wObIndex, byte byObSubIndex,
            byte[] pbyData, UInt32 dwDataLen, out UInt32 pdwOutDataLen, UInt32 dwTimeout, UInt32 dwFlags)
        {
            UInt16 fwAddress = (UInt16)CEcWrapperTypes.Conv(wAddress);
            UInt16 fwObIndex = (UInt16)CEcWrapperTypes.Conv(wObIndex);
            byte fbyObSubIndex = (byte)CEcWrapperTypes.Conv(byObSubIndex);
            byte[] fpbyData = (byte[])CEcWrapperTypes.Conv(pbyData);
            UInt32 fdwDataLen = (UInt32)CEcWrapperTypes.Conv(dwDataLen);
            // The out parameter must be assigned before it can be converted. The native call then
            // writes the number of uploaded bytes into the ref copy, which is returned through
            // pdwOutDataLen.
            pdwOutDataLen = 0;
            UInt32 fpdwOutDataLen = (UInt32)CEcWrapperTypes.Conv(pdwOutDataLen);
            UInt32 fdwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);
            UInt32 fdwFlags = (UInt32)CEcWrapperTypes.Conv(dwFlags);

            ECError fres = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecMbxGatewayClntCoeSdoUpload(m_dwMasterInstanceId,
                fwAddress, fwObIndex, fbyObSubIndex, fpbyData, fdwDataLen, ref fpdwOutDataLen, fdwTimeout, fdwFlags));

            pdwOutDataLen = fpdwOutDataLen;
            return fres;
        }
        /**
         * Enable or disable the performance measuring collection over network.
         * @param bEnable True enables the timing measurement.
         */
        public void EnablePerformanceMeasuring(bool bEnable)
        {
            // Disabling passes a zero pointer; a function pointer is still created either way.
            IntPtr fptr_m_pfNativPerfEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativPerfEvent);

            CEcWrapper.ecEnablePerformanceMeasuring(bEnable ? fptr_m_pfNativPerfEvent : new IntPtr());
        }

        /// <summary>
        /// Swaps the native translation callback between throwTranslateEvent and nothing.
        /// </summary>
        public void EnableTranslation(bool bEnable)
        {
            IntPtr fptr_m_pfNativTranslateEvent = Marshal.GetFunctionPointerForDelegate(m_pfNativTranslateEvent);

            CEcWrapper.ecEnableTranslation(bEnable ? fptr_m_pfNativTranslateEvent : new IntPtr());
        }

        /**
         * Returns an error string from an error code.
         * @param eErrorCode Error code for the error.
         * @return Error string.
         */
        public string GetErrorText(ECError eErrorCode)
        {
            SDN_EC_STRING_HLP str   = new SDN_EC_STRING_HLP();
                
            // If the code has no text, an empty string is returned, which callers cannot tell
            // apart from an empty message.
            ECError res                           = (ECError)CEcWrapper.ecGetText2((uint)eErrorCode, ref str);

            if (ECError.EC_NOERROR == res)
            {
                return str.Data;
            }
            else
            {
                return "";
            }
        }

        /**
        * The function call a function depending on the IoControlCode dwCode. It has
	    * the same functionality than a windows function DeviceIoControl.
	    * \return Status of the operation.
        */
        public ECError IoControl(uint dwCode, ref EC_T_IOCTLOPARMS pParms)
        {
            // The parameters are converted to native form, updated by the native call, and
            // converted back into the caller's ref variable even when the call fails.
            SDN_EC_T_IOCTLOPARMS fpParms = (SDN_EC_T_IOCTLOPARMS)CEcWrapperTypes.Conv(pParms);
            ECError res = CEcWrapperTypes.ConvResAsError(CEcWrapper.ecIoControl(m_dwMasterInstanceId, dwCode, ref fpParms));
            pParms = (EC_T_IOCTLOPARMS)CEcWrapperTypes.Conv(fpParms);
            return res;
        }
        
        /**
         * Configures the master. If the file is valid and opened with read access the
         * configuration is applied on the corresponding EtherCAT master instance.
         * The actual runtime status affects the validity of the operation.
         * @param oConfigFile File info pointing to the configuration file.
         * @return The function returns OK on success, otherwise an error code is returned.
         */
        public ECError ConfigureMaster(FileInfo oConfigFile)
        {
            // A null or non-existent file is rejected before any attempt to open it.
            if (oConfigFile == null)
            {
                return ECError.EC_INVALIDPARM;
            }

            if (!oConfigFile.Exists)
            {
                return ECError.EC_INVALIDPARM;
            }

            ECError res = ECError.EC_NOERROR;

            Stream oStream = null;

            try
            {
                oStream = File.Open(oConfigFile.FullName, FileMode.Open, FileAccess.Read);
                // Delegates to the stream overload with the Data configuration type.
                res = ConfigureMaster(DN_EC_T_CNF_TYPE.Data, oStream);
            }
            catch (Exception)
            {
                // Any exception, from opening the file or from configuring, becomes
                // EC_INVALIDPARM, and the exception itself is discarded.
                res = ECError.EC_INVALIDPARM;
            }
            finally
            {
                // The stream is closed in every case, including after an exception.
                if (oStream != null)
                {
                    oStream.Close();
                }
            }

            return res;
        }
    }
}
