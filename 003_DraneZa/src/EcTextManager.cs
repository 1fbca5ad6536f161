using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DraneZa.Language;
using System.Xml;

namespace DraneZa
{
    /// <summary>
    /// Central access point for multilangual texts  
    /// </summary>
    public class EcTextManager
    {
        #region Fields

        /// <summary>
        /// Member object for singleton
        /// </summary>
        private static EcTextManager memberObject;

        /// <summary>
        /// Message mapping table from message id to text id
        /// </summary>
        private readonly Dictionary<uint, int> _msgIdToTextId;

        /// <summary>
        /// Message mapping table from argument name to message id
        /// </summary>
        private readonly Dictionary<string, uint> _argNameToMsgId;

        /// <summary>
        /// Indicator wheater text has been loaded 
        /// and parsed without errors
        /// </summary>
        private bool _isLoaded;

        #endregion

        /// <summary>
        /// The singleton instance
        /// </summary>
        public static EcTextManager Instance
        {
            // Lazy singleton with no locking, the same as the other managers.
            get { return memberObject ?? (memberObject = new EcTextManager()); }
        }

        /// <summary>
        /// Indicates whether EcTextManager.Load has been called and returned successfully
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        private EcTextManager()
        {
            _msgIdToTextId = new Dictionary<uint, int>();
            _argNameToMsgId = new Dictionary<string, uint>();
        }

        /// <summary>
        /// Translates a message into the current language
        /// </summary>
        /// <param name="code">Message code</param>
        /// <param name="msg">Reference to original message string, will be overwritten with translated text</param>
        public void TranslateMessage(uint code, ref string msg)
        {
            // search if message is contained in message to text mapping table
            if (_msgIdToTextId.ContainsKey(code))
            {
                // Texts that are missing in the language tables come back as "?id?" rather than
                // leaving msg unchanged.
                msg = EcLanguageManager.Instance[_msgIdToTextId[code]].Text;
            }

        }

        /// <summary>
        /// Translates a message argument into the current language  
        /// </summary>
        /// <param name="msg">Reference to original message argument string, will be overwritten with translated text</param>
        public void TranslateArgument(ref string msg)
        {
            // search if message is contained in message to text mapping table
            if (!_argNameToMsgId.ContainsKey(msg))
            {
                return;
            }

            // An argument name is resolved in two steps: name to message id, then message id to
            // text id.
            TranslateMessage(_argNameToMsgId[msg], ref msg);
        }

        /// <summary>
        /// Triggers loading and parsing of message mapping.xml file
        /// </summary>
        /// <returns>true on success, false on error</returns>
        public bool Load()
        {
            _msgIdToTextId.Clear();
            _argNameToMsgId.Clear();

            // The resource name resolves to "DraneZa.EcTextManager.mapping.xml".
            Stream stream = DraneZaHelper.GetEmbeddedResourceStream(@"EcTextManager", @"mapping.xml");
            if (stream == null)
            {
                return false; // not found
            }

            try
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element) 
                        {
                            string strId = reader.GetAttribute("Id");
                            string strTxtId = reader.GetAttribute("TxtId");
                            string argName = reader.GetAttribute("ArgName");

                            uint id;
                            int txtId;
                            // An element is taken only when Id, TxtId and ArgName are all present
                            // and parse. Id is hex with an optional "0x" prefix, for example
                            // "0x1A" gives 26. For a repeated Id the first element wins, and its
                            // ArgName entry is not replaced.
                            if (!string.IsNullOrEmpty(strId) && 
                                !string.IsNullOrEmpty(strTxtId) && 
                                !string.IsNullOrEmpty(argName) &&
                                uint.TryParse(strId.Replace("0x", ""), NumberStyles.AllowHexSpecifier, null, out id) &&
                                int.TryParse(strTxtId, out txtId) &&
                                !_msgIdToTextId.ContainsKey(id))
                            {
                                // Adding both entries only together keeps every argument name
                                // pointing at a message id that is in _msgIdToTextId.
                                _msgIdToTextId[id] = txtId;
                                _argNameToMsgId[argName] = id;
                            }
                        }
                    }
                }

            }
            catch (Exception)
            { }

            // IsLoaded means that at least one mapping was read, not only that the resource was
            // found.
            _isLoaded = _msgIdToTextId.Count > 0;
            return true;
        }
    }
}
