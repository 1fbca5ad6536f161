namespace DraneZa.Language
{
    /// <summary>
    /// This class contains the information for a single language.
    /// </summary>
    public class EcLanguageItem
    {
        /// <summary>
        /// The language dependend flag image
        /// </summary>
        private string image;

        /// <summary>
        /// The language dependend name
        /// </summary>
        private string name;

        /// <summary>
        /// Unique Key of a language
        /// </summary>
        private uint key;

        /// <summary>
        /// Key of a language which will be used, if we don't find a valid translation.
        /// </summary>
        private uint fallBack;

		/// <summary>
		/// Language Filepattern
		/// </summary>
		private string fileFilter;

        /// <summary>
        /// Unique Key of a language
        /// </summary>
        public uint Key
        {
            // Also names the subfolder of LanguagePath that holds this language's text files.
            get { return key; }
            set { key = value; } 
        }

        /// <summary>
        /// Language dependend name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Language dependend flag image
        /// </summary>
        public string Image
        {
            get { return image; }
            set { image = value; } 
        }

        /// <summary>
        /// Key of a language which will be used, if we don't find a valid translation.
        /// </summary>
        public uint FallBack
        {
            get { return fallBack; }
            // A value of 0 means no fallback, because LoadLanguage only loads a fallback when it
            // is above zero.
            set { fallBack = value; } 
        }

		/// <summary>
		/// Language Filepattern
		/// </summary>
		public string FileFilter
		{
			get { return fileFilter; }
			// Search pattern passed to Directory.GetFiles, "*.xml" when absent. The fallback
			// language uses the same pattern.
			set { fileFilter = value; }
		}

    }//class
}//namespace
