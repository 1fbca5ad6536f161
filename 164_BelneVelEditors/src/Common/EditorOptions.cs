/*
 * Holds the editor's settings as XML-serializable attributes and turns the stored color and font
 * strings into WPF brushes and font families when they are read. The constructor resets everything
 * through LoadAllDefaults, which runs LoadColorDefaults, then LoadFontDefaults, then sets the
 * remaining flags; the two Restore methods rerun just one of those groups. Each Brush or
 * FontFamily getter converts its string again on every read and falls back to a field filled at
 * construction when the string cannot be converted. Clone copies the settable values into a fresh
 * instance, whose own constructor supplies those fallback fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml.Serialization;

namespace BelneVel.Editors.Common
{
    public class EditorOptions : ICloneable
    {
        /// <summary>
        /// Fallback family that the FontFamily getter returns when FontFamilyString fails to
        /// convert; no method reassigns it, so RestoreFontsDefaults leaves it as constructed.
        /// </summary>
        private readonly FontFamily fontFamily = new FontFamily("Areal");
        /// <summary>
        /// Built once at type initialization and handed to every caller of DefaultOptions; its
        /// setters are public, so a change made through it is seen by all of those callers.
        /// </summary>
        private static readonly EditorOptions Default = new EditorOptions();

        /// <summary>
        /// Fallback brushes for the matching Brush getters, set by LoadColorDefaults from the
        /// Default*Brush properties and used only when the stored string does not convert.
        /// </summary>
        private Brush editorBackground;
        private Brush editorForeground;

        private Brush selectionBorderBrush;
        private Brush selectionBrush;
        private Brush selectionForeground;

        public EditorOptions()
        {
            LoadAllDefaults();
        }

        public static EditorOptions DefaultOptions
        {
            get { return Default; }
        }

        /// <summary>
        /// DefaultValue assigns nothing; the actual starting value comes from LoadAllDefaults, and
        /// XmlSerializer uses the attribute to leave out attributes equal to it when writing.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool AllowScrollBelowDocument { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ConvertTabsToSpaces { get; set; }

        /// <summary>
        /// LoadAllDefaults never sets this, so a new instance keeps the bool default false, which
        /// matches the attribute.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowStatusBar { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool CutCopyWholeLine { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool AllowMoveSelection { get; set; }

        /// <summary>
        /// Each Default*Brush getter builds a new, unfrozen brush from a fixed color string on
        /// every read, so a caller can change the returned brush without affecting later reads.
        /// </summary>
        public SolidColorBrush DefaultEditorBackgroundBrush
        {
            get
            {
                var brushConverter = new BrushConverter();
                return (SolidColorBrush)brushConverter.ConvertFromString("White");
            }
        }

        public SolidColorBrush DefaultEditorForegroundBrush
        {
            get
            {
                var brushConverter = new BrushConverter();
                return (SolidColorBrush)brushConverter.ConvertFromString("Black");
            }
        }

        public SolidColorBrush DefaultSelectionBorderBrush
        {
            get
            {
                var brushConverter = new BrushConverter();
                return (SolidColorBrush)brushConverter.ConvertFromString("#FF3399FF");
            }
        }

        /// <summary>
        /// Same color as DefaultSelectionBorderBrush but at opacity 0.5; the SelectionBrush getter
        /// applies 0.7 when its string converts, so the fallback and the converted brush differ in
        /// opacity.
        /// </summary>
        public SolidColorBrush DefaultSelectionBrush
        {
            get
            {
                var brushConverter = new BrushConverter();
                var solidColorBrush = (SolidColorBrush)brushConverter.ConvertFromString("#FF3399FF");
                if (solidColorBrush != null)
                {
                    solidColorBrush.Opacity = 0.5;
                }
                return solidColorBrush;
            }
        }

        public SolidColorBrush DefaultSelectionForegroundBrush
        {
            get
            {
                var brushConverter = new BrushConverter();
                return (SolidColorBrush)brushConverter.ConvertFromString("White");
            }
        }

        /// <summary>
        /// Converted again from EditorBackgroundString on every read; a string that does not
        /// convert, such as "notacolor", yields the editorBackground field instead.
        /// </summary>
        public Brush EditorBackground
        {
            get { return GetBrushFromString(editorBackground, EditorBackgroundString); }
        }

        [XmlAttribute]
        [DefaultValue("White")]
        public string EditorBackgroundString { get; set; }

        public Brush EditorForeground
        {
            get { return GetBrushFromString(editorForeground, EditorForegroundString); }
        }

        [XmlAttribute]
        [DefaultValue("Black")]
        public string EditorForegroundString { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool EnableEmailHyperlinks { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool EnableHyperlinks { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool EnableKrlAnalysis { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool EnableParsing { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool EnableXmlParsing { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool FoldFunctions { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool IndentFolds { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool FoldsClosedByDefault { get; set; }

        /// <summary>
        /// FontFamilyConverter parses FontFamilyString on each read; a conversion exception returns
        /// the fontFamily field.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return GetFontFromString(fontFamily, FontFamilyString); }
        }

        [XmlAttribute]
        [DefaultValue("Courier New")]
        public string FontFamilyString { get; set; }

        [XmlAttribute]
        [DefaultValue(15)]
        public double FontSize { get; set; }

        [XmlAttribute]
        [DefaultValue(3)]
        public int IndentationSize { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ParseAfterCaretLineChanged { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool RequireControlModifierForHyperlinkClick { get; set; }

        [XmlAttribute]
        [DefaultValue("Schemes")]
        public string SchemaPath { get; set; }

        public Brush SelectionBorderBrush
        {
            get { return GetBrushFromString(selectionBorderBrush, SelectionBorderBrushString); }
        }

        [XmlAttribute]
        [DefaultValue("#FF3399FF")]
        public string SelectionBorderBrushString { get; set; }

        /// <summary>
        /// Set by LoadColorDefaults together with SelectionCornerRadius, so RestoreColorDefaults
        /// resets both even though they are sizes, not colors.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public double SelectionBorderThicknes { get; set; }

        /// <summary>
        /// Passes 0.7, so the stored "#FF3399FF" converts to a fully opaque color on a brush whose
        /// Opacity is 0.7.
        /// </summary>
        public Brush SelectionBrush
        {
            get { return GetBrushFromString(selectionBrush, SelectionBrushString, 0.7); }
        }

        [XmlAttribute]
        [DefaultValue("#FF3399FF")]
        public string SelectionBrushString { get; set; }

        [XmlAttribute]
        [DefaultValue(1)]
        public double SelectionCornerRadius { get; set; }

        public Brush SelectionForeground
        {
            get { return GetBrushFromString(selectionForeground, SelectionForegroundString); }
        }

        [XmlAttribute]
        [DefaultValue("White")]
        public string SelectionForegroundString { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool SeparateFunctions { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowBoxForControlCharacters { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowEndOfLine { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ShowLineNumbers { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowSpaces { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowTabs { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool SmartFiltering { get; set; }

        /// <summary>
        /// Not set by LoadAllDefaults, so a new instance holds the enum's zero value until it is
        /// assigned or deserialized.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(CopyPasteBehavior.OnDemand)]
        public CopyPasteBehavior CopyPasteBehavior { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool UseCodeCompletion { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool UseEnterToComplete { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool UseSpaceToComplete { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool WordWrap { get; set; }

        [XmlAttribute]
        [DefaultValue(3)]
        public double WordWrapIndentation { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool WriteXmlMessages { get; set; }

        /// <summary>
        /// Copies each settable property, with colors and font carried only as strings; the new
        /// instance's constructor builds its own fallback brushes and font, so the copy shares no
        /// brush objects with the original.
        /// </summary>
        public object Clone()
        {
            return new EditorOptions
            {
                AllowScrollBelowDocument = AllowScrollBelowDocument,
                ConvertTabsToSpaces = ConvertTabsToSpaces,
                CutCopyWholeLine = CutCopyWholeLine,
                AllowMoveSelection = AllowMoveSelection,
                EditorBackgroundString = EditorBackgroundString,
                EditorForegroundString = EditorForegroundString,
                EnableEmailHyperlinks = EnableEmailHyperlinks,
                EnableHyperlinks = EnableHyperlinks,
                FontFamilyString = FontFamilyString,
                FontSize = FontSize,
                IndentationSize = IndentationSize,
                
                RequireControlModifierForHyperlinkClick = RequireControlModifierForHyperlinkClick,
                SelectionBorderBrushString = SelectionBorderBrushString,
                SelectionBorderThicknes = SelectionBorderThicknes,
                SelectionBrushString = SelectionBrushString,
                SelectionCornerRadius = SelectionCornerRadius,
                SelectionForegroundString = SelectionForegroundString,
                ShowBoxForControlCharacters = ShowBoxForControlCharacters,
                ShowEndOfLine = ShowEndOfLine,
                ShowLineNumbers = ShowLineNumbers,
                ShowSpaces = ShowSpaces,
                ShowTabs = ShowTabs,
                WordWrap = WordWrap,
                WordWrapIndentation = WordWrapIndentation,
                SeparateFunctions = SeparateFunctions,
                WriteXmlMessages = WriteXmlMessages,
                EnableXmlParsing = EnableXmlParsing,
                EnableParsing = EnableParsing,
                SchemaPath = SchemaPath,
                ParseAfterCaretLineChanged = ParseAfterCaretLineChanged,
                FoldsClosedByDefault = FoldsClosedByDefault,
                EnableKrlAnalysis = EnableKrlAnalysis,
                UseCodeCompletion = UseCodeCompletion,
                UseSpaceToComplete = UseSpaceToComplete,
                UseEnterToComplete = UseEnterToComplete,
                SmartFiltering = SmartFiltering,
                FoldFunctions = FoldFunctions,
                IndentFolds = IndentFolds,
                CopyPasteBehavior = CopyPasteBehavior,
                ShowStatusBar = ShowStatusBar

            };
        }

        /// <summary>
        /// Resets the color strings, the fallback brushes, the selection border thickness and the
        /// corner radius, and leaves every other setting untouched.
        /// </summary>
        public void RestoreColorDefaults()
        {
            LoadColorDefaults();
        }

        /// <summary>
        /// Resets font size, indentation size, font name, and the line number, whitespace display
        /// and tab conversion flags; the fontFamily fallback stays as constructed.
        /// </summary>
        public void RestoreFontsDefaults()
        {
            LoadFontDefaults();
        }

        /// <summary>
        /// Passing -1 falls outside the 0..1 check in the overload, so the converted brush keeps
        /// whatever opacity the converter gives it.
        /// </summary>
        private static Brush GetBrushFromString(Brush defaultBrush, string newBrush)
        {
            return GetBrushFromString(defaultBrush, newBrush, -1);
        }

        /// <summary>
        /// Converts newBrush with BrushConverter; any exception, including a failed cast to
        /// SolidColorBrush, or a null result returns defaultBrush unchanged.
        /// </summary>
        private static Brush GetBrushFromString(Brush defaultBrush, string newBrush, double opacity)
        {
            var brushConverter = new BrushConverter();
            Brush returnBrush;
            try
            {
                returnBrush = (SolidColorBrush)brushConverter.ConvertFromString(newBrush);
            }
            catch (Exception)
            {
                return defaultBrush;
            }
            if (returnBrush == null)
            {
                return defaultBrush;
            }
            // Only values from 0 to 1 are applied: 0.7 sets Opacity to 0.7, while -1 or 1.5 leave
            // the converter's value.
            if (opacity <= 1 && opacity >= 0)
            {
                returnBrush.Opacity = opacity;
            }
            // Freezing has to come after the opacity assignment because a frozen brush can no
            // longer be changed; once frozen, the brush can also be used from other threads.
            returnBrush.Freeze();
            return returnBrush;
        }

        private static FontFamily GetFontFromString(FontFamily defaultFont, string fontString)
        {
            var familyConverter = new FontFamilyConverter();
            try
            {
                return (FontFamily)familyConverter.ConvertFromString(fontString);
            }
            catch (Exception)
            {
                return defaultFont;
            }
        }

        /// <summary>
        /// Colors and fonts load first and the remaining flags follow; ShowStatusBar and
        /// CopyPasteBehavior are not set here and keep their type defaults.
        /// </summary>
        private void LoadAllDefaults()
        {
            LoadColorDefaults();
            LoadFontDefaults();
            EnableHyperlinks = true;
            EnableEmailHyperlinks = true;
            RequireControlModifierForHyperlinkClick = true;
            WordWrap = false;
            SeparateFunctions = true;
            FoldFunctions = true;
            IndentFolds = true;
            EnableParsing = true;
            WriteXmlMessages = true;
            EnableXmlParsing = true;
            SchemaPath = "Schemes";
            FoldsClosedByDefault = false;
            EnableKrlAnalysis = true;
            ParseAfterCaretLineChanged = false;
            UseCodeCompletion = true;
            UseSpaceToComplete = false;
            AllowMoveSelection = true;
            UseEnterToComplete = false;
            SmartFiltering = true;
            AllowScrollBelowDocument = true;
            CutCopyWholeLine = true;
            WordWrapIndentation = 3;
            ShowBoxForControlCharacters = true;
        }

        /// <summary>
        /// Sets the fallback brushes and the strings together, so right after this call each Brush
        /// getter converts a string naming the same color as its fallback, with only the selection
        /// brush opacity differing.
        /// </summary>
        private void LoadColorDefaults()
        {
            selectionBrush = DefaultSelectionBrush;
            selectionBorderBrush = DefaultSelectionBorderBrush;
            selectionForeground = DefaultSelectionForegroundBrush;
            editorBackground = DefaultEditorBackgroundBrush;
            editorForeground = DefaultEditorForegroundBrush;

            SelectionBorderBrushString = "#FF3399FF";
            SelectionBrushString = "#FF3399FF";
            SelectionForegroundString = "White";
            EditorBackgroundString = "White";
            EditorForegroundString = "Black";
            SelectionBorderThicknes = 0;
            SelectionCornerRadius = 1;
        }

        private void LoadFontDefaults()
        {
            FontSize = 15;
            IndentationSize = 3;
            FontFamilyString = "Courier New";
            ShowLineNumbers = true;
            ShowSpaces = false;
            ShowTabs = false;
            ShowEndOfLine = false;
            ConvertTabsToSpaces = true;
        }
    }
}
