using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraneZa.Language;
using System.Xml;

namespace DraneZa
{
    /// <summary>
    /// This class manages all OEM data.
    /// </summary>
    public class EcOemDataManager
    {
        #region Fields

        /// <summary>
        /// Member oject for singleton
        /// </summary>
        private static EcOemDataManager memberObject;

        /// <summary>
        /// Dictionary for OEM data fetched from the Xml file 
        /// </summary>
        private Dictionary<string, string> _oemData;

        /// <summary>
        /// Stores the selected language tag which 
        /// the client uses currently  
        /// </summary>
        private string _currentLanguage;

        /// <summary>
        /// functor used by ReplaceVariables
        /// </summary>
        private static Func<string, KeyValuePair<string, string>, string> _func;
        #endregion

        /// <summary>
        /// Defaults to "EN" and loads data at once, so the first use of Instance reads the file.
        /// </summary>
        private EcOemDataManager()
        {
            _currentLanguage = "EN";
            ReadOemData();
        }

        /// <summary>
        /// Instance of this singleton class
        /// </summary>
        public static EcOemDataManager Instance
        {
            get
            {
                return memberObject ?? (memberObject = new EcOemDataManager());
            }
        }

        /// <summary>
        /// The path to the directory containing the OEM data XML file
        /// </summary>
        public static string OemDirectory
        {
            // StartDirectory already ends with a separator, so the result contains a doubled
            // separator before "Resources".
            get { return EcLanguageManager.StartDirectory + Path.DirectorySeparatorChar + @"Resources" + Path.DirectorySeparatorChar; }
        }


        /// <summary>
        /// The OEM Data Xml File is reloaded with the new language setting.
        /// </summary>
        /// <param name="languageTag">Language tag</param>
        public void SetLanguage(string languageTag)
        {
            _currentLanguage = languageTag;
            ReadOemData();
        }

        /// <summary>
        /// Reads the OEM constants Xml file.
        /// </summary>
        private void ReadOemData()
        {
            // A file next to the executable takes precedence over the embedded resource. The
            // embedded copy is used only when that file is missing.
            if (Directory.Exists(OemDirectory) &&
                File.Exists(OemDirectory + @"OemData.xml"))
            {
                Stream stream = null;
                try
                {
                    stream = File.OpenRead(OemDirectory + @"OemData.xml");
                    ReadOemData(stream);
                }
                catch (Exception)
                { }
                finally
                {
                    if (stream != null) stream.Close();
                }
            }
            else // read from embedded assembly resource
            {
                Stream stream = DraneZaHelper.GetEmbeddedResourceStream(@"EcOemDataManager", @"OemData.xml");
                if (stream != null)
                {
                    // When the embedded resource is missing too, _oemData stays null or keeps its
                    // earlier contents, and Get would then throw NullReferenceException.
                    ReadOemData(stream);
                }
            }

        }

        /// <summary>
        /// Reads OEM data 
        /// </summary>
        /// <param name="stream">Stream</param>
        private void ReadOemData(Stream stream)
        {
            // A fresh dictionary on each read, so keys from an earlier language do not carry over.
            _oemData = new Dictionary<string, string>();

            try
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string key = reader.GetAttribute("Key");
                            string value = reader.GetAttribute("Value");
                            string language = reader.GetAttribute("Language");
                            if (!string.IsNullOrEmpty(key) &&
                                !string.IsNullOrEmpty(value))
                            {
                                // The first element for a key is always taken, whatever its
                                // Language. A later element replaces it only when its Language
                                // equals the current tag, so untagged or general entries have to
                                // come before the tagged ones.
                                if (!_oemData.ContainsKey(key))
                                {
                                    _oemData[key] = value;
                                }
                                else
                                {
                                    if (language != null && _currentLanguage.Equals(language))
                                    {
                                        _oemData[key] = value;
                                    }
                                }
                            }
                        }
                    }
                } 

            }
            catch (Exception)
            { }
            
        }

        /// <summary>
        /// Indexer gets such data with a given key.
        /// </summary>
        public string this[string id]
        {
            get { return Get(id); }
        }

        /// <summary>
        /// Indexer gets such data with a given key.
        /// </summary>
        public string Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                // Returns null or empty unchanged.
                return id;
            }
            // An unknown key comes back as the key itself, never as null.
            return !_oemData.ContainsKey(id) ? id : _oemData[id];
        }

        /// <summary>
        /// Returns the value of specific key as boolean.
        /// </summary>
        /// <param name="id">The key of an OemData XML attribute</param>
        public bool GetAsBool(string id)
        {
            // Only the exact text "1" counts as true. An unknown key returns the key itself, which
            // gives false.
            return (Get(id).Equals("1"));
        }

        /// <summary>
        /// Returns the value of specific key as integer.
        /// </summary>
        /// <param name="id">The key of an OemData XML attribute</param>
        public int GetAsInt(string id)
        {
            int value;
            // An unparsable value or an unknown key gives 0.
            return (int.TryParse(Get(id), out value)) ? value : 0; // default: 0
        }

        /// <summary>
        /// Sets a new value for a key
        /// </summary>
        /// <param name="id">Key of OemData value</param>
        /// <param name="value">New value</param>
        public void Set(string id, string value)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            if (!_oemData.ContainsKey(id))
            {
                _oemData.Add(id, value);
                return;
            }
            _oemData[id] = value;
        }

        /// <summary>
        /// Replaces variables embedded between two @ characters
        /// within a given piece of text by their corresponding values
        /// fetched either from an OEM resource XML file or from
        /// the dictionary maintained by this class. 
        /// </summary>
        public string ReplaceVariables(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Quick exit, so text without any '@' never walks the whole dictionary.
            if (text.IndexOf('@') == -1)
            {
                return text; // no dictionary variables
            }

            // Each key is replaced in dictionary order as "@"+Key+"@", so "@Name@" with
            // Name=Acme becomes "Acme".
            return _oemData.Aggregate<KeyValuePair<string, string>, string>(text,
                                          _func ?? (_func= (a, b) => a.Replace(@"@" + b.Key + @"@", b.Value)));
        }


    }
}
