/*
 * Converts values between two parallel families of types matched by name: internal structures
 * prefixed SDN_ and public ones prefixed DN_, plus two special names whose public form has no
 * prefix. Conv finds the counterpart type through reflection and creates an instance, and
 * CopyFields fills it by copying same-named public fields, calling Conv again on each value so
 * nested structures convert as well. The notification helpers take a native buffer pointer,
 * marshal it into the SDN_ structure chosen by the notification code and pass it to Conv, so
 * callers get the DN_ form. GetNotificationDataType sorts notification codes into error, notify or
 * default groups, and ConvMasterOdData picks an empty internal object for a master
 * object-dictionary index. The only shared state is the read-only Specials name table.
 */
namespace EcMasterDotNet.InternalTypes
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// All members are static and hold no per-call state, so the methods can be called in any
    /// order; each works only on its arguments and the read-only Specials table.
    /// </summary>
    internal class CEcWrapperTypes
    {
        /// <summary>
        /// Just for conversion of types whose names are different between C# and C++, with exceptions to pass C++.
        /// </summary>
        static readonly string[] Specials = { "REGISTERRESULTS", "EC_T_IOCTLOPARMS" };

        /// <summary>
        /// Convert an NI-EC type to DN-EC type or vice versa
        /// </summary>
        /// <param name="source">An object to convert</param>
        /// <returns>Converted object</returns>
        public static Object Conv(Object source)
        {
            // Null has no runtime type to look up, so it is returned at once.
            if (source == null)
            {
                return null;
            }
            Type type1 = source.GetType();
            // Only the bare type name is used, so the namespace of the source type plays no part
            // in choosing the target.
            String name1 = type1.Name;

            // Enum values are returned as the same value even when their type name starts with
            // SDN_ or DN_, so enum fields are copied as they are.
            if (type1.IsEnum == true)
            {
                return source;
            }

            // Set DN-EC type name or NI-EC type name to convert
            String name;
            String name2 = "";
            // Special names are checked in both directions: REGISTERRESULTS maps to
            // EcMasterDotNet.InternalTypes.SDN_REGISTERRESULTS, and SDN_REGISTERRESULTS maps back
            // to EcMasterDotNet.REGISTERRESULTS, with no DN_ on the public side.
            foreach (var s in Specials)
            {
                // Type.Name has no namespace, so the comparison is on the bare name, and the loop
                // ends at the first match.
                if (name1.Equals(s))
                {
                    // The target name is namespace-qualified because Type.GetType below needs the
                    // full name.
                    name2 = "EcMasterDotNet.InternalTypes.SDN_" + s;
                    break;
                }
                if (name1.Equals("SDN_" + s))
                {
                    name2 = "EcMasterDotNet." + s;
                    break;
                }
            }
            // A special match wins over the prefix rules below, which would otherwise turn
            // SDN_REGISTERRESULTS into DN_REGISTERRESULTS.
            if (name2.Length > 0)
            {
                name = name2;
            }
            else if (name1.StartsWith("SDN_") == true)
            {
                // Example: SDN_EC_T_STATECHANGE becomes EcMasterDotNet.DN_EC_T_STATECHANGE.
                // Replace acts on every occurrence of the text, not only on the leading prefix.
                name = name1.Replace("SDN_", "EcMasterDotNet.DN_");
            }
            else if (name1.StartsWith("DN_") == true)
            {
                // Example: DN_EC_T_WKCERR_DESC becomes
                // EcMasterDotNet.InternalTypes.SDN_EC_T_WKCERR_DESC.
                name = name1.Replace("DN_", "EcMasterDotNet.InternalTypes.SDN_");
            }
            else
            {
                // Any other type, such as a primitive, string, IntPtr or an array of primitives,
                // comes back as the same object. This lets CopyFields call Conv on every field
                // value without checking its kind. It also means an array is shared between source
                // and destination, not copied.
                return source;
            }

            // The name has no assembly part, so Type.GetType finds the target only in the calling
            // assembly or the core library. With throwOnError set to true, a missing type raises
            // an exception, and the catch turns that into returning source. For a struct target,
            // Activator.CreateInstance returns a boxed instance, and CopyFields writes into that
            // box, so the filled values are what is returned.
            try
            {
                // Get Type object
                Type type2 = Type.GetType(name, true);

                // create instance
                Object converted = Activator.CreateInstance(type2);

                // Copy the data
                CopyFields(source, converted);

                // return converted object
                return converted;
            }
            catch (Exception)
            {
                // Partly copied data in converted is discarded here; only source is ever returned after a
                // failure.
                return source;
            }
        }

        /// <summary>
        /// Copy the fields from source to destination
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="destination">Destination object</param>
        private static void CopyFields(Object source, Object destination)
        {
            // Only public instance fields take part; properties and non-public fields are ignored.
            // Fields are matched by exact, case-sensitive name, so a destination field with no
            // match keeps the default from Activator.CreateInstance, and a source field with no
            // match is dropped.
            Type type1 = source.GetType();
            FieldInfo[] fields1 = type1.GetFields(BindingFlags.Instance | BindingFlags.Public);
            Type type2 = destination.GetType();
            FieldInfo[] fields2 = type2.GetFields(BindingFlags.Instance | BindingFlags.Public);
            // Matching compares every source field against the destination fields, stopping at the
            // first field with the same name.
            foreach (FieldInfo field1 in fields1)
            {
                foreach (FieldInfo field2 in fields2)
                {
                    if (field1.Name.Equals(field2.Name) == true)
                    {
                        Object val   = type1.GetField(field1.Name).GetValue(source);
                        // Conv runs recursively on each value. A nested SDN_ or DN_ structure is
                        // replaced by its counterpart, while primitives, enums and arrays come
                        // back as the same object. If a nested conversion fails, Conv returns the
                        // unconverted value. When that value's type does not fit the destination
                        // field, SetValue throws; this ends the copy and makes the outer Conv
                        // return its own source.
                        if (val != null) val  = Conv(val); // Null or Non-simple type value for conversion
                        // When the destination is a boxed struct, this writes into the box the
                        // caller holds, not into a temporary copy.
                        type2.GetField(field2.Name).SetValue(destination, val);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Convert EC_E_ERROR to SDN_ECError
        /// </summary>
        /// <param name="obj">EC_E_ERROR to convert</param>
        /// <returns>Converted object</returns>
        public static ECError ConvResAsError(UInt32 obj)
        {
            // A direct cast of the native result code; no lookup or range check happens here.
            return (ECError)obj;            
        }


        /// <summary>
        /// Pass EC_T_DWORD, EC_T_USER_P or void* through unchanged
        /// </summary>
        /// <param name="obj">EC_T_DWORD, EC_T_USER_P or void*</param>
        /// <returns>The same object</returns>
        public static Object ConvRes(Object obj)
        {
            // Identity: the same reference or boxed value comes back, with no conversion or copy.
            return obj;
        }

        /// <summary>
        /// Category that GetNotificationDataType gives a notification code. The members take the
        /// implicit values Default 0, Error 1 and Notify 2, stored as uint.
        /// </summary>
        public enum NotificationDataType : uint
        {
            Default = 0,
            Error,
            Notify,
        }

        /// <summary>
        /// Classifies a code by fixed case lists: the first group gives Notify, the second gives
        /// Error, and every code in neither list gives Default. MBOXRCV gets Default even though
        /// ConvNotificationData decodes a payload for it, so putting a code in one switch does not
        /// put it in the other.
        /// </summary>
        public static NotificationDataType GetNotificationDataType(DN_NotifyCode code)
        {
            switch (code)
            {
                // The grouping follows these case labels alone, not the payload layout; for
                // example, ETH_LINK_NOT_CONNECTED and STATUS_SLAVE_ERROR are in the Notify group
                // here.
                case DN_NotifyCode.STATECHANGED:
                case DN_NotifyCode.ETH_LINK_CONNECTED:
                case DN_NotifyCode.SB_STATUS:
                case DN_NotifyCode.DC_STATUS:
                case DN_NotifyCode.DC_SLV_SYNC:
                case DN_NotifyCode.SB_MISMATCH:
                case DN_NotifyCode.DCL_STATUS:
                case DN_NotifyCode.DCM_SYNC:
                case DN_NotifyCode.DCX_SYNC:
                case DN_NotifyCode.SLAVE_STATECHANGED:
                case DN_NotifyCode.SLAVES_STATECHANGED:
                case DN_NotifyCode.RAWCMD_DONE:
                case DN_NotifyCode.COE_TX_PDO:
                case DN_NotifyCode.SLAVE_PRESENCE:
                case DN_NotifyCode.SLAVES_PRESENCE:
                case DN_NotifyCode.REFCLOCK_PRESENCE:
                case DN_NotifyCode.MASTER_RED_STATECHANGED:
                case DN_NotifyCode.MASTER_RED_FOREIGN_SRC_MAC:
                case DN_NotifyCode.SLAVE_REGISTER_TRANSFER:
                case DN_NotifyCode.PORT_OPERATION:
                case DN_NotifyCode.SB_DUPLICATE_HC_NODE:
                case DN_NotifyCode.HC_DETECTADDGROUPS:
                case DN_NotifyCode.HC_PROBEALLGROUPS:
                case DN_NotifyCode.SLAVE_IDENTIFICATION:
                case DN_NotifyCode.HC_TOPOCHGDONE:
                case DN_NotifyCode.NOT_ALL_DEVICES_OPERATIONAL:
                case DN_NotifyCode.ETH_LINK_NOT_CONNECTED:
                case DN_NotifyCode.RED_LINEBRK:
                case DN_NotifyCode.STATUS_SLAVE_ERROR:
                case DN_NotifyCode.CLIENTREGISTRATION_DROPPED:
                case DN_NotifyCode.RED_LINEFIXED:
                case DN_NotifyCode.ALL_DEVICES_OPERATIONAL:
                case DN_NotifyCode.LINE_CROSSED:
                    return NotificationDataType.Notify;

                // SLAVE_NOT_ADDRESSABLE sits in this group and shares the working-counter payload
                // layout with the WKC codes in ConvNotificationData.
                case DN_NotifyCode.CYCCMD_WKC_ERROR:
                case DN_NotifyCode.MASTER_INITCMD_WKC_ERROR:
                case DN_NotifyCode.SLAVE_INITCMD_WKC_ERROR:
                case DN_NotifyCode.EOE_MBXSND_WKC_ERROR:
                case DN_NotifyCode.COE_MBXSND_WKC_ERROR:
                case DN_NotifyCode.FOE_MBXSND_WKC_ERROR:
                case DN_NotifyCode.FRAME_RESPONSE_ERROR:
                case DN_NotifyCode.SLAVE_INITCMD_RESPONSE_ERROR:
                case DN_NotifyCode.MASTER_INITCMD_RESPONSE_ERROR:
                case DN_NotifyCode.MBSLAVE_INITCMD_TIMEOUT:
                case DN_NotifyCode.SLAVE_ERROR_STATUS_INFO:
                case DN_NotifyCode.SLAVE_NOT_ADDRESSABLE:
                case DN_NotifyCode.SOE_MBXSND_WKC_ERROR:
                case DN_NotifyCode.SOE_WRITE_ERROR:
                case DN_NotifyCode.MBSLAVE_COE_SDO_ABORT:
                case DN_NotifyCode.FOE_MBSLAVE_ERROR:
                case DN_NotifyCode.MBXRCV_INVALID_DATA:
                case DN_NotifyCode.PDIWATCHDOG:
                case DN_NotifyCode.SLAVE_NOTSUPPORTED:
                case DN_NotifyCode.SLAVE_UNEXPECTED_STATE:
                case DN_NotifyCode.VOE_MBXSND_WKC_ERROR:
                case DN_NotifyCode.EEPROM_CHECKSUM_ERROR:
                case DN_NotifyCode.JUNCTION_RED_CHANGE:
                case DN_NotifyCode.SLAVES_UNEXPECTED_STATE:
                case DN_NotifyCode.SLAVES_ERROR_STATUS:
                case DN_NotifyCode.FRAMELOSS_AFTER_SLAVE:
                case DN_NotifyCode.S2SMBX_ERROR:
                    return NotificationDataType.Error;
                // Default covers every code absent from both lists, MBOXRCV included.
                default:
                    return NotificationDataType.Default;
            }
        }

        /// <summary>
        /// Convert EC_T_NOTIFICATION_PARMS.pbyInBuf to SDN_ decorated type
        /// </summary>
        /// <param name="code">Notification code</param>
        /// <param name="pbyInBuf">pbyInBuf in EC_T_NOTIFICATION_PARMS</param>
        /// <returns>SDN_ decorated object</returns>
        public static Object ConvNotificationData(DN_NotifyCode code, IntPtr pbyInBuf)
        {
            // Each code selects the SDN_ layout of the native buffer. Marshal.PtrToStructure
            // copies that structure from pbyInBuf into a managed instance, and Conv turns it into
            // the matching DN_ type. pbyInBuf must point to memory laid out as the chosen
            // structure. If Conv finds no counterpart, the caller gets the SDN_ instance instead.
            // Codes with no payload, and codes not listed, give null.
            switch (code)
            {
                case DN_NotifyCode.STATECHANGED:
                    return Conv((SDN_EC_T_STATECHANGE)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_STATECHANGE)));

                case DN_NotifyCode.ETH_LINK_CONNECTED:
                    // This code never reads pbyInBuf; null means no payload.
                    return null;

                case DN_NotifyCode.SB_STATUS:
                    return Conv((SDN_EC_T_SB_STATUS_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SB_STATUS_NTFY_DESC)));

                case DN_NotifyCode.DC_STATUS:
                    // The buffer holds one 32-bit value. ReadInt32 reads it as signed, and the
                    // cast keeps its bits, so in the default unchecked context -1 becomes
                    // 4294967295.
                    return (UInt32)Marshal.ReadInt32(pbyInBuf);

                case DN_NotifyCode.DC_SLV_SYNC:
                    return Conv((SDN_EC_T_DC_SYNC_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_DC_SYNC_NTFY_DESC)));

                case DN_NotifyCode.SB_MISMATCH:
                    return Conv((SDN_EC_T_SB_MISMATCH_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SB_MISMATCH_DESC)));

                case DN_NotifyCode.DCL_STATUS:
                    return (UInt32)Marshal.ReadInt32(pbyInBuf);

                case DN_NotifyCode.DCM_SYNC:
                    return Conv((SDN_EC_T_DCM_SYNC_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_DCM_SYNC_NTFY_DESC)));

                case DN_NotifyCode.DCX_SYNC:
                    return Conv((SDN_EC_T_DCX_SYNC_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_DCX_SYNC_NTFY_DESC)));

                case DN_NotifyCode.SLAVE_STATECHANGED:
                    return Conv((SDN_EC_T_SLAVE_STATECHANGED_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_STATECHANGED_NTFY_DESC)));

                case DN_NotifyCode.SLAVES_STATECHANGED:
                    return Conv((SDN_EC_T_SLAVES_STATECHANGED_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVES_STATECHANGED_NTFY_DESC)));

                case DN_NotifyCode.RAWCMD_DONE:
                    return Conv((SDN_EC_T_RAWCMDRESPONSE_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_RAWCMDRESPONSE_NTFY_DESC)));

                case DN_NotifyCode.COE_TX_PDO:
                    return Conv((SDN_EC_T_TX_PDO_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_TX_PDO_NTFY_DESC)));

                case DN_NotifyCode.SLAVE_PRESENCE:
                    return Conv((SDN_EC_T_SLAVE_PRESENCE_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_PRESENCE_NTFY_DESC)));

                case DN_NotifyCode.SLAVES_PRESENCE:
                    return Conv((SDN_EC_T_SLAVES_PRESENCE_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVES_PRESENCE_NTFY_DESC)));

                case DN_NotifyCode.REFCLOCK_PRESENCE:
                    return Conv((SDN_EC_T_REFCLOCK_PRESENCE_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_REFCLOCK_PRESENCE_NTFY_DESC)));

                case DN_NotifyCode.MASTER_RED_STATECHANGED:
                    return (UInt32)Marshal.ReadInt32(pbyInBuf);

                case DN_NotifyCode.MASTER_RED_FOREIGN_SRC_MAC:
                    return null;

                case DN_NotifyCode.SLAVE_REGISTER_TRANSFER:
                    return Conv((SDN_EC_T_SLAVEREGISTER_TRANSFER_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVEREGISTER_TRANSFER_NTFY_DESC)));

                case DN_NotifyCode.PORT_OPERATION:
                    return Conv((SDN_EC_T_PORT_OPERATION_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_PORT_OPERATION_NTFY_DESC)));

                case DN_NotifyCode.SLAVE_IDENTIFICATION:
                    return Conv((SDN_EC_T_SLAVE_IDENTIFICATION_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_IDENTIFICATION_NTFY_DESC)));

                // Several working-counter codes share one payload layout, so this
                // SDN_EC_T_WKCERR_DESC path repeats for each of them, and for
                // SLAVE_NOT_ADDRESSABLE, SOE_MBXSND and VOE_MBXSND further on.
                case DN_NotifyCode.CYCCMD_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.MASTER_INITCMD_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.SLAVE_INITCMD_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.EOE_MBXSND_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.COE_MBXSND_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.FOE_MBXSND_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.FRAME_RESPONSE_ERROR:
                    return Conv((SDN_EC_T_FRAME_RSPERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_FRAME_RSPERR_DESC)));

                case DN_NotifyCode.SLAVE_INITCMD_RESPONSE_ERROR:
                    // Init-command response errors, the mailbox init-command timeout and
                    // SOE_WRITE_ERROR all reuse SDN_EC_T_INITCMD_ERR_DESC.
                    return Conv((SDN_EC_T_INITCMD_ERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_INITCMD_ERR_DESC)));

                case DN_NotifyCode.MASTER_INITCMD_RESPONSE_ERROR:
                    return Conv((SDN_EC_T_INITCMD_ERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_INITCMD_ERR_DESC)));

                case DN_NotifyCode.MBSLAVE_INITCMD_TIMEOUT:
                    return Conv((SDN_EC_T_INITCMD_ERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_INITCMD_ERR_DESC)));

                case DN_NotifyCode.NOT_ALL_DEVICES_OPERATIONAL:
                    return null;

                case DN_NotifyCode.ETH_LINK_NOT_CONNECTED:
                    return null;

                case DN_NotifyCode.RED_LINEBRK:
                    return null;

                case DN_NotifyCode.STATUS_SLAVE_ERROR:
                    return null;

                case DN_NotifyCode.SLAVE_ERROR_STATUS_INFO:
                    return Conv((SDN_EC_T_SLAVE_ERROR_INFO_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_ERROR_INFO_DESC)));

                case DN_NotifyCode.SLAVE_NOT_ADDRESSABLE:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.SOE_MBXSND_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.SOE_WRITE_ERROR:
                    return Conv((SDN_EC_T_INITCMD_ERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_INITCMD_ERR_DESC)));

                case DN_NotifyCode.MBSLAVE_COE_SDO_ABORT:
                    return Conv((SDN_EC_T_MBOX_SDO_ABORT_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_MBOX_SDO_ABORT_DESC)));

                case DN_NotifyCode.CLIENTREGISTRATION_DROPPED:
                    return (UInt32)Marshal.ReadInt32(pbyInBuf);

                case DN_NotifyCode.RED_LINEFIXED:
                    return null;

                case DN_NotifyCode.FOE_MBSLAVE_ERROR:
                    return Conv((SDN_EC_T_MBOX_FOE_ABORT_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_MBOX_FOE_ABORT_DESC)));

                case DN_NotifyCode.MBXRCV_INVALID_DATA:
                    return Conv((SDN_EC_T_MBXRCV_INVALID_DATA_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_MBXRCV_INVALID_DATA_DESC)));

                case DN_NotifyCode.PDIWATCHDOG:
                    return Conv((SDN_EC_T_PDIWATCHDOG_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_PDIWATCHDOG_DESC)));

                case DN_NotifyCode.SLAVE_NOTSUPPORTED:
                    return Conv((SDN_EC_T_SLAVE_NOTSUPPORTED_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_NOTSUPPORTED_DESC)));

                case DN_NotifyCode.SLAVE_UNEXPECTED_STATE:
                    return Conv((SDN_EC_T_SLAVE_UNEXPECTED_STATE_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVE_UNEXPECTED_STATE_DESC)));

                case DN_NotifyCode.ALL_DEVICES_OPERATIONAL:
                    return null;

                case DN_NotifyCode.VOE_MBXSND_WKC_ERROR:
                    return Conv((SDN_EC_T_WKCERR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_WKCERR_DESC)));

                case DN_NotifyCode.EEPROM_CHECKSUM_ERROR:
                    return Conv((SDN_EC_T_EEPROM_CHECKSUM_ERROR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_EEPROM_CHECKSUM_ERROR_DESC)));

                case DN_NotifyCode.JUNCTION_RED_CHANGE:
                    return Conv((SDN_EC_T_JUNCTION_RED_CHANGE_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_JUNCTION_RED_CHANGE_DESC)));

                case DN_NotifyCode.SLAVES_UNEXPECTED_STATE:
                    return Conv((SDN_EC_T_SLAVES_UNEXPECTED_STATE_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVES_UNEXPECTED_STATE_DESC)));

                case DN_NotifyCode.LINE_CROSSED:
                    return Conv((SDN_EC_T_LINE_CROSSED_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_LINE_CROSSED_DESC)));

                case DN_NotifyCode.SLAVES_ERROR_STATUS:
                    return Conv((SDN_EC_T_SLAVES_ERROR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SLAVES_ERROR_DESC)));

                case DN_NotifyCode.FRAMELOSS_AFTER_SLAVE:
                    return Conv((SDN_EC_T_FRAMELOSS_AFTER_SLAVE_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_FRAMELOSS_AFTER_SLAVE_NTFY_DESC)));

                case DN_NotifyCode.S2SMBX_ERROR:
                    return Conv((SDN_EC_T_S2SMBX_ERROR_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_S2SMBX_ERROR_DESC)));

                case DN_NotifyCode.SB_DUPLICATE_HC_NODE:
                    // Duplicate hot-connect node notifications are decoded with the same layout as
                    // SB_MISMATCH.
                    return Conv((SDN_EC_T_SB_MISMATCH_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_SB_MISMATCH_DESC)));

                case DN_NotifyCode.HC_DETECTADDGROUPS:
                    // Hot-connect group detection and probing both use the detect-all-group
                    // layout.
                    return Conv((SDN_EC_T_HC_DETECTALLGROUP_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_HC_DETECTALLGROUP_NTFY_DESC)));

                case DN_NotifyCode.HC_PROBEALLGROUPS:
                    return Conv((SDN_EC_T_HC_DETECTALLGROUP_NTFY_DESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_EC_T_HC_DETECTALLGROUP_NTFY_DESC)));

                case DN_NotifyCode.HC_TOPOCHGDONE:
                    return (UInt32)Marshal.ReadInt32(pbyInBuf);

                // This buffer is not marshalled directly. It is passed to
                // CEcWrapper.ecParseMbxTransferData with two ref arguments, and the result is
                // built from what comes back: mbxTransferData supplies the header fields, and
                // mbxData is the pointer that some transfer types read their payload from.
                case DN_NotifyCode.MBOXRCV:

                    SDN_EC_T_MBXTFER mbxTransferData = new SDN_EC_T_MBXTFER();
                    // mbxData starts as IntPtr.Zero and is dereferenced only in the branches that
                    // marshal a payload, so those branches rely on the parse call having set it.
                    IntPtr mbxData = IntPtr.Zero;
                    
                    CEcWrapper.ecParseMbxTransferData(pbyInBuf, ref mbxTransferData, ref mbxData);

                    // Every branch copies the transfer type, status and error code into a new
                    // DN_EC_T_MBOXRCV and differs only in whether MbxData is filled.
                    // COE_EMERGENCY, both FOE transfers, SOE_EMERGENCY, SOE_NOTIFICATION and both
                    // AOE transfers marshal and convert a payload; the others leave MbxData at its
                    // default.
                    switch (mbxTransferData.eMbxTferType)
                    {
                        // ECAT and the CoE upload, object-list and description transfers return
                        // only the header fields; no data is placed in MbxData.
                        case DN_EC_T_MBXTFER_TYPE.ECAT:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }

                        case DN_EC_T_MBXTFER_TYPE.COE_SDO_UPLOAD:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.COE_GETODLIST:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }

                        case DN_EC_T_MBXTFER_TYPE.COE_GETOBDESC:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.COE_GETENTRYDESC:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.COE_EMERGENCY:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                // The payload layout follows the transfer type: a CoE emergency is
                                // read as SDN_EC_T_COE_EMERGENCY and converted to its DN_ form
                                // before it is stored.
                                temp.MbxData = Conv((SDN_EC_T_COE_EMERGENCY)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_COE_EMERGENCY)));
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.FOE_FILE_DOWNLOAD:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                // FOE download and upload share the same data layout.
                                temp.MbxData = Conv((SDN_EC_T_MBX_DATA_FOE)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_MBX_DATA_FOE)));
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.FOE_FILE_UPLOAD:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                temp.MbxData = Conv((SDN_EC_T_MBX_DATA_FOE)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_MBX_DATA_FOE)));
                                return temp;
                            }
                        // SoE write and read requests return only the header fields.
                        case DN_EC_T_MBXTFER_TYPE.SOE_WRITEREQUEST:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.SOE_READREQUEST:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.SOE_EMERGENCY:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                temp.MbxData = Conv((SDN_EC_T_SOE_EMERGENCY)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_SOE_EMERGENCY)));
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.SOE_NOTIFICATION:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                temp.MbxData = Conv((SDN_EC_T_SOE_NOTIFICATION)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_SOE_NOTIFICATION)));
                                return temp;
                            }
                        // VoE write and read transfers return only the header fields.
                        case DN_EC_T_MBXTFER_TYPE.VOE_MBX_WRITE:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.VOE_MBX_READ:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.AOE_WRITE:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                // AOE write and read transfers both decode an
                                // SDN_EC_T_AOE_CMD_RESPONSE.
                                temp.MbxData = Conv((SDN_EC_T_AOE_CMD_RESPONSE)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_AOE_CMD_RESPONSE)));
                                return temp;
                            }
                        case DN_EC_T_MBXTFER_TYPE.AOE_READ:
                            {
                                DN_EC_T_MBOXRCV temp = new DN_EC_T_MBOXRCV();
                                temp.eMbxTferType = mbxTransferData.eMbxTferType;
                                temp.eTferStatus = mbxTransferData.eTferStatus;
                                temp.dwErrorCode = mbxTransferData.dwErrorCode;
                                temp.MbxData = Conv((SDN_EC_T_AOE_CMD_RESPONSE)Marshal.PtrToStructure(mbxData, typeof(SDN_EC_T_AOE_CMD_RESPONSE)));
                                return temp;
                            }
                    }
                    // A transfer type with no case above gives null, not a record holding only the
                    // header fields.
                    return null;

                default:
                    // Unlisted codes give null, the same result as listed codes that carry no
                    // payload.
                    return null;
            }
        }

        public static Object ConvRasNotificationData(DN_RasNotifyCode code, IntPtr pbyInBuf)
        {
            // Only CONNECTION has a decoded payload; every other remote-access notification code
            // returns null without reading pbyInBuf.
            switch (code)
            {
                case DN_RasNotifyCode.CONNECTION:
                    return Conv((SDN_ATEMRAS_T_CONNOTIFYDESC)Marshal.PtrToStructure(pbyInBuf, typeof(SDN_ATEMRAS_T_CONNOTIFYDESC)));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a master object-dictionary index to a new, default-initialized SDN_ object; nothing
        /// is read or converted here, so the result is the internal form, not a DN_ one.
        /// </summary>
        public static Object ConvMasterOdData(UInt16 wObIndex)
        {
            switch (wObIndex)
            {
                // Indices 0x2002, 0x2003, 0x2005, 0x2020 and 0x2200 each have their own type.
                // Neighbours such as 0x2001 or 0x2004 fall through to the range tests and end as
                // null.
                case 0x2002:
                    return new SDN_EC_T_OBJ2002();
                case 0x2003:
                    return new SDN_EC_T_OBJ2003();
                case 0x2005:
                    return new SDN_EC_T_OBJ2005();
                case 0x2020:
                    return new SDN_EC_T_OBJ2020();
                case 0x2200:
                    return new SDN_EC_T_OBJ2200();
                default:
                    // The ranges are tested after the exact indices, in this order. For example,
                    // 0x3005 gives SDN_EC_T_OBJ3XXX, 0x8FFF gives SDN_EC_T_OBJ8XXX and 0xF025
                    // gives SDN_EC_T_OBJF02X.
                    if (wObIndex >= 0x3000 && wObIndex <= 0x3FFF)
                        return new SDN_EC_T_OBJ3XXX();
                    if (wObIndex >= 0x8000 && wObIndex <= 0x8FFF)
                        return new SDN_EC_T_OBJ8XXX();
                    if (wObIndex >= 0x9000 && wObIndex <= 0x9FFF)
                        return new SDN_EC_T_OBJ9XXX();
                    if (wObIndex >= 0xA000 && wObIndex <= 0xAFFF)
                        return new SDN_EC_T_OBJAXXX();
                    // 0xF000 is an exact match, separate from the 0xF020 to 0xF02F and 0xF040 to
                    // 0xF04F blocks, so 0xF001 or 0xF030 matches nothing.
                    if (wObIndex == 0xF000)
                        return new SDN_EC_T_OBJF000();
                    if (wObIndex >= 0xF020 && wObIndex <= 0xF02F)
                        return new SDN_EC_T_OBJF02X();
                    if (wObIndex >= 0xF040 && wObIndex <= 0xF04F)
                        return new SDN_EC_T_OBJF04X();
                    break;
            }
            // Reaching this point means no object type matches the index, so null is returned.
            return null;
        }         
    }
}
