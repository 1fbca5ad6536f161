/*
 * Loads the list of available languages and the texts of the active language from XML files in the
 * Languages folder beside the assembly, then serves those texts by numeric id. Init reads
 * Languages.xml once and activates its first entry. Setting ActiveLanguageKey reads every matching
 * file from the folder named after that language's key into a fresh dictionary, plus a second
 * dictionary for its fallback key. Lookups try the active dictionary, then the fallback, then a
 * "?id?" placeholder. Each text passes through EcOemDataManager.ReplaceVariables as it is read, so
 * OEM variables are resolved at load time rather than at lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using DraneZa.Logger;
using System.Xml;

namespace DraneZa.Language
{
    /// <summary>
    /// Manages the application texts in different languages.
    /// </summary>
    public class EcLanguageManager
    {
        /// <summary>
        /// Log source for failures while reading the language list.
        /// </summary>
        private const string LanguageLogName = "Languages";
        private const string LanguageFile = "Languages.xml";

        private static EcLanguageManager _instance;
        /// <summary>
        /// Holds the whole active language item; its Key selects the folder the texts are read
        /// from.
        /// </summary>
        private EcLanguageItem _activeLanguageKey;
        /// <summary>
        /// Set by the first Init, so later calls return at once.
        /// </summary>
        private bool _initialized;
        Collection<EcLanguageItem> _langItems;
        Dictionary<int, EcLanguageTextItem> _textDic;
        /// <summary>
        /// Texts of the fallback language. They are replaced only when a language with a nonzero
        /// FallBack loads successfully.
        /// </summary>
        Dictionary<int, EcLanguageTextItem> _textDicFallBack;



        /// <summary>
        /// The complete Path to the directory containing all major app languages.
        /// </summary>
        public static string LanguagePath
        {
            // StartDirectory already ends in a separator, so the resulting path contains a doubled
            // separator before "Languages".
            get { return StartDirectory + Path.DirectorySeparatorChar + @"Languages" + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// Returns the application start directory.
        /// </summary>
        public static string StartDirectory
        {
            get
            {
                // Location is the file path of this assembly, so the start directory is the folder
                // holding the DLL.
                string startUpDir = Assembly.GetExecutingAssembly().Location;
                //fetch the startup directory
                string startupdirectory = Path.GetDirectoryName(startUpDir);
                // Trims any trailing separators and appends exactly one, so "C:\App" becomes
                // "C:\App\". The result is null when Location has no directory part.
                if (startupdirectory != null) startupdirectory = startupdirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return startupdirectory;
            }
        }

        /// <summary>
        /// Sets the current language and starts the loading of all text in this language.
        /// </summary>
        public EcLanguageItem ActiveLanguageKey
        {
            get { return _activeLanguageKey; }
            set
            {
                // Assigning the same item again does not reload its texts.
                if (value == _activeLanguageKey) return;
                _activeLanguageKey = value;

                // The new item is stored before loading, so it stays active even if LoadLanguage
                // fails and the earlier texts remain. Assigning null clears the item but keeps the
                // loaded dictionaries.
                if (value != null)
                    LoadLanguage(value);
            }
        }

        /// <summary>
        /// Liste aller verfügbarer Sprachen
        /// </summary>
        public Collection<EcLanguageItem> Languages
        {
            get { return _langItems; }
            private set { _langItems = value; }
        }

        /// <summary>
        /// Liste aller texte in der aktuellen Sprache
        /// </summary>
        public Dictionary<int, EcLanguageTextItem> TextDictionary
        {
            get { return _textDic; }
            private set { _textDic = value; }
        }

        /// <summary>
        /// Liste aller texte als Rückfall (fallback)
        /// </summary>
        /// <remarks>
        /// Wird verwendet, wenn der Wert fuer eine nicht 
        /// vorhandene Sprache abgefragt wird
        /// </remarks>
        private Dictionary<int, EcLanguageTextItem> TextDictionaryFallBack
        {
            get { return _textDicFallBack; }
            set { _textDicFallBack = value; }
        }

        /// <summary>
        /// Indexer für den Zugriff auf den Langugage Text (Vereinfachung für GetText).
        /// </summary>
        public EcLanguageTextItem this[int id]
        {
            get
            {
                // Lookup order is the active language, then the fallback, then a newly created
                // item.
                if (TextDictionary != null && TextDictionary.ContainsKey(id))
                {
                    return TextDictionary[id];
                }
                if (TextDictionaryFallBack != null && TextDictionaryFallBack.ContainsKey(id))
                {
                    return TextDictionaryFallBack[id];
                }
                EcLanguageTextItem result;
                // Neither dictionary has the id, so GetText returns the placeholder, for example
                // "?42?" for id 42.
                EcLanguageTextItem item = new EcLanguageTextItem();
                item.Text = GetText(id);
                result = item;
                // Caching the placeholder in the active dictionary makes later lookups of the same
                // id return this same object. Without an active dictionary, a new item is built on
                // every call.
                if (TextDictionary != null) TextDictionary.Add(id, result);
                return result;
            }
        }

        /// <summary>
        /// Instance für die Singleton Anwendung.
        /// </summary>
        public static EcLanguageManager Instance
        {
            // Created on first access; Init must still be called before any languages exist.
            get { return _instance ?? (_instance = new EcLanguageManager()); }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        private EcLanguageManager()
        {

        }

        /// <summary>
        /// Initialisiert die Sprachen (Sprachenliste laden,...)
        /// </summary>
        public void Init()
        {
            if(_initialized) return;
            // Failures are only logged. Afterwards Languages is a collection that may be empty.
            LoadLanguages();

            if (Languages != null && Languages.Count > 0)
            {
                // The first Language element in Languages.xml becomes the active language.
                ActiveLanguageKey = Languages[0];
            }
            // Set even when no language was found, so a later Init does not retry.
            _initialized = true;
        }

        public EcLanguageItem FindItemById(uint langId)
        {
            // Requires Init first, because Languages is null until LoadLanguages has run.
            foreach (EcLanguageItem item in Languages)
            {
                if (item.Key == langId)
                {
                    return item;
                }
            }

            // An unknown id yields the active language instead of null.
            return ActiveLanguageKey;
        }

        /// <summary>
        /// Returns a string value for a specific text id.
        /// </summary>
        /// <param name="id">Id of the textitem</param>
        /// <returns>String value with language dependend text</returns>
        /// <remarks>
        /// Accesses to the selected language.
        /// </remarks>
        public string GetText(int id)
        {
            // The default marks a missing text visibly, for example "?17?" for id 17.
            return GetText(id, @"?" + id + @"?");
        }

        /// <summary>
        /// Returns a string value for a specific text id.
        /// </summary>
        /// <param name="id">Id of the textitem</param>
        /// <param name="defaultText">Default in case no entry is found</param>
        /// <returns>String value with language dependend text</returns>
        /// <remarks>
        /// Accesses to the selected language.
        /// </remarks>
        public string GetText(int id, string defaultText)
        {
            // Unlike the indexer, this caches nothing; a miss simply returns defaultText.
            if (TextDictionary != null && TextDictionary.ContainsKey(id))
            {
                return TextDictionary[id].Text;
            }
            if (TextDictionaryFallBack != null && TextDictionaryFallBack.ContainsKey(id))
            {
                return TextDictionaryFallBack[id].Text;
            }
            return defaultText;
        }

        /// <summary>
        /// Lädt die Sprachenliste.
        /// </summary>
        /// <returns>true im Erfolgsfall, ansonten false</returns>
        protected bool LoadLanguages()
        {
            // A fresh collection replaces the old list, so after a failure Languages is empty
            // rather than null.
            Languages = new Collection<EcLanguageItem>();

            string fileName = LanguagePath + LanguageFile;
            if (File.Exists(fileName) == false)
            {
                LogManager.GlobalLogger.LogMsg(LogMsg.EWrnLangManFileNotFound, fileName);
                return false;
            }

            Stream stream = null;
            try
            {
                stream = File.OpenRead(fileName);
                // A parse error is logged and false is returned. Language items read before the
                // error remain in Languages.
                ReadLanguages(stream);
            }
            catch (Exception ex)
            {
                LogManager.GlobalLogger.LogException(LanguageLogName, ex);
                return false;
            }
            finally
            {
                if (stream != null) stream.Close();

            }

            return true;
        }

        /// <summary>
        /// Lädt die Sprachenliste.
        /// </summary>
        /// <param name="stream">Eingabestrom</param>
        private void ReadLanguages(Stream stream)
        {
            XmlReader reader = XmlReader.Create(stream);
            reader.MoveToContent();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    reader.Name == "Language")
                {
                    string key = reader.GetAttribute("Key");
                    string name = reader.GetAttribute("Name");
                    string flag = reader.GetAttribute("Flag");
                    string fallBack = reader.GetAttribute("FallBack");
                    string fileFilter = reader.GetAttribute("FileFilter");

                    // A language without FileFilter reads every .xml file in its folder.
                    fileFilter = fileFilter ?? @"*.xml";

                    uint fallBackValue = 0;
                    if (fallBack != null)
                    {
                        // FallBack is parsed as decimal; an absent attribute means 0, meaning no
                        // fallback. A malformed value throws out of ReadLanguages and ends the
                        // whole list.
                        fallBackValue = UInt32.Parse(fallBack);
                    }

                    if (!string.IsNullOrEmpty(key))
                    {
                        try
                        {
                            // A malformed Key is caught here, so only this entry is logged and
                            // skipped.
                            Languages.Add(new EcLanguageItem
                            {
                                Key = UInt32.Parse(key),
                                Name = name,
                                Image = flag,
                                FallBack = fallBackValue,
                                FileFilter = fileFilter
                            });
                        }
                        catch (Exception ex)
                        {
                            LogManager.GlobalLogger.LogException("langitem", ex);
                        }


                    }
                    else
                    {
                        // A Language element with no Key is logged and ignored.
                        LogManager.GlobalLogger.LogMsg(LogMsg.EWrnLangManInvalidKey);
                    }
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Lädt die Sprache.
        /// </summary>
        /// <param name="languageItem">Sprachendefinition</param>
        protected virtual bool LoadLanguage(EcLanguageItem languageItem)
        {
            Dictionary<int, EcLanguageTextItem> textDic;
            // If loading fails, both dictionaries stay unchanged.
            if(!LoadLanguage(languageItem.Key, languageItem.FileFilter, out textDic))
            {
                return false;
            }

            // The active texts are replaced before the fallback loads. If the fallback then fails,
            // the new texts stay in place together with the old fallback.
            TextDictionary = textDic;

            // load fallback if exists
            if (languageItem.FallBack > 0)
            {
                Dictionary<int, EcLanguageTextItem> textDicFallBack;
                // The fallback is read with the active language's FileFilter, not the fallback
                // language's own.
                if (!LoadLanguage(languageItem.FallBack, languageItem.FileFilter, out textDicFallBack))
                {
                    return false;
                }
                TextDictionaryFallBack = textDicFallBack;
            }


            return true;
        }

		/// <summary>
		/// Lädt die Sprache
		/// </summary>
		protected virtual bool LoadLanguage(uint languageId, string fileFilterPattern, out Dictionary<int, EcLanguageTextItem> dict)
        {
            // Always assigned first, so the out parameter is set even on early failure.
            dict = new Dictionary<int, EcLanguageTextItem>();
                    
            // Directory.GetFiles throws if the language folder is missing. That exception is
            // logged and the language counts as not loaded.
            string[] languageFiles;
            try
            {
                // Texts live in a folder named after the decimal key; key 7 reads LanguagePath +
                // "7" with the pattern, for example "*.xml".
                languageFiles = Directory.GetFiles(LanguagePath + languageId, fileFilterPattern);
            }
            catch (Exception ex)
            {
                LogManager.GlobalLogger.LogException("langitem" + languageId + ".xml", ex);
                return false;
            }
            foreach (string languageFile in languageFiles)
            {
                Stream stream = null;
                try
                {
                    stream = File.OpenRead(languageFile);
                    // All files of one language share one dictionary. A duplicate id across files
                    // is logged per entry in ReadLanguage and the first entry is kept.
                    ReadLanguage(stream, languageId, ref dict);
                }
                catch (Exception ex)
                {
                    LogManager.GlobalLogger.LogException("langitem" + languageId + ".xml", ex);
                    // One unreadable file aborts the whole language. The caller ignores dict when
                    // false is returned, so everything read so far is discarded.
                    return false;
                }
                finally
                {
                    if (stream != null) stream.Close();

                }
            }
            return true;
        }

        /// <summary>
        /// Lädt die Textdefinition.
        /// </summary>
        /// <param name="stream">Eingabestrom</param>
        /// <param name="langId">Id der Sprache</param>
        private void ReadLanguage(Stream stream, uint langId, ref Dictionary<int, EcLanguageTextItem> dict)
        {
            XmlReader reader = XmlReader.Create(stream);
            reader.MoveToContent();

            // The root element's Key attribute is compared with the folder's id only to log a
            // mismatch; the texts are read either way.
            string strlangId  = reader.GetAttribute("Key");
            if(strlangId != null)
            {
                try
                {
                    uint textLangId = UInt32.Parse(strlangId);
                    if (textLangId != langId)
                    {
                        LogManager.GlobalLogger.LogMsg(LogMsg.EWrnLangTextLangKeyError, textLangId, langId);
                    }
                }
                catch (Exception ex)
                {
                   LogManager.GlobalLogger.LogException("langitem" + langId + ".xml", ex);
                }
            }
          

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element &&
                    reader.Name == "TextItem")
                {
                    string id = reader.GetAttribute("Id");
                    
                    // text itself is mandatory
                    string text = reader.GetAttribute("Text");
                    // Entries without Id or with empty Text are skipped without logging.
                    if(string.IsNullOrEmpty(id)||string.IsNullOrEmpty(text))
                    {
                        continue;
                    }

                    // optional tags
                    string tooltipstring = reader.GetAttribute("Tooltip");
                    string tooltipCaption = reader.GetAttribute("TooltipCaption");

                    // A missing caption becomes empty, while a missing or empty tooltip stays
                    // null, so callers test Tooltip for null.
                    tooltipCaption = tooltipCaption ?? string.Empty;

                    // Turns a literal "&#xA;" sequence into a line break for texts that were
                    // escaped twice.
                    text = text.Replace("&#xA;", "\n");

                    if (!string.IsNullOrEmpty(tooltipstring))
                    {
                        tooltipstring = tooltipstring.Replace("&#xA;", "\n");
                    }
                    else
                    {
                        tooltipstring = null;
                    }


                    // OEM variables are substituted here, so later changes to OEM data do not
                    // affect texts already loaded. ReplaceVariables passes null and empty strings
                    // through unchanged.
                    text = EcOemDataManager.Instance.ReplaceVariables(text);
                    tooltipstring = EcOemDataManager.Instance.ReplaceVariables(tooltipstring);
                    tooltipCaption = EcOemDataManager.Instance.ReplaceVariables(tooltipCaption);

                    if (!string.IsNullOrEmpty(id))
                    {
                        try
                        {
                            // Convert.ToInt32 accepts decimal only, so "0x10" throws; that entry
                            // is logged and skipped. A duplicate id rejected by Add is handled the
                            // same way.
                            int idval = Convert.ToInt32(id);
                            dict.Add(idval, new EcLanguageTextItem
                            {
                                Id = idval,
                                Text = text,
                                Tooltip = tooltipstring,
                                TooltipCaption = tooltipCaption
                                
                            });
                        }
                        catch (Exception ex)
                        {
                            LogManager.GlobalLogger.LogException(@"Texteintrag Id = " + id+ ".", ex);
                        }


                    }
                    else
                    {
                        LogManager.GlobalLogger.LogMsg(LogMsg.EWrnLangTextInvalidKey, id);
                    }
                }
            }
            reader.Close();
        }
    }
}
