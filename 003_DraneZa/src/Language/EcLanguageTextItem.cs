namespace DraneZa.Language
{
    /// <summary>
    /// This class contains on language dependend text.
    /// </summary>
    public class EcLanguageTextItem
    {
        /// <summary>
        /// Id of the text item
        /// </summary>
        private int id;

        /// <summary>
        /// A Text value in the requested language
        /// </summary>
        private string text;

        /// <summary>
        /// A tooltip text in the requested language (optional)
        /// </summary>
        private string tooltip;

        /// <summary>
        /// Empty, never null, for texts that are loaded from files.
        /// </summary>
        private string tooltipCaption;

        
        /// <summary>
        /// Id of the text item
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; } 
        }

        /// <summary>
        /// A Text value in the requested language
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// A tooltip text in the requested language (optional)
        /// </summary>
        public string Tooltip
        {
            get { return tooltip; }
            set { tooltip = value; } 
        }

        /// <summary>
        /// Caption for the tooltip. The loader sets it to empty when absent.
        /// </summary>
        public string TooltipCaption
        {
            get { return tooltipCaption; }
            set { tooltipCaption = value; } 
        }

    }//class
}//namespace
