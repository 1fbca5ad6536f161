/*
 * Matches emergency errors reported by a device against a table of descriptions and formats the
 * matching text. The table is read from XML files in the EmergencyErrors folder under the start
 * directory. Load must run before GetErrorMessage can find anything, because the table starts
 * empty and is filled only there, and each Load clears it and rebuilds it. A row gives its
 * description either inline or as a text id resolved through EcLanguageManager at lookup time, so
 * the language active when the lookup runs decides the wording. All callers share one instance,
 * and with it one table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DraneZa.Language;
using DraneZa.Logger;
using System.Xml;

namespace DraneZa
{
    /// <summary>
    /// Provides descriptions for emergency errors 
    /// </summary>
    public class EcEecManager
    {
        #region EecError

        /// <summary>
        /// One table row read from an EmergencyError element. The nullable ids are optional
        /// filters: null means the row applies to any vendor, product or revision.
        /// </summary>
        private class EecError
        {
            /// <summary>
            /// Parsed as hexadecimal from the ErrorCode attribute, so "FF10" becomes 0xFF10. It
            /// stays 0 when the attribute is absent.
            /// </summary>
            public ushort ErrorCode;

            public uint? VendorId;

            public uint? ProductCode;

            public uint? RevisionNo;

            public string ErrorMessage;

            /// <summary>
            /// A positive value means the text comes from EcLanguageManager by this id and
            /// ErrorMessage is ignored. 0, the default when there is no Id attribute, selects
            /// ErrorMessage.
            /// </summary>
            public int TextId;
        }

        #endregion

        /// <summary>
        /// An error as reported at run time and passed to GetErrorMessage. Its fields fill the
        /// placeholders of the description text.
        /// </summary>
        public class EmergencyError
        {
            public ushort ErrorCode;

            public byte ErrorRegister;

            /// <summary>
            /// Only the first five bytes are used, as format arguments {3} to {7}.
            /// </summary>
            public byte[] Data;

            public ushort StationAddress;

            public uint VendorId;

            public uint ProductCode;

            public uint RevisionNo;
        }

        /// <summary>
        /// Log source name used when an error file fails to load.
        /// </summary>
        private const string EecLogName = "EEC";

        private static EcEecManager instance;

        private readonly List<EecError> _eecErrors;

        public static EcEecManager Instance
        {
            get
            {
                // Created on first access. Nothing is loaded here, so Load must still be called.
                return instance ?? (instance = new EcEecManager());
            }
        }

        public static string EmergencyErrorPath
        {
            get
            {
                // StartDirectory already ends with a separator, so this yields the start folder
                // followed by ErrorCodes\EmergencyErrors\.
                return EcLanguageManager.StartDirectory + @"ErrorCodes\EmergencyErrors\";
            }
        }

        private EcEecManager()
        {
            _eecErrors = new List<EecError>();
        }

        /// <summary>
        /// Tries to find an error description for the given emergency error in the eec error table.
        /// </summary>
        /// <param name="eec">Emergency error</param>
        /// <returns>error as string, null as error text is not found</returns>
        public string GetErrorMessage(EmergencyError eec)
        {
            // Rows are checked in load order and the first row that matches and has non-empty text
            // wins. A specific row therefore takes effect only if no generic row with the same
            // code comes before it.
            foreach (EecError errItem in _eecErrors)
            {
                // search valid error
                if (errItem.ErrorCode == eec.ErrorCode)
                {
                    // A row without VendorId matches any vendor; otherwise the vendor must be
                    // equal. Product code and revision below follow the same rule.
                    if (errItem.VendorId != null)
                    {
                        if (eec.VendorId != (uint)errItem.VendorId)
                        {
                            continue;
                        }
                    }

                    if (errItem.ProductCode != null)
                    {
                        if (eec.ProductCode != (uint)errItem.ProductCode)
                        {
                            continue;
                        }
                    }

                    if (errItem.RevisionNo != null)
                    {
                        if (eec.RevisionNo != (uint)errItem.RevisionNo)
                        {
                            continue;
                        }
                    }

                    string errMsg;
                    // Text from the language table depends on the language active at this moment,
                    // not when the file was loaded.
                    if (errItem.TextId > 0)
                    {
                        errMsg = EcLanguageManager.Instance[errItem.TextId].Text;
                    }
                    else
                    {
                        errMsg = errItem.ErrorMessage;
                    }
                    
                    // A match with empty text does not end the search; later rows with the same
                    // code are still tried.
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        // Five slots back format arguments {3} to {7}. When Data is null or
                        // shorter than five bytes, the remaining slots keep 0.
                        byte[] data = new byte[5];
                        if (eec.Data != null)
                        {
                            for (int i = 0; i < eec.Data.Length; i++)
                            {
                                data[i] = eec.Data[i];
                            }
                        }

                        // Placeholders are {0} station address, {1} error code, {2} error register
                        // and {3} to {7} data bytes. For example, the text "Station {0}: code
                        // {1:X4}" with address 1001 and code 0x8130 gives "Station 1001: code
                        // 8130".
                        string message = string.Format(errMsg,
                                                       eec.StationAddress,
                                                       eec.ErrorCode,
                                                       eec.ErrorRegister,
                                                       data[0],
                                                       data[1],
                                                       data[2],
                                                       data[3],
                                                       data[4]);
                        return message;
                    }
                }
            }

            // No row matched with usable text.
            return null;
        }

        public bool Load()
        {
            // Rebuilds from scratch, so a reload drops rows from files that were removed.
            _eecErrors.Clear();

            // A missing folder is not an error: the table stays empty and true is returned.
            if (Directory.Exists(EmergencyErrorPath))
            {
                // Every file in the folder is read, whatever its extension.
                IEnumerable<string> files = Directory.GetFiles(EmergencyErrorPath);
                foreach (string file in files)
                {

                    try
                    {
                        using (XmlReader reader = XmlReader.Create(file))
                        {
                            reader.MoveToContent();
                            while (reader.Read())
                            {
                                // Only EmergencyError elements count, at any nesting depth.
                                if (reader.NodeType == XmlNodeType.Element &&
                                        reader.Name == "EmergencyError")
                                {
                                    EecError errItem = new EecError();

                                    string vendorAttr = reader.GetAttribute("VendorId");
                                    if (!string.IsNullOrEmpty(vendorAttr))
                                    {
                                        // Vendor, product and revision ids are parsed as decimal,
                                        // unlike ErrorCode. A malformed value throws and ends the
                                        // load.
                                        errItem.VendorId = uint.Parse(vendorAttr);
                                    }

                                    string productCodeAttr = reader.GetAttribute("ProductCode");
                                    if (!string.IsNullOrEmpty(productCodeAttr))
                                    {
                                        errItem.ProductCode = uint.Parse(productCodeAttr);
                                    }

                                    string revAttr = reader.GetAttribute("RevisionNo");
                                    if (!string.IsNullOrEmpty(revAttr))
                                    {
                                        errItem.RevisionNo = uint.Parse(revAttr);
                                    }

                                    string errCode = reader.GetAttribute("ErrorCode");
                                    if (!string.IsNullOrEmpty(errCode))
                                    {
                                        // NumberStyles.HexNumber does not accept a "0x" prefix, so
                                        // codes are written as bare hex digits.
                                        errItem.ErrorCode = ushort.Parse(errCode, NumberStyles.HexNumber);
                                    }

                                    errItem.ErrorMessage = reader.GetAttribute("ErrorMessage");

                                    string strId = reader.GetAttribute("Id");
                                    if (!string.IsNullOrEmpty(strId))
                                    {
                                        errItem.TextId = int.Parse(strId);
                                    }

                                    // A row is added even without ErrorCode (then 0) or without
                                    // any text.
                                    _eecErrors.Add(errItem);
                                }
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // Rows already read, from this file and from earlier ones, stay in the
                        // table, and the remaining files are not read.
                        LogManager.GlobalLogger.LogException(EecLogName, ex);
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
