using System;
using System.IO;
using System.Diagnostics;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.XmlResources.Model;
using BelneVel.Common.Tracing;
using BelneVel.Common.Configuration;

namespace BelneVel.Common.XmlResources.UserText
{
    /// <summary>
    /// Access delegates for user text handling.
    /// </summary>
    /// <remarks><para>
    /// Background:
    /// <br/>If an assembly needs to read/write user texts but does not know the business layer, it can instead
    /// apply the delegates defined by this class, which work as a variant GoF abstract factory.
    /// </para><para>
    /// Usage:
    /// <br/>Ideally the business layer application provides a static class exporting advanced functions.
    /// Inside the application's global area, these definitions are passed over to
    /// the class <see cref="UserTextClient"/>.
    /// </para><para>
    /// Architectural rules:
    /// <br/>This imposes some rather elaborate architectural rules for correct usage of user texts.
    /// <br/>At run-time the application should use the class <see cref="UserTextClient"/> for simple text access.
    /// <br/>At installation time a distribution module should use the business layer to transfer user texts
    /// into another language.
    /// <br/>At design time the distribution should use the business layer to transfer user texts
    /// into the default language.
    /// </para>
    /// </remarks>
    public class AccessWrapper
    {
        /// <summary>
        /// The set delegate takes the text first, unlike SetText below, which takes it last;
        /// SetText reorders the arguments when it calls it.
        /// </summary>
        public delegate string GetTextDelegate(bool ignoreNotFound, string module, string key);
        public delegate bool SetTextDelegate(string text, string module, string key);

        private GetTextDelegate getText;
        private SetTextDelegate setText;

        /// <summary>
        /// Initializes a new abstract factory instance from the delegates passed over by the business layer.
        /// </summary>
        /// <param name="getText">Must not be Null.</param>
        /// <param name="setText">Must not be Null.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public AccessWrapper(GetTextDelegate getText, SetTextDelegate setText)
        {
            // Both delegates are checked here, so GetText and SetText can call them without a null
            // test.
            if (getText == null)
                throw new ArgumentNullException("getText");
            if (setText == null)
                throw new ArgumentNullException("setText");

            this.getText = getText;
            this.setText = setText;
        }

        /// <summary>
        /// Returns the text for the specified module and key from the business layer.
        /// </summary>
        /// <param name="ignoreNotFound">If True return Null or String.Empty if the specifed text is not found.</param>
        /// <param name="module">Name of user text module.</param>
        /// <param name="key">Key of user text without separator character.</param>
        public string GetText(bool ignoreNotFound, string module, string key)
        {
            return getText(ignoreNotFound, module, key);
        }

        /// <summary>
        /// Sets the text for the specified module and key in the business layer.
        /// </summary>
        /// <param name="module">Name of user text module.</param>
        /// <param name="key">Key of user text without separator character.</param>
        /// <param name="text">Text to be stored as user text. Must not be Null.</param>
        public bool SetText(string module, string key, string text)
        {
            // This maps the (module, key, text) order of this method onto the (text, module, key)
            // order of the delegate.
            return setText(text, module, key);
        }
    }


    /// <summary>
    /// Manager for UserTexts in KXR format residing in a single file.
    /// </summary>
    public class UserTextClient
    {
        const string defaultFileName = "UserTexts.kxr";
        /// <summary>
        /// The SetUserText and TryGetUserText overloads without a language code use this code.
        /// </summary>
        const string userLanguageCode = "User";


        PrettyTraceSource trace = TraceSourceFactory.GetSource(PredefinedTraceSource.XmlResources_UserText);
        ResourcesElement model;
        /// <summary>
        /// This is set when a module, key, language entry or changed content is added in memory,
        /// and cleared by Write and Reload.
        /// </summary>
        bool isModified = false;

        //--------------------------------------------------
        // Init

        /// <summary>
        /// Initializes a new manager,  with the model read from the specified file content to memory.
        /// </summary>
        /// <param name="filePath">File path must not be Null or String.Empty.</param>
        public UserTextClient(string filePath)
        {
            // An empty path is rejected here too, still as ArgumentNullException.
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            // ReadModel always leaves a model that is not null. A missing or unreadable file gives
            // an empty model bound to this path.
            ReadModel(filePath);
            trace.WriteLine("UserTextClient created for file \"{0}\".", filePath);
        }

        //--------------------------------------------------
        // Static manager + access

        static UserTextClient instance = null;
        /// <summary>
        /// This stays null until a business layer assigns it, so readers of Access must allow for
        /// null.
        /// </summary>
        static AccessWrapper accessWrapper;

        /// <summary>
        /// Gets a singleton instance, creating it on first use.
        /// </summary>
        public static UserTextClient Instance
        {
            get
            {
                // The first access reads the file in the user data directory; later calls reuse
                // that instance.
                if (instance == null)
                    instance = new UserTextClient(Path.Combine(ApplicationEnvironment.Current.UserDataDirectory, defaultFileName));

                return instance;
            }
        }

        /// <summary>
        /// Gets or sets access wrapper used to share user texts with other assemblies.
        /// </summary>
        public static AccessWrapper Access
        {
            get
            {
                return accessWrapper;
            }
            set
            {
                accessWrapper = value;
            }
        }

        /// <summary>
        /// Gets the language code for user texts: "User"
        /// </summary>
        public static string UserLanguageCode
        {
            get { return userLanguageCode; }
        }

        //--------------------------------------------------

        /// <summary>
        /// Gets the default file name of XML file to store custom texts in: "UserTexts.kxr"
        /// </summary>
        public static string DefaultFileName
        {
            get
            {
                return defaultFileName;
            }
        }

        //--------------------------------------------------
        // Set UserText

        /// <summary>
        /// Sets the UserText for the specified language code, module name and key identifier.
        /// Replaces an existing UserText in memory or adds a new one.
        /// </summary>
        /// <param name="languageCode">Language code identifier for UserText. Must not be Null or empty.</param>
        /// <param name="moduleName">Module name identifier for UserText. Must not be Null or empty.</param>
        /// <param name="key">Key identifier for UserText. Must not be Null or empty.</param>
        /// <param name="text">New UserText to be set. Must not be Null.</param>
        public void SetUserText(string languageCode, string moduleName, string key, string text)
        {
            if (string.IsNullOrEmpty(languageCode))
                throw new ArgumentNullException("languageCode");
            if (string.IsNullOrEmpty(moduleName))
                throw new ArgumentNullException("moduleName");
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");
            if (text == null)
                throw new ArgumentNullException("text");

            // Each missing level (module, key, language) is created here. Adding a level alone
            // sets the modified flag, even if the text added is empty.
            ModuleElement module = model.GetModuleByName(moduleName);
            if (module == null)
            {
                module = new ModuleElement(moduleName);
                model.AddModule(module);
                isModified = true;
            }

            ModuleEntryElementBase uiText = module.GetElementByKey(key);
            if (uiText == null)
            {
                uiText = new UiTextElement(key);
                module.AddElement(uiText);
                isModified = true;
            }

            TextElement element = uiText.GetTextByLanguage(languageCode);
            if (element == null)
            {
                element = new TextElement(languageCode);
                uiText.AddTextElement(element);
                isModified = true;
            }

            // Setting the same text again leaves the flag unchanged, so Write(false) then skips
            // the file.
            if (!String.Equals(element.Content, text))
                isModified = true;

            element.Content = text;
        }

        /// <summary>
        /// Sets the UserText for the specified module name and key identifier in the user text language.
        /// Replaces an existing UserText in memory or adds a new one.
        /// </summary>
        /// <param name="moduleName">Module name identifier for UserText. Must not be Null or empty.</param>
        /// <param name="key">Key identifier for UserText. Must not be Null or empty.</param>
        /// <param name="text">New UserText to be set. Must not be Null.</param>
        public void SetUserText(string moduleName, string key, string text)
        {
            SetUserText(userLanguageCode, moduleName, key, text);
        }

        //--------------------------------------------------
        // Get UserText

        /// <summary>
        /// Returns True and a UserText from the model in memory, for the specified language code, module name and key identifier if found.
        /// </summary>
        /// <param name="languageCode">Language code identifier for UserText. Must not be Null or empty.</param>
        /// <param name="moduleName">Module name identifier for UserText. Must not be Null or empty.</param>
        /// <param name="key">Key identifier for UserText. Must not be Null or empty.</param>
        /// <param name="result">Contains the found UserText or String.Empty if not found.</param>
        public bool TryGetUserText(string languageCode, string moduleName, string key, [CanBeNull] out string result)
        {
            if (string.IsNullOrEmpty(languageCode))
                throw new ArgumentNullException("languageCode");
            if (string.IsNullOrEmpty(moduleName))
                throw new ArgumentNullException("moduleName");
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            ModuleElement module = model.GetModuleByName(moduleName);
            if (module != null)
            {
                ModuleEntryElementBase uiText = module.GetElementByKey(key);
                if (uiText != null)
                {
                    TextElement element = uiText.GetTextByLanguage(languageCode);
                    if (element != null)
                    {
                        // Content is returned as stored and may be null, as CanBeNull allows.
                        result = element.Content;
                        return true;
                    }
                }
            }

            // A text that is not found gives String.Empty, never null.
            result = string.Empty;
            return false;
        }


        /// <summary>
        /// Returns True and a UserText from the model in memory, for the specified module name and key identifier, 
        /// in the user text language if found.
        /// </summary>
        /// <param name="moduleName">Module name identifier for UserText. Must not be Null or empty.</param>
        /// <param name="key">Key identifier for UserText. Must not be Null or empty.</param>
        /// <param name="result">Contains the found UserText or String.Empty if not found.</param>
        public bool TryGetUserText(string moduleName, string key, [CanBeNull] out string result)
        {
            return TryGetUserText(userLanguageCode, moduleName, key, out result);
        }


        /// <summary>
        /// Returns a UserText from the model in memory, for the specified module and key identifier in the user text language.
        /// </summary>
        /// <param name="ignoreNotFound">If True return String.Empty if UserText for the specified module is not found.</param>
        /// <param name="moduleName">Module name identifier for UserText. Must not be Null or empty.</param>
        /// <param name="key">Key identifier for UserText. Must not be Null or empty.</param>
        /// <exception cref="ArgumentException"/>
        public string GetUserText(bool ignoreNotFound, string moduleName, string key)
        {
            string result;
            // Only the user text language is searched. With ignoreNotFound set, a missing text
            // returns String.Empty.
            if (!TryGetUserText(moduleName, key, out result))
            {
                if (!ignoreNotFound)
                    throw new ArgumentException(String.Format("UserText \"{0}\" not found in module \"{1}\"!", key, moduleName));
            }
            return result;
        }

        //--------------------------------------------------

        /// <summary>
        /// Returns True if UserTexts have been modified in memory.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return isModified;
            }
        }

        /// <summary>
        /// Writes the KXR file from UserTexts available in memory, if they have been modified or 'writeAlways' is True.
        /// </summary>
        public void Write(bool writeAlways)
        {
            // writeAlways forces a write even when nothing changed in memory.
            if (isModified | writeAlways)
            {
                WriteModel();
                // WriteModel traces failures instead of throwing, so the flag is cleared whether
                // or not the file was written.
                isModified = false;
            }
        }

        /// <summary>
        /// Re-reads UserTexts into memory from the specified file known at construction time
        /// so that the memory model is the same as before any changes were done in memory possibly.
        /// </summary>
        public void Reload()
        {
            // Changes in memory are dropped here. A warning is the only sign of that.
            if (isModified)
            {
                trace.WriteLine(TraceEventType.Warning,
                    "Reloading UserText file \"{0}\" although contents have been modified in memory!", FilePath);
            }

            // FilePath is read before ReadModel runs. ReadModel sets the model to null first, and
            // the path must be taken from the old model before that.
            ReadModel(FilePath);
            isModified = false;
        }

        //--------------------------------------------------

        /// <summary>
        /// Gets the full file path in file system associated with this user text manager.
        /// </summary>
        public string FilePath
        {
            get
            {
                return model.FilePath;
            }
        }

        //--------------------------------------------------
        // File operations

        void ReadModel(string filePath)
        {
            // The model is cleared first, so the finally block can tell a failed or skipped read
            // apart from a good one.
            model = null;

            Stopwatch sw = Stopwatch.StartNew();
            bool success = false;
            try
            {
                trace.WriteLine(TraceEventType.Start, "Try reading UserText file \"{0}\" ...", filePath);

                // A missing file is not an error. It gives an empty model, and success stays
                // false.
                if (File.Exists(filePath))
                {
                    model = ResourcesElement.Read(filePath, false);
                    success = true;
                }
                else
                {
                    trace.WriteLine(TraceEventType.Information, "UserText file \"{0}\" does not exist.", filePath);
                }

            }
            catch (Exception exc)
            {
                // The exception is not passed on. The file's content is dropped, and a later Write
                // replaces the file with what is in memory.
                trace.WriteException(exc, false, "Reading \"{0}\" failed! File content must be skipped.", filePath);
            }
            finally
            {
                // This is done in finally so a model exists on every path, including after an
                // exception.
                if (model == null)
                    model = new ResourcesElement(filePath);

                sw.Stop();
                trace.WriteLine(TraceEventType.Stop, 
                    "Reading UserText file \"{0}\" took {1} [ms], success={2}", filePath, sw.ElapsedMilliseconds, success);
            }
        }


        void WriteModel()
        {
            Stopwatch sw = Stopwatch.StartNew();
            bool success = false;
            try
            {
                trace.WriteLine(TraceEventType.Start, "Writing UserText file \"{0}\" ...", model.FilePath);
                model.TidyUp();
                model.Write();
                success = true;
            }
            catch (Exception exc)
            {
                // Callers are not told of the failure; only the trace records it.
                trace.WriteException(exc, false, "Writing UserText file \"{0}\" failed!", model.FilePath);
            }
            finally
            {
                sw.Stop();
                trace.WriteLine(TraceEventType.Stop, 
                    "Writing UserText file \"{0}\" took {1} [ms], Success={2}", model.FilePath, sw.ElapsedMilliseconds, success);
            }
        }
    }
}
