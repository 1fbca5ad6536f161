using System;
using EcMasterDotNet.InternalTypes;
using EC_T_DWORD = System.UInt32;
using EC_T_WORD = System.UInt16;
using EC_T_BYTE = System.Byte;

namespace EcMasterDotNet 
{
    /// <summary>
    /// EtherCAT Master API wrapper class. Each wrapper function has the same name and input parameters as equivalent function in "EcrtExtApi.h". Please refer to "EcrtExtApi.h" for more detailed description and error handling.
    /// </summary>
    public partial class CEcMasterDotNet : IDisposable
    {
        /// <summary>
        /// See api-ref ecAoeRead
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="dwIndexGroup">in  </param>
        /// <param name="dwIndexOffset">in  </param>
        /// <param name="dwDataLen">in  </param>
        /// <param name="pbyData">in/out  </param>
        /// <param name="pdwDataOutLen">out  </param>
        /// <param name="pdwErrorCode">out  </param>
        /// <param name="pdwCmdResult">out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeRead(
            UInt32 dwSlaveId
           ,ref DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt32 dwIndexGroup
           ,UInt32 dwIndexOffset
           ,UInt32 dwDataLen
           ,byte[] pbyData
           ,out UInt32 pdwDataOutLen
           ,out UInt32 pdwErrorCode
           ,out UInt32 pdwCmdResult
           ,UInt32 dwTimeout
        )
        {
            // Each argument goes through CEcWrapperTypes.Conv into a local of the native-side
            // type, and that local is what reaches the native call, so a change to a parameter
            // after this point has no effect on the call.
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            // The managed net id is turned into the SDN_ structure that the native signature
            // takes; the native call receives this local by reference.
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_DWORD _dwIndexGroup = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexGroup);
            EC_T_DWORD _dwIndexOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexOffset);
            EC_T_DWORD _dwDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwDataLen);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            // C# requires an out parameter to be assigned before it is read, so each one is zeroed
            // first and then passed through Conv. A caller therefore sees 0 in any out value the
            // native call does not fill.
            pdwDataOutLen = 0; UInt32 _pdwDataOutLen = (UInt32)CEcWrapperTypes.Conv(pdwDataOutLen);
            pdwErrorCode = 0; UInt32 _pdwErrorCode = (UInt32)CEcWrapperTypes.Conv(pdwErrorCode);
            pdwCmdResult = 0; UInt32 _pdwCmdResult = (UInt32)CEcWrapperTypes.Conv(pdwCmdResult);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            // The raw native result is mapped to ECError here. The out values below are copied
            // back whether or not this result reports an error, so the caller must check tRes
            // before trusting them.
            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeRead(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,ref _poTargetNetId
                    ,_wTargetPort
                    ,_dwIndexGroup
                    ,_dwIndexOffset
                    ,_dwDataLen
                    ,_pbyData
                    ,ref _pdwDataOutLen
                    ,ref _pdwErrorCode
                    ,ref _pdwCmdResult
                    ,_dwTimeout
                )
               );
            // The native call wrote into the ref locals, which are separate UInt32 values. Without
            // these copies the caller's out parameters would stay 0.
            pdwCmdResult = _pdwCmdResult;
            pdwErrorCode = _pdwErrorCode;
            pdwDataOutLen = _pdwDataOutLen;




            return tRes;
        }


        /// <summary>
        /// See api-ref ecAoeReadReq
        /// </summary>
        /// <param name="pMbxTfer">in  </param>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="dwIndexGroup">in  </param>
        /// <param name="dwIndexOffset">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeReadReq(
            IntPtr pMbxTfer
           ,UInt32 dwSlaveId
           ,DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt32 dwIndexGroup
           ,UInt32 dwIndexOffset
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // pMbxTfer is an unmanaged handle passed through unchanged. The caller owns it and
            // must keep it valid until the request completes.
            IntPtr _pMbxTfer = (IntPtr)CEcWrapperTypes.Conv(pMbxTfer);
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            // The net id is taken by value here and passed to the native request by value, unlike
            // the by-reference form in AoeRead.
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_DWORD _dwIndexGroup = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexGroup);
            EC_T_DWORD _dwIndexOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexOffset);
            EC_T_DWORD _dwTimeout = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeReadReq(
                    m_dwMasterInstanceId
                    ,_pMbxTfer
                    ,_dwSlaveId
                    ,_poTargetNetId
                    ,_wTargetPort
                    ,_dwIndexGroup
                    ,_dwIndexOffset
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecAoeWrite
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="dwIndexGroup">in  </param>
        /// <param name="dwIndexOffset">in  </param>
        /// <param name="dwDataLen">in  </param>
        /// <param name="pbyData">in  </param>
        /// <param name="pdwErrorCode">out  </param>
        /// <param name="pdwCmdResult">out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeWrite(
            UInt32 dwSlaveId
           ,ref DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt32 dwIndexGroup
           ,UInt32 dwIndexOffset
           ,UInt32 dwDataLen
           ,byte[] pbyData
           ,out UInt32 pdwErrorCode
           ,out UInt32 pdwCmdResult
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_DWORD _dwIndexGroup = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexGroup);
            EC_T_DWORD _dwIndexOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexOffset);
            EC_T_DWORD _dwDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwDataLen);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            // The out values are zeroed so the method compiles and so a failed call leaves them at
            // 0.
            pdwErrorCode = 0; UInt32 _pdwErrorCode = (UInt32)CEcWrapperTypes.Conv(pdwErrorCode);
            pdwCmdResult = 0; UInt32 _pdwCmdResult = (UInt32)CEcWrapperTypes.Conv(pdwCmdResult);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeWrite(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,ref _poTargetNetId
                    ,_wTargetPort
                    ,_dwIndexGroup
                    ,_dwIndexOffset
                    ,_dwDataLen
                    ,_pbyData
                    ,ref _pdwErrorCode
                    ,ref _pdwCmdResult
                    ,_dwTimeout
                )
               );
            // The command result and error code are copied out only after the native call has
            // returned.
            pdwCmdResult = _pdwCmdResult;
            pdwErrorCode = _pdwErrorCode;




            return tRes;
        }


        /// <summary>
        /// See api-ref ecAoeWriteReq
        /// </summary>
        /// <param name="pMbxTfer">in  </param>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="dwIndexGroup">in  </param>
        /// <param name="dwIndexOffset">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeWriteReq(
            IntPtr pMbxTfer
           ,UInt32 dwSlaveId
           ,DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt32 dwIndexGroup
           ,UInt32 dwIndexOffset
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            IntPtr _pMbxTfer = (IntPtr)CEcWrapperTypes.Conv(pMbxTfer);
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_DWORD _dwIndexGroup = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexGroup);
            EC_T_DWORD _dwIndexOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexOffset);
            EC_T_DWORD _dwTimeout = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeWriteReq(
                    m_dwMasterInstanceId
                    ,_pMbxTfer
                    ,_dwSlaveId
                    ,_poTargetNetId
                    ,_wTargetPort
                    ,_dwIndexGroup
                    ,_dwIndexOffset
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecAoeReadWrite
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="dwIndexGroup">in  </param>
        /// <param name="dwIndexOffset">in  </param>
        /// <param name="dwReadDataLen">in  </param>
        /// <param name="dwWriteDataLen">in  </param>
        /// <param name="pbyData">in  </param>
        /// <param name="pdwDataOutLen">out  </param>
        /// <param name="pdwErrorCode">out  </param>
        /// <param name="pdwCmdResult">out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeReadWrite(
            UInt32 dwSlaveId
           ,ref DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt32 dwIndexGroup
           ,UInt32 dwIndexOffset
           ,UInt32 dwReadDataLen
           ,UInt32 dwWriteDataLen
           ,byte[] pbyData
           ,out UInt32 pdwDataOutLen
           ,out UInt32 pdwErrorCode
           ,out UInt32 pdwCmdResult
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_DWORD _dwIndexGroup = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexGroup);
            EC_T_DWORD _dwIndexOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwIndexOffset);
            // Read and write lengths are passed separately while pbyData is a single buffer, so
            // the buffer must be at least as large as the larger of the two lengths.
            EC_T_DWORD _dwReadDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwReadDataLen);
            EC_T_DWORD _dwWriteDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwWriteDataLen);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            pdwDataOutLen = 0; UInt32 _pdwDataOutLen = (UInt32)CEcWrapperTypes.Conv(pdwDataOutLen);
            pdwErrorCode = 0; UInt32 _pdwErrorCode = (UInt32)CEcWrapperTypes.Conv(pdwErrorCode);
            pdwCmdResult = 0; UInt32 _pdwCmdResult = (UInt32)CEcWrapperTypes.Conv(pdwCmdResult);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeReadWrite(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,ref _poTargetNetId
                    ,_wTargetPort
                    ,_dwIndexGroup
                    ,_dwIndexOffset
                    ,_dwReadDataLen
                    ,_dwWriteDataLen
                    ,_pbyData
                    ,ref _pdwDataOutLen
                    ,ref _pdwErrorCode
                    ,ref _pdwCmdResult
                    ,_dwTimeout
                )
               );
            // The values are copied back in the same way as in AoeRead, so each out parameter
            // reflects what the native call wrote, or 0.
            pdwCmdResult = _pdwCmdResult;
            pdwErrorCode = _pdwErrorCode;
            pdwDataOutLen = _pdwDataOutLen;




            return tRes;
        }


        /// <summary>
        /// See api-ref ecAoeWriteControl
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="poTargetNetId">in  </param>
        /// <param name="wTargetPort">in  </param>
        /// <param name="wAoEState">in  </param>
        /// <param name="wDeviceState">in  </param>
        /// <param name="dwDataLen">in  </param>
        /// <param name="pbyData">in  </param>
        /// <param name="pdwErrorCode">in/out  </param>
        /// <param name="pdwCmdResult">in/out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code, EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError AoeWriteControl(
            UInt32 dwSlaveId
           ,DN_EC_T_AOE_NETID poTargetNetId
           ,UInt16 wTargetPort
           ,UInt16 wAoEState
           ,UInt16 wDeviceState
           ,UInt32 dwDataLen
           ,byte[] pbyData
           ,ref UInt32 pdwErrorCode
           ,ref UInt32 pdwCmdResult
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            SDN_EC_T_AOE_NETID _poTargetNetId = (SDN_EC_T_AOE_NETID)CEcWrapperTypes.Conv(poTargetNetId);
            EC_T_WORD _wTargetPort = (EC_T_WORD)CEcWrapperTypes.Conv(wTargetPort);
            EC_T_WORD _wAoEState = (EC_T_WORD)CEcWrapperTypes.Conv(wAoEState);
            EC_T_WORD _wDeviceState = (EC_T_WORD)CEcWrapperTypes.Conv(wDeviceState);
            EC_T_DWORD _dwDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwDataLen);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            // These are ref parameters, so their incoming values, not zero, are what pass through
            // Conv.
            UInt32 _pdwErrorCode = (UInt32)CEcWrapperTypes.Conv(pdwErrorCode);
            UInt32 _pdwCmdResult = (UInt32)CEcWrapperTypes.Conv(pdwCmdResult);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAoeWriteControl(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,_poTargetNetId
                    ,_wTargetPort
                    ,_wAoEState
                    ,_wDeviceState
                    ,_dwDataLen
                    ,_pbyData
                    ,ref _pdwErrorCode
                    ,ref _pdwCmdResult
                    ,_dwTimeout
                )
               );
            pdwCmdResult = _pdwCmdResult;
            pdwErrorCode = _pdwErrorCode;

            return tRes;
        }


        /// <summary>
        /// See api-ref ecVoeRead
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="pbyData">in/out  </param>
        /// <param name="dwDataLen">in  </param>
        /// <param name="pdwOutDataLen">out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError VoeRead(
            UInt32 dwSlaveId
           ,byte[] pbyData
           ,UInt32 dwDataLen
           ,out UInt32 pdwOutDataLen
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            EC_T_DWORD _dwDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwDataLen);
            // pdwOutDataLen starts at 0, so a caller that ignores the result code and reads this
            // value on failure gets an empty length rather than stale data.
            pdwOutDataLen = 0; UInt32 _pdwOutDataLen = (UInt32)CEcWrapperTypes.Conv(pdwOutDataLen);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecVoeRead(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,_pbyData
                    ,_dwDataLen
                    ,ref _pdwOutDataLen
                    ,_dwTimeout
                )
               );
            // The length actually received is reported through this copy. It can be smaller than
            // dwDataLen, and only that many bytes of pbyData are meaningful.
            pdwOutDataLen = _pdwOutDataLen;




            return tRes;
        }


        /// <summary>
        /// See api-ref ecVoeWrite
        /// </summary>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="pbyData">in  </param>
        /// <param name="dwDataLen">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError VoeWrite(
            UInt32 dwSlaveId
           ,byte[] pbyData
           ,UInt32 dwDataLen
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            EC_T_DWORD _dwDataLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwDataLen);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecVoeWrite(
                    m_dwMasterInstanceId
                    ,_dwSlaveId
                    ,_pbyData
                    ,_dwDataLen
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecVoeWriteReq
        /// </summary>
        /// <param name="pMbxTfer">in  </param>
        /// <param name="dwSlaveId">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is a nonzero error code in case of error and EC_E_NOERROR otherwise (module ligSlave.dll/libSlave.so required) </returns>
        public ECError VoeWriteReq(
            IntPtr pMbxTfer
           ,UInt32 dwSlaveId
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // As with the AoE request forms, the transfer handle is passed through untouched, and
            // its lifetime belongs to the caller.
            IntPtr _pMbxTfer = (IntPtr)CEcWrapperTypes.Conv(pMbxTfer);
            EC_T_DWORD _dwSlaveId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwSlaveId);
            EC_T_DWORD _dwTimeout = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecVoeWriteReq(
                    m_dwMasterInstanceId
                    ,_pMbxTfer
                    ,_dwSlaveId
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecGetProcessData
        /// </summary>
        /// <param name="bOutputData">in. If true, read Output data, else read input data. </param>
        /// <param name="dwOffset">in. Offset in image. </param>
        /// <param name="pbyData">in/out.  </param>
        /// <param name="dwLength">in. Data length. </param>
        /// <param name="dwTimeout">in. Time in msec to wait for answer before calling ecm_getabtmessage. See remark. </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError GetProcessData(
            bool bOutputData
           ,UInt32 dwOffset
           ,byte[] pbyData
           ,UInt32 dwLength
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // bOutputData chooses between the output image and the input image. dwOffset is a byte
            // offset into the chosen image.
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            EC_T_DWORD _dwOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwOffset);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            // Example: dwOffset 8 with dwLength 4 reaches bytes 8 through 11 of the image. pbyData
            // must therefore hold at least dwLength bytes.
            EC_T_DWORD _dwLength = (EC_T_DWORD)CEcWrapperTypes.Conv(dwLength);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecGetProcessData(
                    m_dwMasterInstanceId
                    ,_bOutputData
                    ,_dwOffset
                    ,_pbyData
                    ,_dwLength
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecSetProcessData
        /// </summary>
        /// <param name="bOutputData">in. If true, write Output data, else write input data. Write input data will return error. </param>
        /// <param name="dwOffset">in. Offset in image. </param>
        /// <param name="pbyData">in.  </param>
        /// <param name="dwLength">in. Data length. If dwOffset+dwLength exceeds image length the error EC_E_INVALIDSIZE is returned. </param>
        /// <param name="dwTimeout">in. Time in msec to wait for answer before calling ecm_getabtmessage. </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError SetProcessData(
            bool bOutputData
           ,UInt32 dwOffset
           ,byte[] pbyData
           ,UInt32 dwLength
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            // The bound dwOffset+dwLength is checked against the image length natively. Example:
            // with a 64-byte image, offset 60 and length 8 fail with EC_E_INVALIDSIZE.
            EC_T_DWORD _dwOffset = (EC_T_DWORD)CEcWrapperTypes.Conv(dwOffset);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            EC_T_DWORD _dwLength = (EC_T_DWORD)CEcWrapperTypes.Conv(dwLength);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecSetProcessData(
                    m_dwMasterInstanceId
                    ,_bOutputData
                    ,_dwOffset
                    ,_pbyData
                    ,_dwLength
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecSetProcessDataBits
        /// </summary>
        /// <param name="bOutputData">in  </param>
        /// <param name="dwBitOffsetPd">in  </param>
        /// <param name="pbyDataSrc">in  </param>
        /// <param name="dwBitLengthSrc">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> DE_E_NOERROR or error code. </returns>
        public ECError SetProcessDataBits(
            bool bOutputData
           ,UInt32 dwBitOffsetPd
           ,byte[] pbyDataSrc
           ,UInt32 dwBitLengthSrc
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            // The offset here is in bits, not bytes. Example: bit offset 19 is bit 3 of byte 2.
            EC_T_DWORD _dwBitOffsetPd = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitOffsetPd);
            EC_T_BYTE[] _pbyDataSrc = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyDataSrc);
            // dwBitLengthSrc counts bits, so pbyDataSrc needs at least (dwBitLengthSrc + 7) / 8
            // bytes. Example: 12 bits need 2 bytes.
            EC_T_DWORD _dwBitLengthSrc = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitLengthSrc);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecSetProcessDataBits(
                    m_dwMasterInstanceId
                    ,_bOutputData
                    ,_dwBitOffsetPd
                    ,_pbyDataSrc
                    ,_dwBitLengthSrc
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecGetProcessDataBits
        /// </summary>
        /// <param name="bOutputData">in  </param>
        /// <param name="dwBitOffsetPd">in  </param>
        /// <param name="pbyDataDst">in  </param>
        /// <param name="dwBitLengthDst">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError GetProcessDataBits(
            bool bOutputData
           ,UInt32 dwBitOffsetPd
           ,byte[] pbyDataDst
           ,UInt32 dwBitLengthDst
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            EC_T_DWORD _dwBitOffsetPd = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitOffsetPd);
            EC_T_BYTE[] _pbyDataDst = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyDataDst);
            // The destination length is in bits, so pbyDataDst needs at least (dwBitLengthDst + 7)
            // / 8 bytes.
            EC_T_DWORD _dwBitLengthDst = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitLengthDst);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecGetProcessDataBits(
                    m_dwMasterInstanceId
                    ,_bOutputData
                    ,_dwBitOffsetPd
                    ,_pbyDataDst
                    ,_dwBitLengthDst
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecForceProcessDataBits
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="bOutputData">in  </param>
        /// <param name="dwBitOffsetPd">in  </param>
        /// <param name="wBitLength">in  </param>
        /// <param name="pbyData">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError ForceProcessDataBits(
            UInt32 dwClientId
           ,bool bOutputData
           ,UInt32 dwBitOffsetPd
           ,UInt16 wBitLength
           ,byte[] pbyData
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // dwClientId ties the forced bits to one client, so the same id must be used later to
            // release them.
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            EC_T_DWORD _dwBitOffsetPd = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitOffsetPd);
            // wBitLength is a 16-bit count, so a single force call covers at most 65535 bits.
            EC_T_WORD _wBitLength = (EC_T_WORD)CEcWrapperTypes.Conv(wBitLength);
            EC_T_BYTE[] _pbyData = (EC_T_BYTE[])CEcWrapperTypes.Conv(pbyData);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecForceProcessDataBits(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_bOutputData
                    ,_dwBitOffsetPd
                    ,_wBitLength
                    ,_pbyData
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecReleaseProcessDataBits
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="bOutputData">in  </param>
        /// <param name="dwBitOffsetPd">in  </param>
        /// <param name="wBitLength">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError ReleaseProcessDataBits(
            UInt32 dwClientId
           ,bool bOutputData
           ,UInt32 dwBitOffsetPd
           ,UInt16 wBitLength
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // Release names the same client, image, bit offset and length that the force call
            // used.
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            bool _bOutputData = (bool)CEcWrapperTypes.Conv(bOutputData);
            EC_T_DWORD _dwBitOffsetPd = (EC_T_DWORD)CEcWrapperTypes.Conv(dwBitOffsetPd);
            EC_T_WORD _wBitLength = (EC_T_WORD)CEcWrapperTypes.Conv(wBitLength);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecReleaseProcessDataBits(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_bOutputData
                    ,_dwBitOffsetPd
                    ,_wBitLength
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// See api-ref ecReleaseAllProcessDataBits
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError ReleaseAllProcessDataBits(
            UInt32 dwClientId
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            // This releases every bit forced under dwClientId in one call.
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecReleaseAllProcessDataBits(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// Get the number of the connected EtherCAT slaves.
        /// See api-ref ecGetNumConnectedSlaves
        /// </summary>
        /// <returns> The number of connected slaves </returns>
        public UInt32 GetNumConnectedSlaves()
        {
            UInt32 _res;
            // The native count is returned as a plain number, not as an error code, so 0 means no
            // slaves are connected.
            _res =
                (UInt32)CEcWrapperTypes.ConvRes(
                    CEcWrapper.ecGetNumConnectedSlaves(
                    m_dwMasterInstanceId
                )
            );

            return _res;
        }


        /// <summary>
        /// Get number of connected EtherCAT slaves on main device over all Links.
        /// </summary>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError GetNumConnectedSlavesMain()
        {
            ECError tRes;
            // The native result is mapped through ConvResAsError and returned as ECError, in the
            // same way as the redundancy variant below.
            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecGetNumConnectedSlavesMain(
                    m_dwMasterInstanceId
                )
               );

            return tRes;
        }


        /// <summary>
        /// Get number of connected EtherCAT slaves on redundancy device over all Links.
        /// </summary>
        /// <returns> EC_E_NOERROR or error code. </returns>
        public ECError GetNumConnectedSlavesRed()
        {
            ECError tRes;
            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecGetNumConnectedSlavesRed(
                    m_dwMasterInstanceId
                )
               );

            return tRes;
        }


        /// <summary>
        /// ecReadSlaveEEPRomReq
        /// See api-ref ecReadSlaveEEPRomReq
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="dwTferId">in  </param>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="wEEPRomStartOffset">in  </param>
        /// <param name="pwReadData">in/out  </param>
        /// <param name="dwReadLen">in  </param>
        /// <param name="pdwNumOutData">in/out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError ReadSlaveEEPRomReq(
            UInt32 dwClientId
           ,UInt32 dwTferId
           ,bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,UInt16 wEEPRomStartOffset
           ,ref UInt16 pwReadData
           ,UInt32 dwReadLen
           ,ref UInt32 pdwNumOutData
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            EC_T_DWORD _dwTferId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTferId);
            // bFixedAddressing decides how wSlaveAddress is read, as a fixed station address or as
            // a position on the bus.
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            EC_T_WORD _wEEPRomStartOffset = (EC_T_WORD)CEcWrapperTypes.Conv(wEEPRomStartOffset);
            // pwReadData is a single ref UInt16 passed by reference into the native call, while
            // dwReadLen states the length of the read.
            EC_T_DWORD _dwReadLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwReadLen);
            // pdwNumOutData is a ref parameter, so its incoming value passes through Conv before
            // the native call.
            UInt32 _pdwNumOutData = (UInt32)CEcWrapperTypes.Conv(pdwNumOutData);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecReadSlaveEEPRomReq(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_dwTferId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_wEEPRomStartOffset
                    ,ref pwReadData
                    ,_dwReadLen
                    ,ref _pdwNumOutData
                    ,_dwTimeout
                )
               );
            pdwNumOutData = _pdwNumOutData;




            return tRes;
        }


        /// <summary>
        /// ecWriteSlaveEEPRomReq
        /// See api-ref ecWriteSlaveEEPRomReq
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="dwTferId">in  </param>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="wEEPRomStartOffset">in  </param>
        /// <param name="pwWriteData">in  </param>
        /// <param name="dwWriteLen">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError WriteSlaveEEPRomReq(
            UInt32 dwClientId
           ,UInt32 dwTferId
           ,bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,UInt16 wEEPRomStartOffset
           ,ref UInt16 pwWriteData
           ,UInt32 dwWriteLen
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            EC_T_DWORD _dwTferId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTferId);
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            EC_T_WORD _wEEPRomStartOffset = (EC_T_WORD)CEcWrapperTypes.Conv(wEEPRomStartOffset);
            // A single ref UInt16 is passed as the write source together with dwWriteLen.
            EC_T_DWORD _dwWriteLen = (EC_T_DWORD)CEcWrapperTypes.Conv(dwWriteLen);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecWriteSlaveEEPRomReq(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_dwTferId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_wEEPRomStartOffset
                    ,ref pwWriteData
                    ,_dwWriteLen
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecReloadSlaveEEPRom
        /// See api-ref ecReloadSlaveEEPRom
        /// </summary>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError ReloadSlaveEEPRom(
            bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecReloadSlaveEEPRom(
                    m_dwMasterInstanceId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecReloadSlaveEEPRomReq
        /// See api-ref ecReloadSlaveEEPRomReq
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="dwTferId">in  </param>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError ReloadSlaveEEPRomReq(
            UInt32 dwClientId
           ,UInt32 dwTferId
           ,bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            // dwTferId, together with dwClientId, identifies this request among concurrent
            // requests of the same client.
            EC_T_DWORD _dwTferId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTferId);
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecReloadSlaveEEPRomReq(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_dwTferId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecResetSlaveController
        /// See api-ref ecResetSlaveController
        /// </summary>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError ResetSlaveController(
            bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecResetSlaveController(
                    m_dwMasterInstanceId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecAssignSlaveEEPRom
        /// See api-ref ecAssignSlaveEEPRom
        /// </summary>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="bSlavePDIAccessEnable">in  </param>
        /// <param name="bForceAssign">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is error code </returns>
        public ECError AssignSlaveEEPRom(
            bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,bool bSlavePDIAccessEnable
           ,bool bForceAssign
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            // bSlavePDIAccessEnable and bForceAssign are passed to the native call unchanged.
            // Their meaning is defined natively.
            bool _bSlavePDIAccessEnable = (bool)CEcWrapperTypes.Conv(bSlavePDIAccessEnable);
            bool _bForceAssign = (bool)CEcWrapperTypes.Conv(bForceAssign);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAssignSlaveEEPRom(
                    m_dwMasterInstanceId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_bSlavePDIAccessEnable
                    ,_bForceAssign
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecAssignSlaveEEPRomReq
        /// See api-ref ecAssignSlaveEEPRomReq
        /// </summary>
        /// <param name="dwClientId">in  </param>
        /// <param name="dwTferId">in  </param>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="bSlavePDIAccessEnable">in  </param>
        /// <param name="bForceAssign">in  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError AssignSlaveEEPRomReq(
            UInt32 dwClientId
           ,UInt32 dwTferId
           ,bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,bool bSlavePDIAccessEnable
           ,bool bForceAssign
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            EC_T_DWORD _dwClientId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwClientId);
            EC_T_DWORD _dwTferId = (EC_T_DWORD)CEcWrapperTypes.Conv(dwTferId);
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            bool _bSlavePDIAccessEnable = (bool)CEcWrapperTypes.Conv(bSlavePDIAccessEnable);
            bool _bForceAssign = (bool)CEcWrapperTypes.Conv(bForceAssign);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecAssignSlaveEEPRomReq(
                    m_dwMasterInstanceId
                    ,_dwClientId
                    ,_dwTferId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,_bSlavePDIAccessEnable
                    ,_bForceAssign
                    ,_dwTimeout
                )
               );




            return tRes;
        }


        /// <summary>
        /// ecActiveSlaveEEPRom
        /// See api-ref ecActiveSlaveEEPRom
        /// </summary>
        /// <param name="bFixedAddressing">in  </param>
        /// <param name="wSlaveAddress">in  </param>
        /// <param name="pbSlavePDIAccessActive">in/out  </param>
        /// <param name="dwTimeout">in  </param>
        /// <returns> The return value is the status information or error code. </returns>
        public ECError ActiveSlaveEEPRom(
            bool bFixedAddressing
           ,UInt16 wSlaveAddress
           ,ref bool pbSlavePDIAccessActive
           ,UInt32 dwTimeout
        )
        {
            ECError tRes;
            bool _bFixedAddressing = (bool)CEcWrapperTypes.Conv(bFixedAddressing);
            EC_T_WORD _wSlaveAddress = (EC_T_WORD)CEcWrapperTypes.Conv(wSlaveAddress);
            // The incoming flag value is passed by reference into the native call.
            bool _pbSlavePDIAccessActive = (bool)CEcWrapperTypes.Conv(pbSlavePDIAccessActive);
            UInt32 _dwTimeout = (UInt32)CEcWrapperTypes.Conv(dwTimeout);

            tRes =
                CEcWrapperTypes.ConvResAsError(
                    CEcWrapper.ecActiveSlaveEEPRom(
                    m_dwMasterInstanceId
                    ,_bFixedAddressing
                    ,_wSlaveAddress
                    ,ref _pbSlavePDIAccessActive
                    ,_dwTimeout
                )
               );
            pbSlavePDIAccessActive = _pbSlavePDIAccessActive;




            return tRes;
        }
    }
}
