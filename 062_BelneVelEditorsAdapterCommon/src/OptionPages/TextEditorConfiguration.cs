/*
 * Holds the text editor's settings as plain values that an XML serializer can write as attributes,
 * and turns the color and font strings into WPF brushes and a font family when they are read. The
 * constructor loads the defaults through LoadAllDefaults, which also fills private brush fields
 * that serve as fallbacks when a stored string cannot be parsed. The brush and font properties
 * have no setter and rebuild their object from the current string on every read, so a change to a
 * string property shows up on the next read. Clone copies the settings into a fresh instance, and
 * the two Restore methods each reset one group of settings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    public class TextEditorConfiguration : SyritiaComponentConfiguration, ICloneable
    {
        #region Private Member

        /// <summary>
        /// Fallback brushes returned by the matching brush properties when their string fails to
        /// parse; only LoadColorDefaults assigns them.
        /// </summary>
        private Brush editorBackground;
        private Brush editorForeground;
        private Brush selectionBorderBrush;
        private Brush selectionBrush;
        private Brush selectionForeground;
        /// <summary>
        /// Fallback for FontFamily when FontFamilyString cannot be converted; it is built once from
        /// a fixed name and, being readonly, is never replaced, so RestoreFontsDefaults does not
        /// touch it.
        /// </summary>
        private readonly FontFamily fontFamily = new FontFamily("Areal");

        #endregion

        #region BaseClass

        /// <summary>
        /// Defaults are set in code here and also named in the DefaultValue attributes; an XML
        /// serializer uses those attributes only to decide whether to write a value, never to set
        /// one, so the two must agree or an omitted value would reload as the code default.
        /// </summary>
        public TextEditorConfiguration()
        {
            LoadAllDefaults();
        }

        #endregion

        #region Colors/Fonts

        /// <summary>
        /// XmlAttribute writes each of these settings as one attribute on the serialized element,
        /// and XmlSerializer leaves out any setting whose value equals its DefaultValue.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool AllowScrollBelowDocument { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool ConvertTabsToSpaces { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool CutCopyWholeLine { get; set; }

        /// <summary>
        /// Each Default getter parses its color string with a new BrushConverter on every read, so
        /// each call returns a separate, unfrozen brush; the cast assumes the converter yields a
        /// SolidColorBrush.
        /// </summary>
        public SolidColorBrush DefaultEditorBackgroundBrush
        {
            get
            {
                return (SolidColorBrush)new BrushConverter().ConvertFromString("White");
            }
        }

        public SolidColorBrush DefaultEditorForegroundBrush
        {
            get
            {
                return (SolidColorBrush)new BrushConverter().ConvertFromString("Black");
            }
        }

        public SolidColorBrush DefaultSelectionBorderBrush
        {
            get
            {
                return (SolidColorBrush) new BrushConverter().ConvertFromString("#FF3399FF");
            }
        }

        public SolidColorBrush DefaultSelectionBrush
        {
            get
            {
                var returnValue = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF3399FF");
                // The null check guards the cast result; the 0.5 opacity makes this fallback half
                // transparent, unlike the 0.7 that SelectionBrush applies to a successfully parsed
                // string.
                if(returnValue != null)
                    returnValue.Opacity = 0.5;

                return returnValue;
            }
        }

        public SolidColorBrush DefaultSelectionForegroundBrush
        {
            get
            {
                return (SolidColorBrush)new BrushConverter().ConvertFromString("White");
            }
        }

        /// <summary>
        /// Rebuilds the brush from EditorBackgroundString on each read: "White" gives a new frozen
        /// white brush, while a string the converter rejects, such as "NotAColor", gives the stored
        /// editorBackground fallback.
        /// </summary>
        public Brush EditorBackground
        {
            get
            {
                return GetBrushFromString(editorBackground, EditorBackgroundString);
            }
        }

        /// <summary>
        /// Serialized text behind EditorBackground; it accepts the color forms BrushConverter
        /// understands, such as named colors or "#AARRGGBB" hex.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("White")]
        public string EditorBackgroundString { get; set; }

        public Brush EditorForeground
        {
            get
            {
                return GetBrushFromString(editorForeground, EditorForegroundString);
            }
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

        #region FoldingManager

        [XmlAttribute]
        [DefaultValue(true)]
        public bool FoldFunctions { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool IndentFolds { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool FoldsClosedByDefault { get; set; }

        #endregion

        /// <summary>
        /// Converts FontFamilyString on each read; any exception from the converter returns the
        /// fixed fallback family instead.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return GetFontFromString(fontFamily, FontFamilyString);
            }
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
            get
            {
                return GetBrushFromString(selectionBorderBrush, SelectionBorderBrushString);
            }
        }

        [XmlAttribute]
        [DefaultValue("#FF3399FF")]
        public string SelectionBorderBrushString { get; set; }

        [XmlAttribute]
        [DefaultValue(0)]
        public double SelectionBorderThicknes { get; set; }

        /// <summary>
        /// The 0.7 opacity is applied only when SelectionBrushString parses: "#FF3399FF" gives that
        /// color with Opacity 0.7, while a failed parse returns the fallback, which has Opacity
        /// 0.5.
        /// </summary>
        public Brush SelectionBrush
        {
            get
            {
                return GetBrushFromString(selectionBrush, SelectionBrushString, 0.7);
            }
        }

        [XmlAttribute]
        [DefaultValue("#FF3399FF")]
        public string SelectionBrushString { get; set; }

        [XmlAttribute]
        [DefaultValue(1)]
        public double SelectionCornerRadius { get; set; }

        public Brush SelectionForeground
        {
            get
            {
                return GetBrushFromString(selectionForeground, SelectionForegroundString);
            }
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
        [DefaultValue(false)]
        public bool WordWrap { get; set; }

        [XmlAttribute]
        [DefaultValue(3)]
        public double WordWrapIndentation { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool WriteXmlMessages { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool UseCodeCompletion { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool UseSpaceToComplete { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool UseEnterToComplete { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool SmartFiltering { get; set; }

        /// <summary>
        /// CopyPasteBehavior is an enum, so the serializer writes its member name as the attribute
        /// value.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(CopyPasteBehavior.Explicit)]
        public CopyPasteBehavior CopyPasteBehavior { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowStatusBar { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool AllowMoveSelection { get; set; }

        #endregion

        /// <summary>
        /// The new instance first runs the constructor's defaults, then the object initializer
        /// overwrites each settable setting declared in this class with this instance's value. The
        /// fallback brushes come from those defaults, which are equal in every instance. Brushes
        /// and the font are rebuilt from the copied strings when read, so the clone shares no brush
        /// with the original.
        /// </summary>
        public object Clone()
        {
            return new TextEditorConfiguration
            {
                AllowScrollBelowDocument = AllowScrollBelowDocument,
                ConvertTabsToSpaces = ConvertTabsToSpaces,
                CutCopyWholeLine = CutCopyWholeLine,
                EditorBackgroundString = EditorBackgroundString,
                EditorForegroundString = EditorForegroundString,
                SelectionBorderBrushString = SelectionBorderBrushString,
                FoldFunctions = FoldFunctions,
                IndentFolds = IndentFolds,
                EnableEmailHyperlinks = EnableEmailHyperlinks,
                EnableHyperlinks = EnableHyperlinks,
                FontFamilyString = FontFamilyString,
                FontSize = FontSize,
                IndentationSize = IndentationSize,
                RequireControlModifierForHyperlinkClick = RequireControlModifierForHyperlinkClick,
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
                CopyPasteBehavior = CopyPasteBehavior,
                ShowStatusBar = ShowStatusBar,
                AllowMoveSelection = AllowMoveSelection
            };
        }

        /// <summary>
        /// Resets the five color strings, their fallback brushes, and the selection border
        /// thickness and corner radius; the next read of any brush property reflects the reset
        /// strings.
        /// </summary>
        public void RestoreColorDefaults()
        {
            LoadColorDefaults();
        }

        /// <summary>
        /// Resets font family and size, and also indentation size and the line number and
        /// whitespace display options, because LoadFontDefaults groups them together; the readonly
        /// fallback family is unaffected.
        /// </summary>
        public void RestoreFontsDefaults()
        {
            LoadFontDefaults();
        }

        #region Helper

        /// <summary>
        /// Parses newBrush into a SolidColorBrush and returns defaultBrush when the converter
        /// throws or yields null. An opacity from 0 to 1 inclusive is applied; the default of -1,
        /// or any other value outside that range, leaves the parsed brush's own opacity. Only a
        /// parsed brush is frozen; the fallback is returned as given.
        /// </summary>
        private static Brush GetBrushFromString(Brush defaultBrush, string newBrush, double opacity = -1)
        {
            var brushConverter = new BrushConverter();

            Brush returnBrush;
            
            try
            {
                // A string that is not a color, or a converted brush that is not a
                // SolidColorBrush, throws here and is caught below.
                returnBrush = (SolidColorBrush) brushConverter.ConvertFromString(newBrush);
            }
            catch(Exception e)
            {
                return defaultBrush;
            }

            if(returnBrush == null)
            {
                return defaultBrush;
            }

            if(opacity <= 1.0 && opacity >= 0.0)
                returnBrush.Opacity = opacity;

            // Freezing makes the brush read-only, so callers cannot change it and WPF can use it
            // on threads other than the one that created it.
            returnBrush.Freeze();
            return returnBrush;
        }

        /// <summary>
        /// The converter's result is returned without a null check, and any exception from it
        /// returns defaultFont.
        /// </summary>
        private static FontFamily GetFontFromString(FontFamily defaultFont, string fontString)
        {
            var fontConverter = new FontFamilyConverter();
            var newFont = fontString;

            try
            {
                return (FontFamily)fontConverter.ConvertFromString(newFont);
            }
            catch(Exception e)
            {
                return defaultFont;
            }
        }

        #endregion

        /// <summary>
        /// Colors and fonts load first, then the remaining flags; ShowStatusBar and
        /// AllowMoveSelection are not set here and keep false, which matches their DefaultValue.
        /// </summary>
        private void LoadAllDefaults()
        {
            LoadColorDefaults();
            LoadFontDefaults();

            // Checkboxes
            EnableHyperlinks = true;
            EnableEmailHyperlinks = true;
            RequireControlModifierForHyperlinkClick = true;
            WordWrap = false;
            WordWrapIndentation = 3;
            AllowScrollBelowDocument = true;
            CutCopyWholeLine = true;
            ShowBoxForControlCharacters = true;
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
            UseEnterToComplete = false;
            SmartFiltering = true;

            CopyPasteBehavior = CopyPasteBehavior.Explicit;
        }

        /// <summary>
        /// Each fallback brush and its matching string are set to the same color, so a parsed
        /// string and its fallback agree except for selection opacity, which is 0.7 when parsed and
        /// 0.5 for the fallback.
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

            SelectionBorderThicknes = 0.0;
            SelectionCornerRadius = 1.0;
        }

        private void LoadFontDefaults()
        {
            // Sliders
            FontSize = 15.0;
            IndentationSize = 3;

            // ComboBoxes
            FontFamilyString = "Courier New";

            // Checkboxes
            ShowLineNumbers = true;
            ShowSpaces = false;
            ShowTabs = false;
            ShowEndOfLine = false;
            ConvertTabsToSpaces = true;
        }
    }
}
