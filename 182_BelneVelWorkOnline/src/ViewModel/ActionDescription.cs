namespace BelneVel.WorkOnline.ViewModel
{
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Display text and tooltip for an online change action.
    /// </summary>
    public class ActionDescription
    {
        /// <summary>
        /// Shared instance returned by Empty; its properties are settable, so changing them affects
        /// every user of Empty.
        /// </summary>
        private static readonly ActionDescription EmptyBackingField = new ActionDescription(string.Empty, string.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDescription"/> class.
        /// </summary>
        /// <param name="text">The display text for the action.</param>
        /// <param name="tooltip">The tooltip for the action.</param>
        /// <param name="fileSystemElementType">Specifies the type of filesystem elements this description actions applies to.</param>
        public ActionDescription(string text, string tooltip, ActionType fileSystemElementType = ActionType.None)
        {
            this.FileSystemElementType = fileSystemElementType;
            this.Name = text;
            this.Tooltip = tooltip;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDescription"/> class.
        /// </summary>
        public ActionDescription(ActionDescription descriptionTemplate, ActionType fileSystemElementType)
        {
            // A null template falls back to Empty, giving an empty name and tooltip.
            if (descriptionTemplate == null)
            {
                descriptionTemplate = Empty;
            }

            this.Name = descriptionTemplate.Name;

            var element = Resources.TheFile;
            // Only the item-type bits are compared, so other flags set alongside Directory still
            // select the directory wording.
            if ((fileSystemElementType & ActionType.FileSystemItemType) == ActionType.Directory)
            {
                element = Resources.TheDirectory;
            }

            this.Tooltip = descriptionTemplate.Tooltip;
            // Only tooltips with a placeholder are formatted; the element word is inserted and the
            // sentence start capitalised.
            if (this.Tooltip.Contains("{0}"))
            {
                this.Tooltip = MakeFirstLetterUpper(string.Format(this.Tooltip, element));
            }
        }

        /// <summary>
        /// Gets a description instance that doesn't have any information in it.
        /// </summary>
        public static ActionDescription Empty
        {
            get
            {
                return EmptyBackingField;
            }
        }

        /// <summary>
        /// Gets or sets specifies the type of filesystem elements this description actions applies to.
        /// </summary>
        public ActionType FileSystemElementType { get; set; }

        /// <summary>
        /// Gets or sets the name of the sync action.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the tooltip of the sync action.
        /// </summary>
        public string Tooltip { get; set; }

        private string MakeFirstLetterUpper(string inputSentence)
        {
            // Expects a non-empty string; an empty one would fail on the first character.
            return char.ToUpper(inputSentence[0]) + inputSentence.Substring(1);
        }
    }
}
