/*
 * Holds the text editor's display and editing settings, and defines the small data types that
 * editor providers exchange with the editor. EditorSettingsConfiguration serializes each setting
 * as an XML attribute under a TextEditorSettings root. Each DefaultValue attribute matches its
 * field's initializer, so XmlSerializer leaves out attributes still at their defaults and reading
 * such a file gives back the same values. ContextChoiceItem and ParameterInfoItem, with its
 * ParameterItem spans, are the result types of IEditorProvider, and HelpRequestArguments is what
 * IHelpProvider.ShowHelp receives. TextEditorModel wraps a string and raises TextChanged only when
 * a different value is set.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.Text
{
    /// <summary>
    /// Holds the settings of the text editor.
    /// </summary>
    [XmlRoot("TextEditorSettings")]
    public class EditorSettingsConfiguration : SyritiaComponentConfiguration
    {
        #region Fields

        /// <summary>
        /// Each initializer must stay equal to the matching DefaultValue. Otherwise a value equal
        /// to the attribute's default is not written, and on reload it comes back as the
        /// initializer instead.
        /// </summary>
        private bool wordWrap = false;
        private bool markWrappedLineEnd = true;
        private bool markWrappedLineBeginning = true;
        private bool viewWhiteSpace = false;
        private bool showLineNumbers = true;
        private bool showIndicatorMargin = true;
        private bool showSelectionMargin = true;
        private bool markChangedLines = false;
        private bool transparentSelection = true;
        private bool virtualSpaceMode = false;
        /// <summary>
        /// An empty string matches DefaultValue(""), so an unset font produces no Font attribute.
        /// </summary>
        private string font = String.Empty;

        /// <summary>
        /// Both delays are in milliseconds and are not range-checked, so zero or negative values
        /// are stored and serialized as given.
        /// </summary>
        private int syntaxCheckDelayInterval = 500;
        private int intellisenseDelayInterval = 500;
        /// <summary>
        /// The DefaultValue for Indention names this member by the string "Smart", so renaming the
        /// enum member means updating that string too.
        /// </summary>
        private IndentionMode indentionMode = IndentionMode.Smart;
        /// <summary>
        /// Not validated; zero or negative sizes are kept as set.
        /// </summary>
        private int tabSize = 4;
        private bool useTabStops = true;
        private bool useTabs = false;

        #endregion

        #region Lifecycle
        /// <summary>
        /// Initializes a new instance of the EditorSettingsConfiguration class.
        /// </summary>
        public EditorSettingsConfiguration() : base()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Serialized as an attribute named after the property, for example WordWrap="true", and
        /// only when it differs from false.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool WordWrap
        {
            get { return this.wordWrap; }
            set { this.wordWrap = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool MarkWrappedLineEnd
        {
            get { return this.markWrappedLineEnd; }
            set { this.markWrappedLineEnd = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool MarkWrappedLineBeginning
        {
            get { return this.markWrappedLineBeginning; }
            set { this.markWrappedLineBeginning = value; }
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool ViewWhiteSpace
        {
            get { return this.viewWhiteSpace; }
            set { this.viewWhiteSpace = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool ShowLineNumbers
        {
            get { return this.showLineNumbers; }
            set { this.showLineNumbers = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool ShowIndicatorMargin
        {
            get { return this.showIndicatorMargin; }
            set { this.showIndicatorMargin = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool ShowSelectionMargin
        {
            get { return this.showSelectionMargin; }
            set { this.showSelectionMargin = value; }
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool MarkChangedLines
        {
            get { return this.markChangedLines; }
            set { this.markChangedLines = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool TransparentSelection
        {
            get { return this.transparentSelection; }
            set { this.transparentSelection = value; }
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool VirtualSpaceMode
        {
            get { return this.virtualSpaceMode; }
            set { this.virtualSpaceMode = value; }
        }

        /// <summary>
        /// Unlike the other settings this can be null; a null font writes no attribute.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string Font
        {
            get { return this.font; }
            set { this.font = value; }
        }

        /// <summary>
        /// Syntax CheckDelay Interval in ms
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(500)]
        public int SyntaxCheckDelayInterval
        {
            get { return this.syntaxCheckDelayInterval; }
            set { this.syntaxCheckDelayInterval = value; }
        }

        /// <summary>
        /// Intellisense button-pressed change event delay
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(500)]
        public int IntellisenseDelayInterval
        {
            get { return this.intellisenseDelayInterval; }
            set { this.intellisenseDelayInterval = value; }
        }

        /// <summary>
        /// Gets or sets the indention mode of the editor.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(typeof(IndentionMode), "Smart")]
        public IndentionMode Indention
        {
            // The XML attribute is named "Indention", not after the field, and holds the enum
            // member name, for example Indention="Block".
            get { return this.indentionMode; }
            set { this.indentionMode = value; }
        }

        [XmlAttribute()]
        [DefaultValue(4)]
        public int TabSize
        {
            get { return this.tabSize; }
            set { this.tabSize = value; }
        }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool UseTabStops
        {
            get { return this.useTabStops; }
            set { this.useTabStops = value; }
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool UseTabs
        {
            get { return this.useTabs; }
            set { this.useTabs = value; }
        }



        #endregion Properties
    }

    /// <summary>
    /// Holds information about a context choice item
    /// </summary>
    public class ContextChoiceItem
    {
        /// <summary>
        /// Set only by the constructor; the item exposes them through getter-only properties, so it
        /// is immutable once built.
        /// </summary>
        private string text;
        private string toolTip;
        private string iconName;

        /// <summary>
        /// Chains to the three-argument constructor with empty strings, so IconName and ToolTip are
        /// empty rather than null.
        /// </summary>
        public ContextChoiceItem(string text)
            : this(text, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The second argument is the icon name, not the tool tip; the tool tip stays empty.
        /// </summary>
        public ContextChoiceItem(string text, string iconName)
            : this(text, iconName, string.Empty)
        {
        }

        public ContextChoiceItem(string text, string iconName, string toolTip)
        {
            this.text = text;
            this.iconName = iconName;
            this.toolTip = toolTip;
        }

        /// <summary>
        /// Gets the item text
        /// </summary>
        public string Text { get { return this.text; } }

        /// <summary>
        /// Gets the item tool tip
        /// </summary>
        public string ToolTip { get { return this.toolTip; } }

        /// <summary>
        /// Gets the item icon name
        /// </summary>
        public string IconName { get { return this.iconName; } }
    }

    /// <summary>
    /// Defines a collection of context choice items
    /// </summary>
    public class ContextChoiceItemCollection : System.Collections.ObjectModel.Collection<ContextChoiceItem>
    {

    }

    /// <summary>
    /// The editor builds this from the caret position and passes it to IHelpProvider.ShowHelp.
    /// Handled is the only property a provider can change.
    /// </summary>
    public class HelpRequestArguments
    {
        public HelpRequestArguments(int currentColumn, int currentLine, bool onlineMode)
        {
            this.CurrentColumn = currentColumn;
            this.CurrentLine = currentLine;
            this.OnlineMode = onlineMode;
            // Starts unhandled; a provider sets it to true to report that it dealt with the
            // request.
            this.Handled = false;
        }

        /// <summary>
        /// Gets the actual column where the help was invoked
        /// </summary>
        public int CurrentColumn { get; private set; }

        /// <summary>
        /// Gets the actual line where the help was invoked
        /// </summary>
        public int CurrentLine { get; private set; }

        /// <summary>
        /// Gets the information if the help provider should use
        /// local or online help if available
        /// </summary>
        public bool OnlineMode { get; private set; }

        /// <summary>
        /// Gets or sets the information if the event was handled by the help provider
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Defines a collection of parameter info items
    /// </summary>
    public class ParameterInfoCollection : System.Collections.ObjectModel.Collection<ParameterInfoItem>
    {
    }

    /// <summary>
    /// Describes one parameter info entry: a topic, a description, and the ParameterItem spans that
    /// belong to it.
    /// </summary>
    public class ParameterInfoItem
    {
        private string topic;
        private string description;
        private ParameterItemCollection parameterItems;

        /// <summary>
        /// The parameterless and one-argument constructors chain down with empty strings, so Topic
        /// and Description start empty, not null.
        /// </summary>
        public ParameterInfoItem() : this(string.Empty, string.Empty)
        {
        }

        public ParameterInfoItem(string topic)
            : this(topic, string.Empty)
        {
        }

        public ParameterInfoItem(string topic, string description)
        {
            // Created in the only constructor that does the work and never replaced (there is no
            // setter), so ParameterItems is never null and callers add to it in place.
            this.parameterItems = new ParameterItemCollection();

            this.topic = topic;
            this.description = description;
        }

        /// <summary>
        /// Gets or sets the item topic
        /// </summary>
        public string Topic
        {
            get { return this.topic; }
            set { this.topic = value; }
        }

        /// <summary>
        /// Gets or sets the item description
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets the collection of item parameters
        /// </summary>
        public ParameterItemCollection ParameterItems
        {
            get { return this.parameterItems; }
        }
    }

    /// <summary>
    /// A described span inside a text, given by a start offset and a character count. The default
    /// is an empty span at 0.
    /// </summary>
    public class ParameterItem
    {
        private string description;
        private int textStart;
        private int textLength;

        public ParameterItem() : this(string.Empty, 0, 0)
        {
        }

        public ParameterItem(string description)
            : this(description, 0, 0)
        {
        }

        /// <summary>
        /// Takes the span without a description, which stays an empty string.
        /// </summary>
        public ParameterItem(int start, int length)
            : this(string.Empty, start, length)
        {
        }

        public ParameterItem(string description, int start, int length)
        {
            this.description = description;
            this.textStart = start;
            this.textLength = length;
        }

        /// <summary>
        /// Gets or sets the item description
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or sets the item text start character
        /// </summary>
        public int TextStart
        {
            get { return this.textStart; }
            set { this.textStart = value; }
        }

        /// <summary>
        /// Gets or sets the item text length
        /// </summary>
        public int TextLength
        {
            get { return this.textLength; }
            set { this.textLength = value; }
        }
    }

    /// <summary>
    /// Defines a collection of parameter items
    /// </summary>
    public class ParameterItemCollection : System.Collections.ObjectModel.Collection<ParameterItem>
    {
        /// <summary>
        /// Shorthand for appending a new item. For example, Add("count", 10, 5) appends an item
        /// with Description "count", TextStart 10 and TextLength 5.
        /// </summary>
        public void Add(string description, int start, int length)
        {
            this.Add(new ParameterItem(description, start, length));
        }
    }

    /// <summary>
    /// A string wrapped with change notification; the event fires only on a real change of value.
    /// </summary>
    public class TextEditorModel
    {
        private string text;

        public event EventHandler<EventArgs> TextChanged;

        /// <summary>
        /// The initial text is assigned directly, so construction never raises TextChanged.
        /// </summary>
        public TextEditorModel(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return this.text; }

            set
            {
                // String != compares values, so assigning equal text, or null over null, raises no
                // event.
                if (this.text != value)
                {
                    this.text = value;
                    // The event field is null while nobody subscribes, so it is checked before
                    // invoking.
                    if (this.TextChanged != null)
                        this.TextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the stored text unchanged, which is null if the model holds null.
        /// </summary>
        public override string ToString()
        {
            return this.text;
        }
    }
}
