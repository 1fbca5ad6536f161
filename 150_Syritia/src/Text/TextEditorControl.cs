using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Syritia.Components;
using Syritia.Internal.Text;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Text.Extensions;
using Syritia.Text.Internal.Text;
using Syritia.Text.Properties;
using Syritia.UIFramework;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Collections.Specialized;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation;
using Syncfusion.Windows.Forms.Edit.Implementation.Formatting;
using Syncfusion.Windows.Forms.Edit.Implementation.IO;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;
using System.Xml.Linq;

namespace Syritia.Text
{
    /// <summary>
    /// Control for editing text.
    /// </summary>
    public class TextEditorControl : EditControl, IEditorControl, ITextEditor, ISupportInitialize, ITextEditorEdit, ISyritiaMementoOriginator
    {
        private const string configurationSectionName = "Syritia.Text.EditorSettings";
        private const string markFormatPrefix = "Mark_";
        private const float minFontSize = 6.0F;
        private const float maxFontSize = 36.0F;

        private Point savedCurPos;

        private string documentType;
        private bool onlineMode;

        private readonly TextEditorKernel editorKernel;

        private Timer syntaxCheckTimer;

        private IServiceProvider languageProvider;

        private IEditorProvider editorProvider;
        private IHelpProvider helpProvider;

        private bool lastModifiedState;

        private bool isOfflineModified;

        private IWatchWindow watchWindow;

        private bool draggingOnlineItem;

        private KeyPressedAction[] keyPressedActions;

        private ISyritiaConfigurationService confService;

        private IEditorOnlineItemProvider onlineProvider;
        private Collection<MessageItem> messageList;
        private Dictionary<string, float> defaultFontSizeCollection;
        private Dictionary<string, ISnippetFormat> markingFormatCollection;

        private ServiceContainer externalServices;

        private IOnlineContext onlineContext;

        private IDataAccessService2 dataAccessService;
        private IForceService forceService;
        private IDebugService2 debugService;
        private IPlcInfoService plcInfoService;
        private string instancePathPrefix;
        private InternalOnlineSubscription mainOnlineSubscription;
        private List<OnlineItem> onlineItems;
        private List<OnlineView> onlineViews;
        private string offlineContents;

        private bool contextChoiceOpen;

        private bool controlSpacePressed;
        private bool controlPressed;

        private int intellisenseDelayInterval;

        private IAuthorizationService authorizationService;

        private Uri documentUri;
        private EventHandler textChanged;

        private OverwriteForceControl2 overwriteForceControl;

        private ContextChoiceItemCollection contextChoiceItems;
        private StringCollection contextChoiceItemNames;
        private Form parentForm;

        private string parameterSeparator = string.Empty;
        private int zoomLevel;

        private int syntaxCheckDelayInterval = 500;

        private BreakpointManager breakpointManager;

        bool isEditAllowed = true;
        bool isDebugAllowed = true;

        #region Constructors

        /// <summary>
        /// ctor.
        /// </summary>
        public TextEditorControl()
        {            
            // The kernel is created first because RegisterEventHandler, the hit tests and the find
            // functions all go through it.
            editorKernel = new TextEditorKernel(this);

            // configure actions where the standard control-key handling is not adequate
            keyPressedActions = new[]
                {
                    new KeyPressedAction(false, true, false, Keys.Z, () => ExecuteCommand("Edit.Undo")),
                    new KeyPressedAction(false, true, false, Keys.Y, () => ExecuteCommand("Edit.Redo")),
                    new KeyPressedAction(false, true, false, Keys.C, () => ExecuteCommand("Edit.Copy")),
                    new KeyPressedAction(false, true, false, Keys.V, () => ExecuteCommand("Edit.Paste")),
                    new KeyPressedAction(false, true, false, Keys.X, () => ExecuteCommand("Edit.Cut")),
                    new KeyPressedAction(false, true, false, Keys.A, () => ExecuteCommand("Edit.SelectAll")),
                    new KeyPressedAction(false, false, false, Keys.Delete, () => ExecuteCommand("Edit.Delete")),
                    new KeyPressedAction(false, true, false, Keys.Insert, () => ExecuteCommand("Edit.Copy")),
                    new KeyPressedAction(true, false, false, Keys.Insert, () => ExecuteCommand("Edit.Paste")),
                    new KeyPressedAction(true, false, false, Keys.F10, ShowContextMenu), // Call ContextMenu on SHIFT+F10
                    new KeyPressedAction(false, false, false, Keys.Apps, ShowContextMenu) // Call ContextMenu using special key
                };
        }

        #endregion

        #region Consructing and initializing

        /// <summary>
        /// Initializes this control.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <param name="languageProvider">The language provider.</param>
        /// <param name="externalServices">External services.</param>
        public void Init(string documentType, IServiceProvider languageProvider, IServiceProvider externalServices)
        {
            this.documentType = documentType;
            this.languageProvider = languageProvider;
            // The container wraps the caller's provider, so services the caller supplies are still
            // found while this editor registers itself as ITextEditor on top of them.
            this.externalServices = new ServiceContainer(externalServices);
            this.externalServices.AddService(typeof(ITextEditor), this);
            ValueConversionService = (IValueConversionService)this.externalServices.GetService(typeof(IValueConversionService));

            // use language service to obtain editor providers, if any
            if (this.languageProvider != null)
            {
                // The providers are all optional. Later code checks each one for null before use.
                this.editorProvider = (IEditorProvider)this.languageProvider.GetService(typeof(IEditorProvider));
                this.onlineProvider = (IEditorOnlineItemProvider)this.languageProvider.GetService(typeof(IEditorOnlineItemProvider));
                this.helpProvider = (IHelpProvider)this.languageProvider.GetService(typeof(IHelpProvider));
            }

            if (this.editorProvider != null)
            {
                // config for use-independent language properties, one possible entry could be
                //     <add key="languageName" value="Custom1"/>
                // assuming there is a file "Custom1.xshd" in the config section that specifies
                // the folding, highlighting in a language-specific way
                string configFilename = this.editorProvider.LanguageConfigurationFilename;

                // check for existence of config file ('LanguageConfigurationFilename' may deliver this flag ... )
                if (File.Exists(configFilename))
                {
                    // Entries from the language file replace existing ones with the same name.
                    base.Configurator.Append(configFilename, DuplicatesOptions.Replace);

                    // Configurator.KnownLanguageNames doesn't contain "" for DefaultLanguage!
                    if (base.Configurator.KnownLanguageNames.Contains(this.editorProvider.LanguageName))
                    {
                        base.ApplyConfiguration(this.editorProvider.LanguageName);
                    }
                    else
                    {
                        Tracing.SyritiaText.TraceEvent(TraceEventType.Error, 0,
                                                   string.Format(CultureInfo.InvariantCulture,
                                                                 "Unknown language name '{0}'! The default language settings will be used! (Check the spelling!)",
                                                                 this.editorProvider.LanguageName));

                        base.ApplyConfiguration(base.Configurator.DefaultLanguage);
                    }
                }
                else if (!string.IsNullOrEmpty(this.editorProvider.LanguageName))
                {
                    Tracing.SyritiaText.TraceEvent(TraceEventType.Error, 0,
                                             string.Format(CultureInfo.InvariantCulture,
                                                           "Configuration file '{0}' not found! The default language settings will be used!",
                                                           configFilename));

                    base.ApplyConfiguration(this.editorProvider.LanguageName);
                }
            }

            // Site must be set before Init. A null Site would throw here.
            this.confService = (ISyritiaConfigurationService)Site.GetService(typeof(ISyritiaConfigurationService));

            if (this.confService != null)
            {
                this.UpdateSettings((EditorSettingsConfiguration)this.confService.ReadConfiguration(configurationSectionName));
                this.confService.Sections[configurationSectionName].ConfigurationChanged += this.TextEditorControl_ConfigurationChanged;
            }

            this.contextChoiceItemNames = new StringCollection();
            
            // prepare ToolTip
            this.messageList = new Collection<MessageItem>();

            // initialize timers
            this.syntaxCheckTimer = new Timer();
            // The timer takes the current delay at creation. The setter updates it later only once
            // the timer exists.
            this.syntaxCheckTimer.Interval = this.syntaxCheckDelayInterval;
            this.syntaxCheckTimer.Tick +=syntaxCheckTimer_Tick;

            // The default font sizes are recorded here, before any zoom, so SetDefaultZoom can
            // restore them.
            this.GetDefaultZoomFontSizes();

            this.breakpointManager = new BreakpointManager(this);

            this.ContextTooltipBackgroundBrush = new BrushInfo(SystemColors.Info);

            this.onlineMode = false;
            this.SaveOnClose = true;
            this.AllowDrop = true;
            this.SetEncoding(Encoding.UTF8);
            this.ContextMenuEnabled = false;
            this.ShowIndentationGuidelines = false;
            this.ShowSelectionMargin = false;
            this.ShowHorizontalSplitters = false;
            this.ShowVerticalSplitters = false;

            // the outlining collapsers only mess up furthermore
            if (this.languageProvider == null)
            {
                this.ShowOutliningCollapsers = false;
            }

            this.authorizationService = this.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
            if (this.authorizationService != null)
            {
                this.authorizationService.RightsChanged += authorizationService_RightsChanged;

                this.CheckRights();
            }
        }

        #endregion

        void authorizationService_RightsChanged(object sender, EventArgs e)
        {
            // The rights event can arrive after disposal. The guard keeps CheckRights from
            // touching a disposed control.
            if (this.IsDisposed)
            {
                return;
            }

            this.CheckRights();
        }

        void CheckRights()
        {
            if (this.authorizationService == null)
            {
                return;
            }

            // Rights are re-read on every RightsChanged event.
            this.isEditAllowed = this.authorizationService.HasRight("Syritia.Edit", null);
            this.isDebugAllowed = this.authorizationService.HasRight("Syritia.Debug", null);

            // While online, ReadOnly is governed by the online switching, so edit rights are
            // applied only offline.
            if (!this.IsOnline)
            {
                if (this.isEditAllowed)
                {
                    this.ReadOnly = false;
                }
                else
                {
                    this.ReadOnly = true;
                }
            }

            // disable breakpoints if not allowed
            if (!this.isDebugAllowed)
            {                
                // Losing the debug right disables existing breakpoints. Regaining it does not
                // re-enable them here.
                this.breakpointManager.DisableAllBreakpoints();
            }
        }

        #region Operations

        /// <summary>
        /// Gets or sets the delay of the syntax check in milliseconds.
        /// </summary>
        public int SyntaxCheckDelayInterval
        {
            get
            {
                return this.syntaxCheckDelayInterval;
            }
            set
            {
                this.syntaxCheckDelayInterval = value;

                if (this.syntaxCheckTimer != null)
                {
                    this.syntaxCheckTimer.Interval = this.syntaxCheckDelayInterval;
                }
            }
        }

        public int IntellisenseDelayInterval
        {
            get
            {
                return this.intellisenseDelayInterval;
            }
            set
            {
                this.intellisenseDelayInterval = value;
            }
        }

        #endregion       

        #region Auxilliaries

        void TextEditorControl_Disposed(object sender, EventArgs e)
        {
            this.UnregisterEventHandler();

            this.syntaxCheckTimer.Stop();
        }
        
        private void RegisterEventHandler()
        {       
            this.MouseWheel += TextEditorControl_MouseWheel;
            this.SizeChanged += TextEditorControl_SizeChanged;

            this.TextChanged += TextEditorControl_TextChanged;
            this.SelectionChanged += TextEditorControl_SelectionChanged;
            this.UpdateContextToolTip += TextEditorControl_UpdateContextToolTip;

            this.ContextChoiceBeforeOpen += TextEditorControl_ContextChoiceBeforeOpen;
            this.ContextChoiceOpen += TextEditorControl_ContextChoiceOpen;
            this.ContextChoiceClose += TextEditorControl_ContextChoiceClose;
            this.ContextPromptOpen += TextEditorControl_ContextPromptOpen;
            this.ContextPromptUpdate += TextEditorControl_ContextPromptUpdate;
            this.ContextPromptClose += TextEditorControl_ContextPromptClose;
            this.ContextChoiceItemSelected += TextEditorControl_ContextChoiceItemSelected;

            this.CanUndoRedoChanged += TextEditorControl_CanUndoRedoChanged;
            this.KeyPress += TextEditorControl_KeyPressed;
            this.KeyDown += TextEditorControl_KeyDown;

            if (this.editorKernel.KernelControl != null)
            {
                this.editorKernel.KernelControl.MouseClick += this.internalEditControl_MouseClick;
                this.editorKernel.KernelControl.LostFocus += this.internalEditControl_LostFocus;
                this.editorKernel.KernelControl.HScrollBar.Scroll += this.HScrollBar_Scroll;
                this.editorKernel.KernelControl.VScrollBar.Scroll += this.VScrollBar_Scroll;
                this.editorKernel.KernelControl.KeyDown += this.internalEditControl_KeyDown;
                
                this.editorKernel.KernelControl.StreamClose += this.internalEditControl_StreamClose;
            }

            this.Disposed += this.TextEditorControl_Disposed;

            this.IndicatorMarginClick += TextEditorControl_IndicatorMarginClick;
        }

        private void UnregisterEventHandler()
        {
            this.MouseWheel -= TextEditorControl_MouseWheel;
            this.SizeChanged -= TextEditorControl_SizeChanged;

            this.TextChanged -= TextEditorControl_TextChanged;
            this.SelectionChanged -= TextEditorControl_SelectionChanged;
            this.UpdateContextToolTip -= TextEditorControl_UpdateContextToolTip;

            this.ContextChoiceBeforeOpen -= TextEditorControl_ContextChoiceBeforeOpen;
            this.ContextChoiceOpen -= TextEditorControl_ContextChoiceOpen;
            this.ContextPromptOpen -= TextEditorControl_ContextPromptOpen;
            this.ContextPromptUpdate -= TextEditorControl_ContextPromptUpdate;
            this.ContextPromptClose -= TextEditorControl_ContextPromptClose;
            this.ContextChoiceItemSelected -= TextEditorControl_ContextChoiceItemSelected;
            this.CanUndoRedoChanged -= TextEditorControl_CanUndoRedoChanged;

            this.KeyPress -= TextEditorControl_KeyPressed;
            this.KeyDown -= TextEditorControl_KeyDown;

            this.Disposed -= TextEditorControl_Disposed;

            this.IndicatorMarginClick -= TextEditorControl_IndicatorMarginClick;

            if (this.editorKernel.KernelControl != null)
            {
                // Wichtig! Ohne das trat hin und wieder eine Exception auf, wenn der Editor beim Closing
                // des Parent-Fensters den Focus hatte:
                // ... in System.Windows.Forms.Control.OnControlRemoved(ControlEventArgs e) ... Syncfusion.Windows.Forms.Edit.EditControl.OnControlRemove(ControlEventArgs e)
                this.editorKernel.KernelControl.StreamClose -= this.internalEditControl_StreamClose;

                this.editorKernel.KernelControl.MouseClick -= this.internalEditControl_MouseClick;
                this.editorKernel.KernelControl.LostFocus -= this.internalEditControl_LostFocus;
                this.editorKernel.KernelControl.HScrollBar.Scroll -= this.HScrollBar_Scroll;
                this.editorKernel.KernelControl.VScrollBar.Scroll -= this.VScrollBar_Scroll;
                this.editorKernel.KernelControl.KeyDown -= this.internalEditControl_KeyDown;
            }

            this.Disposed -= this.TextEditorControl_Disposed;
        }

        #endregion

        #region Event-handlers

        #region Text editor and ToolTip processing
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Check if right-click to open context menu
            if (e != null && e.Button == MouseButtons.Right)
            {
                this.ShowContextMenu(e.X, e.Y);
            }

            base.OnMouseUp(e);
        }
        
        private void RemoveDefaultKeyBindings()
        {
            this.KeyBinder.RemoveBinding(Keys.A | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.B | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.C | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.F | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.G | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.H | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.I | Keys.Shift | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.K | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.K | Keys.Shift | Keys.Control); // indent right
            this.KeyBinder.RemoveBinding(Keys.M | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.N | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.O | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.P | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.Q | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.S | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.S | Keys.Shift | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.S | Keys.Shift | Keys.Alt); // named "SaveAs"
            this.KeyBinder.RemoveBinding(Keys.T | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.V | Keys.Control);           
            this.KeyBinder.RemoveBinding(Keys.W | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.W | Keys.Shift | Keys.Control); // mapped
            this.KeyBinder.RemoveBinding(Keys.X | Keys.Control);            
            this.KeyBinder.RemoveBinding(Keys.Y | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.Z | Keys.Control);
            
            this.KeyBinder.RemoveBinding(Keys.F2);
            this.KeyBinder.RemoveBinding(Keys.F2 | Keys.Shift);
            this.KeyBinder.RemoveBinding(Keys.F2 | Keys.Control);           
            this.KeyBinder.RemoveBinding(Keys.F2 | Keys.Shift | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.F3);
            this.KeyBinder.RemoveBinding(Keys.F3 | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.F5);
            
            this.KeyBinder.RemoveBinding(Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift);
            this.KeyBinder.RemoveBinding(Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Control);
            this.KeyBinder.RemoveBinding(Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift); // "Unindent"            
        }

        
        private void RegisterUnderlineFormats()
        {
            this.markingFormatCollection = new Dictionary<string, ISnippetFormat>();

            // Language is only cast to FormatManager after EndInit has configured it. Calling this
            // earlier would dereference a null cast.
            FormatManager formatManager = this.Language as FormatManager;
            for (int i = 0; i < formatManager.Count; i++)
            {
                // Only formats named "Mark_<category>" produce underline formats, keyed by the
                // part after the prefix. For example "Mark_Error" becomes the key "Error". Later
                // duplicates of a key replace earlier ones.
                if (formatManager[i].Name.StartsWith(markFormatPrefix, StringComparison.Ordinal))
                {
                    ISnippetFormat sourceFormat = formatManager[i];

                    ISnippetFormat underline = this.RegisterUnderlineFormat(sourceFormat.LineColor, sourceFormat.UnderlineStyle, sourceFormat.UnderlineWeight);
                    this.markingFormatCollection[sourceFormat.Name.Substring(markFormatPrefix.Length)] = underline;
                }
            }
        }

        /// <summary>
        /// Read settings from section.
        /// </summary>
        /// <param name="settingsConfig">Settings configuration for the editor.</param>
        private void UpdateSettings(EditorSettingsConfiguration settingsConfig)
        {
            // A missing section falls back to the defaults of a fresh EditorSettingsConfiguration,
            // so each property below is always assigned.
            if (settingsConfig == null)
            {
                settingsConfig = new EditorSettingsConfiguration();
            }

            this.WordWrap = settingsConfig.WordWrap;
            this.MarkLineWrapping = settingsConfig.MarkWrappedLineEnd;
            this.MarkWrappedLines = settingsConfig.MarkWrappedLineBeginning;
            this.ShowLineNumbers = settingsConfig.ShowLineNumbers;
            this.ShowWhitespaces = settingsConfig.ViewWhiteSpace;
            this.ShowIndicatorMargin = settingsConfig.ShowIndicatorMargin;
            this.ShowSelectionMargin = settingsConfig.ShowSelectionMargin;
            this.MarkChangedLines = settingsConfig.MarkChangedLines;
            this.TransparentSelection = settingsConfig.TransparentSelection;
            this.VirtualSpaceMode = settingsConfig.VirtualSpaceMode;
            // This goes through the property rather than the field, so the timer interval also
            // follows when settings change later.
            this.SyntaxCheckDelayInterval = settingsConfig.SyntaxCheckDelayInterval;
            this.IntellisenseDelayInterval = settingsConfig.IntellisenseDelayInterval;
            this.UseTabStops = settingsConfig.UseTabStops;
            this.UseTabs = settingsConfig.UseTabs;
            this.TabSize = settingsConfig.TabSize;

            // this code calculates the displayed tab width
            int[] tabStopsArray = new int[100];
            // Builds 100 absolute tab stop positions, the first at TabSize + 1 and then every
            // TabSize columns. With TabSize 4 the stops are 5, 9, 13, ... up to 401. Text tabbed
            // beyond the last stop gets no further stop.
            for(int i = 0, value = this.TabSize + 1; i < 100; i++)
            {
                tabStopsArray[i] = value;
                value += this.TabSize;
            }
            this.TabStopsArray = tabStopsArray;

            // The config's Sticky mode corresponds to the control's Smart mode. Any value not
            // listed leaves AutoIndentMode unchanged.
            switch (settingsConfig.Indention)
            {
                case IndentionMode.None:
                    this.AutoIndentMode = AutoIndentMode.None;
                    break;
                case IndentionMode.Block:
                    this.AutoIndentMode = AutoIndentMode.Block;
                    break;
                case IndentionMode.Smart:
                    this.AutoIndentMode = AutoIndentMode.Smart;
                    break;
            }
        }

        private void TextEditorControl_ConfigurationChanged(object sender, SectionChangedEventArgs e)
        {
            this.UpdateSettings((EditorSettingsConfiguration)e.ConfigurationSection);
        }

        private void TextEditorControl_UpdateContextToolTip(object sender, UpdateTooltipEventArgs e)
        {
            // assumption: no overlapping syntax checks and online items possible
            // get underlining characteristics provoking the context tool tip
            Point virtualPosition = this.PointToVirtualPosition(new Point(e.X, e.Y));

            // first check for syntax check messages
            foreach (MessageItem syntaxMessage in this.messageList)
            {
                // Syntax messages are checked first, and an online value at the same place
                // overrides them. The first matching entry of each kind wins.
                if(syntaxMessage.ContainsLocation(virtualPosition.Y, virtualPosition.X))
                {
                    e.Text = syntaxMessage.Message;
                    break;
                }
            }

            // check for online values
            if (this.IsOnline && this.onlineViews != null)
            {
                // it could added more logic to get the correct view ...
                OnlineView onlineView = this.onlineViews.FirstOrDefault();

                if (onlineView != null && onlineView.CurrentOnlineValues != null)
                {
                    foreach (KeyValuePair<OnlineItem, OnlineItemValue> itemTooltip in onlineView.CurrentOnlineValues)
                    {
                        if (itemTooltip.Key.ContainsLocation(virtualPosition.Y, virtualPosition.X))
                        {
                            e.Text = itemTooltip.Value.ToolTipValue;
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Text changed
        private void TextEditorControl_TextChanged(object sender, EventArgs e)
        {
            // The public TextChanged event is raised only offline, so the text replacements done
            // while switching online or offline never reach subscribers.
            if (!this.onlineMode)
            {
                if(this.textChanged != null)
                {
                    textChanged(this, EventArgs.Empty);
                }
            }

            // disable PerformSyntaxCheck - is switched on on TextChanged only in offline mode!

            // slow down syntax check 500 msec to avoid multiple syntax check calls in a row
            // while typing. Reset timer
            this.syntaxCheckTimer.Stop();

            if (!this.onlineMode)
            {
                this.syntaxCheckTimer.Start();
            }
        }

        /// <summary>
        /// Stellt das Verhalten von CurrentLine in Spalte 1 am Ende einer Auswahl
        /// so ein, dass CurrentLine die letzte Zeile und nicht die folgende annimmt.
        /// </summary>
        private void TextEditorControl_SelectionChanged(object sender, EventArgs e)
        {
            // prevent setting "CurrentColumn"
            // "CurrentColumn" check below would set caret to end of line
            if (this.editorKernel.IsSelecting)
                return;

            // selection state may only change (i.e. when pressing Delete) without
            // selecting any text
            if (this.Selection == null)
                return;

            // For a full-line selection the caret is put on the selection's end line. If the
            // selection ends at column 1 of the next line, the caret is set to column 1 of that
            // line.
            if (this.IsSingleLineSelected)
            {
                this.CurrentLine = this.Selection.End.VirtualLine;

                if (this.Selection.Start.VirtualLine == this.Selection.End.VirtualLine)
                {
                    this.CurrentColumn = this.Selection.End.VirtualColumn;
                }
                else
                {
                    this.CurrentColumn = 1;
                }
            }
        }

        /// <summary>
        /// Checks, if a single line is completely selected
        /// </summary>
        private bool IsSingleLineSelected
        {
            get
            {
                // block selection forbidden
                // transparent block selection forbidden, 
                // as the Virtual coordinates of selection are set differently,
                // depending on current selection mode
                if (this.Selection.Start.VirtualColumn == 1 &&
                    this.Selection.End.VirtualColumn == 1 &&
                    this.Selection.End.VirtualLine == this.Selection.Start.VirtualLine + 1)
                {
                    // line selection with [Home][Shift][Down] or progression over lines with [Shift][Down]
                    return true;
                }
                else if (this.Selection.Start.VirtualLine == this.Selection.End.VirtualLine &&
                    this.Selection.Start.VirtualLine == this.LineCount &&
                    this.Parser.GetLastRegisteredLine().LineLength == (this.Selection.End.VirtualColumn - 1))
                {
                    // special case when selecting the very last line
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region Inteln prompt
        private void TextEditorControl_KeyPressed(object sender, KeyPressEventArgs e)
        {
            // check whether to open
            //  - text completion window or
            //  - parameter info window 
            // after user text changes
            if (!this.contextChoiceOpen)
            {
                // ESC, Enter, Backspace and Tab never open the completion window. Nor does any key
                // while Ctrl is held, since Ctrl+Space opens it through its own route.
                if (e.KeyChar != '\x1b' && e.KeyChar != '\r' && e.KeyChar != '\b' && e.KeyChar != '\t')
                {
                    // exclude ESC and CR from triggering the text completion window
                    // don't open the text completion window
                    if (!this.controlPressed)
                    {
                        this.ShowContextChoice();
                    }
                }
            }
        }

        private void TextEditorControl_KeyDown(object sender, KeyEventArgs e)
        {
            // controlSpacePressed is cleared only when the completion window closes, or after a
            // unique completion is inserted.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Space)
            {
                this.controlSpacePressed = true;
            }

            if (e.Modifiers == Keys.Control)
            {
                this.controlPressed = true;
            }
            else
            {
                this.controlPressed = false;
            }
        }

        private void TextEditorControl_ContextChoiceClose(IContextChoiceController controller, DialogResult dialogresult)
        {
            // Reset marker
            this.contextChoiceOpen = false;
            // Tooltips are turned back on here because ContextChoiceOpen switched them off.
            this.controlSpacePressed = false;

            // no effect if it was never set to zero
            this.ShowContextTooltip = true;
        }

        #endregion

        private void TextEditorControl_CanUndoRedoChanged(object sender, EventArgs e)
        {
            // The event fires only when the modified state actually changes, not on every undo or
            // redo change.
            if (this.IsModified != this.lastModifiedState)
            {
                this.lastModifiedState = this.IsModified;

                // user has undone last modification - issue customer event
                //  => enable NotifyFileChanged
                if (IsModifiedChanged != null)
                {
                    this.IsModifiedChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        private void syntaxCheckTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped after each tick, so the check runs once per burst of typing
            // rather than repeatedly.
            this.PerformSyntaxCheck();

            this.syntaxCheckTimer.Stop();
        }

        private void internalEditControl_StreamClose(object sender, StreamCloseEventArgs e)
        {
            // inhibit prompting about file modifications on shutdown, i.e prompt only in Main()
            if (this.GetModified())
            {
                e.Action = SaveChangesAction.Save;
            }
            else
            {
                e.Action = SaveChangesAction.Cancel;
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        protected static void OnDocumentSet()
        {   
        }
        internal Uri DocumentUri
        {
            get
            {
                return this.documentUri;
            }
            set
            {
                this.documentUri = value;
            }
        }
        
        internal IOnlineContext OnlineContext
        {
            get
            {
                return this.onlineContext;
            }
        }
                
        internal IEditorOnlineItemProvider OnlineProvider
        {
            get
            {
                return this.onlineProvider;
            }
        }

        internal IList<OnlineItem> OnlineItems
        {
            get
            {
                return this.onlineItems;
            }
        }
        
        internal IList<OnlineView> OnlineViews
        {
            get
            {
                return this.onlineViews;
            }
        }

        private void internalEditControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Workaround to make CTRL+C, CTRL+V, CTRL+A without overlapping the
            // internal 'EditControl'
            var action = this.keyPressedActions.FirstOrDefault(temp => temp.ShiftPressed == e.Shift &&
                                                                     temp.CtrlPressed == e.Control &&
                                                                     temp.AltPressed == e.Alt &&
                                                                     temp.KeyPressed == e.KeyCode);

            if (action != null)
            {
                // Each action reports whether its command ran. Only then is the key swallowed;
                // otherwise the key falls through to the underlying edit control.
                var markAsHandled = action.Action();

                e.SuppressKeyPress = markAsHandled;
                e.Handled = markAsHandled;
            }
        }

        /// <summary>
        /// Executes the command with the provided name.
        /// </summary>
        /// <param name="commandName">Name of the command to execute.</param>
        /// <returns>true, if the command was sucessfully executed, otherwise false.</returns>
        private bool ExecuteCommand(string commandName)
        {
            bool isExecuted = false;

            ISyritiaCommandManager commandManager = (ISyritiaCommandManager)this.externalServices.GetService(typeof(ISyritiaCommandManager));
            CommandInfo commandInfo = null;

            // An unknown command name leaves commandInfo null, and the method returns false.
            if (commandManager.Contains(commandName))
            {
                commandInfo = commandManager.GetCommandInfo(commandName);
            }

            if (commandInfo != null)
            {
                try
                {
                    // A command that is installed but not enabled for this document type is not
                    // executed, and the key is not marked handled.
                    if (commandInfo.GetCommandState(this.documentType, this) == CommandStates.Enabled)
                    {
                        commandInfo.Execute(this.documentType, this);
                        isExecuted = true;
                    }
                }
                catch (SyritiaCommandNotInstalledException ex)
                {
                    Trace.TraceError(ex.Message);
                }
            }

            return isExecuted;
        }

        #region ITextEditor Members

        string ITextEditor.Text
        {
            get
            {
                // in online mode multi character strings may be in the text
                // so return the offline contents
                if (this.onlineMode)
                {
                    return this.offlineContents;
                }
                else
                {
                    return ConvertNewLines(this.Text);
                }
            }
        }

        bool ITextEditor.ReadOnly
        {
            get
            {
                return this.ReadOnly;
            }
            set
            {
                this.ReadOnly = value;
            }
        }

        int ITextEditor.CurrentLine
        {
            get
            {
                return this.CurrentLine;
            }
        }

        int ITextEditor.CurrentColumn
        {
            get 
            {
                return this.CurrentColumn;
            }
        }
        event EventHandler ITextEditor.TextChanged
        {
            add
            {
                this.textChanged += value;
            }
            remove
            {
                this.textChanged -= value;
            }
        }

        /// <summary>
        /// Markiert das Wort in der Zeile <paramref name="line" /> an Spalte <paramref name="col" /> 
        /// mit der gewünschten Markierungskategorie und der Fehlermeldung, die in einem Pop-Up Fenster angezeigt werden soll,
        /// wenn der Mauszeiger für einen Moment über dem Wort verweilt.
        /// </summary>
        /// <param name="category">
        /// Eine der Markierungskategorien (<see cref="TextMarkCategory" />), von der der darzustellende
        /// Strich unter dem Text abhängt.
        /// </param>
        /// <param name="message">
        /// Die Fehlermeldung.
        /// </param>
        /// <param name="line">
        ///   <para>Zeilen-Index im Dokument (entspricht der Zeilennummer auf dem Bildschirm)</para>
        /// </param>
        /// <param name="col">
        ///   <para>Spalten-Index im Dokument (entspricht der Spaltennummer auf dem Bildschirm bei nicht scrollbarem Textfenster)</para>
        /// </param>
        public void MarkWord(string category, string message, int line, int col)
        {           
            // Lines are one-based and must exist in the parser. Columns are not checked here.
            if (line <= 0 || line > this.Parser.TotalLines)
            {
                throw new ArgumentOutOfRangeException("line", line, "The line number must be in the range from '1' to total lines.");
            }

            ILexemLine lexemLine = this.Parser.GetLine(line);

            if (lexemLine != null)
            {
                // Only the lexem under the column is marked, from its first column to one past its
                // last.
                ILexem lastLexem = lexemLine.FindLexemByColumn(col);

                if (lastLexem != null)
                {
                    this.MarkText(category, message, line, lastLexem.Column, lastLexem.Column + lastLexem.Length);
                }
            }
        }

        /// <summary>
        /// Markiert die gesamte Zeile <paramref name="line" />
        /// mit der gewünschten Markierungskategorie und der Fehlermeldung, die in einem Pop-Up Fenster angezeigt werden soll,
        /// wenn der Mauszeiger für einen Moment über dem Wort verweilt.
        /// </summary>
        /// <param name="category">
        /// Eine der Markierungskategorien (<see cref="TextMarkCategory" />), von der der darzustellende
        /// Strich unter dem Text abhängt.
        /// </param>
        /// <param name="message">
        /// Die Fehlermeldung.
        /// </param>
        /// <param name="line">
        ///   <para>Zeilen-Index im Dokument (entspricht der Zeilennummer auf dem Bildschirm)</para>
        /// </param>
        public void MarkText(string category, string message, int line)
        {
            if (line <= 0 || line > this.Parser.TotalLines)
            {
                throw new ArgumentOutOfRangeException("line", line, "The line number must be in the range from '1' to 'total lines'.");
            }

            ILexemLine lexemLine = this.GetLine(line);

            if (lexemLine != null)
            {
                // The whole line is marked from column 1 to its length. An empty line gives a
                // zero-width range.
                this.MarkText(category, message, line, 1, line, lexemLine.LineLength);
            }
        }

        /// <summary>
        /// Markiert einen Text-Abschnitt in der Zeile <paramref name="line" /> von Spalte <paramref name="startCol" /> bis Spalte <paramref name="endCol" />
        /// mit der gewünschten Markierungskategorie und der Fehlermeldung, die in einem Pop-Up Fenster angezeigt werden soll,
        /// wenn der Mauszeiger für einen Moment über dem Wort verweilt.
        /// </summary>
        /// <param name="category">
        /// Eine der Markierungskategorien (<see cref="TextMarkCategory" />), von der der darzustellende
        /// Strich unter dem Text abhängt.
        /// </param>
        /// <param name="message">
        /// Die Fehlermeldung.
        /// </param>
        /// <param name="line">
        ///   <para>Zeilen-Index im Dokument (entspricht der Zeilennummer auf dem Bildschirm)</para>
        /// </param>
        /// <param name="startCol">
        ///   <para>Start-Spalten-Index im Dokument (entspricht der Spaltennummer auf dem Bildschirm bei nicht scrollbarem Textfenster)</para>
        /// </param>
        /// <param name="endCol">
        ///   <para>End-Spalten-Index im Dokument (entspricht der Spaltennummer auf dem Bildschirm bei nicht scrollbarem Textfenster)</para>
        /// </param>
        public void MarkText(string category, string message, int line, int startCol, int endCol)
        {
            if (line <= 0 || line > this.Parser.TotalLines)
            {
                throw new ArgumentOutOfRangeException("line", line, "The line number must be in the range from '1' to 'total lines'.");
            }

            // When the start and end columns are equal, nothing is highlighted. Past the end of
            // the line, the marker is moved onto the last column and given a width of 1. Example:
            // lineLength 12 with start and end at 15 becomes columns 12 to 13. Within the line,
            // equal columns are passed on unchanged.
            if (startCol == endCol)
            {
                // do not create a zero-width marker to avoid the zero-width
                // condition in OnPaint resulting in an exception
                int lineLength = this.Parser.GetLine(line).LineLength;

                if (endCol > lineLength)
                {
                    startCol = lineLength;
                    endCol = startCol + 1;
                }
            }

            this.MarkText(category, message, line, startCol, line, endCol);
        }

        /// <summary>
        /// Markiert einen Text-Abschnitt von der Zeile <paramref name="startLine" /> Spalte <paramref name="startCol" /> bis Zeile <paramref name="endLine" /> Spalte <paramref name="endCol" />
        /// mit der gewünschten Markierungskategorie und der Fehlermeldung, die in einem Pop-Up Fenster angezeigt werden soll,
        /// wenn der Mauszeiger für einen Moment über dem Wort verweilt.
        /// </summary>
        /// <param name="category">
        /// Eine der Markierungskategorien (<see cref="TextMarkCategory" />), von der der darzustellende
        /// Strich unter dem Text abhängt.
        /// </param>
        /// <param name="message">
        /// Die Fehlermeldung.
        /// </param>
        /// <param name="startLine">
        ///   <para>Zeilen-Start-Index im Dokument (entspricht der Zeilennummer auf dem Bildschirm)</para>
        /// </param>
        /// <param name="startCol">
        ///   <para>Start-Spalten-Index im Dokument (entspricht der Spaltennummer auf dem Bildschirm bei nicht scrollbarem Textfenster)</para>
        /// </param>
        /// <param name="endLine">
        ///   <para>Zeilen-End-Index im Dokument (entspricht der Zeilennummer auf dem Bildschirm)</para>
        /// </param>
        /// <param name="endCol">
        ///   <para>End-Spalten-Index im Dokument (entspricht der Spaltennummer auf dem Bildschirm bei nicht scrollbarem Textfenster)</para>
        /// </param>
        public void MarkText(string category, string message, int startLine, int startCol, int endLine, int endCol)
        {
            if (startLine <= 0 || startLine > this.Parser.TotalLines)
            {
                throw new ArgumentOutOfRangeException("startLine", startLine, "The start line number must be in the range from '1' to 'total lines'.");
            }
            if (endLine <= 0 || endLine > this.Parser.TotalLines)
            {
                throw new ArgumentOutOfRangeException("endLine", endLine, "The end line number must be in the range from '1' to 'total lines'.");
            }

            try
            {
                // The tooltip message is recorded even when the category has no registered
                // underline format, so hovering still shows it.
                this.messageList.Add(new MessageItem(message, startLine, startCol, endLine, endCol));

                // Categories are the format names from the language configuration without the
                // "Mark_" prefix. An unknown category is traced, and no underline is drawn.
                if (this.markingFormatCollection.ContainsKey(category))
                {
                    int startLineLength = this.Parser.GetLine(startLine).LineLength;
                    int endLineLength = this.Parser.GetLine(endLine).LineLength;
                    Math.Min(startLineLength, startCol);
                    Math.Min(endLineLength + 1, endCol + 1); // + 1 for line-feed.

                    // start parse position
                    IParsePoint _ppStart = this.Parser.BaseStream.GetParsePoint(startCol, startLine);
                    // end parse position
                    IParsePoint _ppEnd = this.Parser.BaseStream.GetParsePoint(endCol, endLine);

                    // The underline is set only if the parser can resolve both ends to stream
                    // positions.
                    if (_ppStart != null && _ppEnd != null)
                    {
                        Point start = new Point(_ppStart.Position, _ppStart.Line);
                        Point end = new Point(_ppEnd.Position, _ppEnd.Line);

                        this.SetUnderline(start, end, this.markingFormatCollection[category]);
                    }
                }
                else
                {
                    Tracing.SyritiaText.TraceEvent(TraceEventType.Error, 0, string.Format(CultureInfo.InvariantCulture, "Undefined category used for marking text: {0}", category));
                }
            }
            catch (KeyNotFoundException)
            {
                // category not found (not registered)
            }
        }

        /// <summary>
        /// Löscht alle Fehlermeldungen, die für <see cref="TextEditorControl">TextEditorControls</see>
        /// bisher angezeigt wurden.
        /// </summary>
        public void ClearTextMarks()
        {
            // Tooltip messages and underlines are cleared together, keeping hover text and visible
            // marks in step.
            this.messageList.Clear();

            // The range covers the whole document, from line 1 column 1 to one past the end of the
            // last line, so every underline is removed in one call.
            CoordinatePoint upperLeft = this.Parser.GetCoordinatePoint(1, 1);
            CoordinatePoint lowerRight = this.Parser.GetCoordinatePoint(this.Parser.TotalLines, this.GetLine(this.Parser.TotalLines).LineLength + 1); // + 1 for line-feed.

            this.RemoveUnderline(upperLeft, lowerRight);
        }
        
        #region ISupportInitialize Members

        /// <summary>
        /// Begins the initialization of this control.
        /// </summary>
        public void BeginInit()
        {
            base.BeginInit();
        }

        /// <summary>
        /// Ends the initialization of this control.
        /// </summary>
        public void EndInit()
        {
            base.EndInit();

            // Default bindings are removed after base.EndInit, so the control's built-in shortcuts
            // are gone before the command-based ones in keyPressedActions take effect.
            this.RemoveDefaultKeyBindings();

            // unterschiedliche Dokumenttypen (*.bak, *.scl, *.stl, *.txt) dem Editor bekanntgeben
            if (this.editorProvider != null)
            {
                // The provider is initialised before the underline formats and the first syntax
                // check, both of which depend on it.
                this.editorProvider.Init(this.externalServices);                
            }

            // This is the baseline for CanUndoRedoChanged and SetModified, which raise
            // IsModifiedChanged only when the state differs from it.
            this.lastModifiedState = this.IsModified;

            // underline marker zuweisen, muss nach EndInit passieren, weil das Formatmanager-Object erst hier zugewiesen wird
            this.RegisterUnderlineFormats();
            
            this.RegisterEventHandler();

            // InitOnline may switch online at once. Handlers must already be registered so
            // TextChanged stays silent during the patch.
            this.InitOnline();

            // - nach Init wird das UseTabs-Flag gesetzt!!!
            this.PerformSyntaxCheck();
        }

        #endregion

        internal void RemoveOverwriteForceControl()
        {
            if (this.editorKernel.KernelControl != null &&
                this.overwriteForceControl != null)
            {
                // The popup is removed from the kernel control's children before it is disposed,
                // and the field is cleared so later calls do nothing.
                this.editorKernel.KernelControl.Controls.Remove(this.overwriteForceControl);
                this.overwriteForceControl.Dispose();
                this.overwriteForceControl = null;

                // The kernel control is disabled, re-enabled and then focused, so the caret
                // returns to the editor after the popup closes.
                this.editorKernel.KernelControl.Enabled = false;
                this.editorKernel.KernelControl.Enabled = true;                
                this.editorKernel.KernelControl.Focus();

                // re-enable context tooltip
                this.ShowContextTooltip = true;

            }
        }

        private void internalEditControl_MouseClick(object sender, MouseEventArgs e)
        {
            // Right clicks leave the popup open. The context menu is handled in OnMouseUp.
            if(e.Button == MouseButtons.Right)
            {
                return;
            }

            this.RemoveOverwriteForceControl();

            if (this.onlineMode && e.Button == MouseButtons.Left)            
            {
                Point physicalPoint;

                try
                {
                    physicalPoint = this.PointToPhysicalPosition(new Point(e.X, e.Y));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // catching the situation if the opposite of a background windows context menu is clicked
                    // => the original exception occurs from Syncfusion.Windows.Forms.Edit.ScrollControlEx.GetPhysicalCoordinates
                    return;
                }

                // search online item at coordinates
                OnlineItem onlineItem = this.FindItemDescriptorByCoordinate(physicalPoint);

                // The popup opens only for items that allow overwriting or forcing. Each open
                // creates a new popup, which is later disposed in RemoveOverwriteForceControl.
                if (onlineItem != null && (onlineItem.IsOverwritingAllowed || onlineItem.IsForcingAllowed))
                {
                    bool touchIsEnabled = false;

                    // Touch mode is off unless the UI framework configuration says otherwise.
                    if (this.confService != null)                    
                    {
                        UIFrameworkConfiguration uiFrameworkConfig = this.confService.ReadConfiguration("Syritia.UIFramework") as UIFrameworkConfiguration;

                        if (uiFrameworkConfig != null)
                        {
                            touchIsEnabled = uiFrameworkConfig.IsTouchable;
                        }
                    }

                    this.overwriteForceControl = new OverwriteForceControl2()
                    {
                        TouchMode = touchIsEnabled
                    };

                    this.overwriteForceControl.Initialize(this, this.editorKernel.KernelControl, onlineItem, this.dataAccessService, this.forceService, this.authorizationService);

                    // disable OnToolTip()        
                    this.ShowContextTooltip = false;
                    this.editorKernel.KernelControl.Controls.Add(this.overwriteForceControl);
                    this.overwriteForceControl.ArrangeSizeAndPosition();
                    this.overwriteForceControl.Activate();
                }
            }
        }

        private void internalEditControl_LostFocus(object sender, EventArgs e)
        {
            this.RemoveOverwriteForceControl();
        }

        private void TextEditorControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Close overwrite / force control when the mouse wheel is used
            this.RemoveOverwriteForceControl();

            // Catch special case with integrated zooming when the user press CTRL + Mouse wheel
            if (ModifierKeys == Keys.Control)
            {
                if (e.Delta < 0)
                {                    
                    this.ZoomOut();                    
                }
                else
                {
                    this.ZoomIn();
                }
            }
        }

        private void TextEditorControl_SizeChanged(object sender, EventArgs e)
        {
            this.RemoveOverwriteForceControl();
        }

        private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.RemoveOverwriteForceControl();
        }

        private void HScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.RemoveOverwriteForceControl();
        }

        private OnlineItem FindItemDescriptorByCoordinate(Point physicalPoint)
        {
            // für jedes Item Bounding-Box prüfen
            foreach (OnlineItem onlineItem in this.onlineItems)
            {
                // DisplayBox columns are inclusive at both ends. The first item in list order
                // wins.
                if ((physicalPoint.Y == onlineItem.DisplayBox.Line) &&
                    (physicalPoint.X >= onlineItem.DisplayBox.StartColumn) &&
                    (physicalPoint.X <= onlineItem.DisplayBox.EndColumn))
                {
                    return onlineItem;
                }
            }

            return null;
        }

        private void forceService_ForcedVariablesChanged(object sender, EventArgs e)
        {
            // reset forced state for all items in the online list
            foreach (OnlineItem item in this.onlineItems)
            {
                // The forced flag is recomputed for every item on each change, not just the ones
                // that changed.
                item.Forced = this.forceService.ForcedVariables.Contains(item.ItemId);
            }
        }

        protected void PerformSyntaxCheck()
        {
            // Do not perform syntax check when switched do online mode, otherwise
            // dummy error mesages overlapping the proper online syntax check messages
            if (this.editorProvider != null &&
                !this.onlineMode)
            {
                this.editorProvider.PerformSyntaxCheck();
            }
        }

        private void TextEditorControl_ContextChoiceBeforeOpen(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // get current position
            int CurrentLineNumber = this.CurrentLine;
            int CurrentColumnNumber = this.CurrentColumn;
            
            string text = string.Empty;
            string textBeforeDropper = string.Empty;

            // Completion is never offered while online or without an editor provider.
            if (this.editorProvider == null || this.IsOnline)
            {
                e.Cancel = true;
                return;
            }

            
            IContextChoiceController controller = (IContextChoiceController)sender;

            //determine possible text difference between "controller
            //   lexems" and "current column"
            // find dropper text (Tilda '~' must have been set as
            // "dropper" for "contextchoice/contextprompt" display in
            // ED-file

            // input '~' either left or right to the cursor and and IntelliSense prompt window opens up.
            // In case of normal text input (e.g. IL instruction name) that doesn't contain '~' CurrentSpelling
            // evaluates the instruction that is typed in before the cursor.
            if (controller.Dropper != null && controller.Dropper.Column == CurrentColumnNumber -1)
            {
                textBeforeDropper = controller.Dropper.Text;
                // ! Cancelation point if TILDA at line begin / prevent null ref exception
                if (controller.LexemBeforeDropper == null)
                {
                    // cancel context-choice window creation
                    e.Cancel = true;
                    return;
                }

                text = controller.LexemBeforeDropper.Text;
            }

            // Ctrl+Space without a dropper passes null for both texts, so the provider gets no
            // prefix to filter on.
            if (string.IsNullOrEmpty(text))
            {
                // Tilda isn't used at all.
                if (this.controlSpacePressed)
                {
                    textBeforeDropper = null;
                    text = null;
                }
                else
                {
                    textBeforeDropper = string.Empty;
                    // If the caret is on whitespace or at the end of a line, the word ending one
                    // column to the left is used instead.
                    text = this.GetWord(CurrentLineNumber, CurrentColumnNumber);
                    if (string.IsNullOrEmpty(text) ||
                    Char.IsWhiteSpace(text, 0))
                    {
                        // no word at column, maybe at end of line?
                        text = this.GetWord(CurrentLineNumber, CurrentColumnNumber - 1);
                    }
                }
            }

            // lexemText is the exact word at cursor position
            // dropperText is the correct one to use.
            this.contextChoiceItems = this.editorProvider.GetContextChoiceItems(CurrentLineNumber, CurrentColumnNumber, text, textBeforeDropper);

            // An empty result cancels the window rather than showing an empty list.
            if (this.contextChoiceItems.Count == 0)
            {
                // Breche Anzeige von Completion-Choice ab                
                e.Cancel = true;
                return;
            }

            controller.FormSize = new System.Drawing.Size(200, 100); // default = 200x100

            // When Ctrl+Space yields exactly one match that extends the word at the caret, only
            // the missing tail is inserted and the window is cancelled. Example: with "Cou" typed
            // and "Counter" as the only match, "nter" is inserted after the word.
            if (this.contextChoiceItems.Count == 1 && this.controlSpacePressed)
            {
                // add remaining text into editor
                string uniqueText = this.contextChoiceItems[0].Text;
                
                text = this.GetWord(CurrentLineNumber, CurrentColumnNumber);
                if (uniqueText.StartsWith(text, StringComparison.CurrentCulture))
                {
                    string idPart = uniqueText.Remove(0, text.Length);

                    // determine text end                    
                    int column = this.GetCurrentWordColumn() + Math.Max(text.Length, 1);

                    this.InsertText(this.CurrentLine, column, idPart);
                    this.controlSpacePressed = false;

                    // avoid IntelliSense prompt window to open
                    e.Cancel = true;
                }
            }
        }

        private static int CompareContextChoiceItems(ContextChoiceItem item1, ContextChoiceItem item2)
        {
            return string.Compare(item1.Text, item2.Text, StringComparison.CurrentCulture);
        }

        private void TextEditorControl_ContextChoiceItemSelected(IContextChoiceController controller, ContextChoiceItemSelectedEventArgs e)
        {
        }

        private void TextEditorControl_ContextChoiceOpen(IContextChoiceController controller)
        {
            if (this.contextChoiceItems == null)
            {
                return;
            }

            // sort the context choice items before processing
            var foo = new List<ContextChoiceItem>(this.contextChoiceItems);
            foo.Sort(TextEditorControl.CompareContextChoiceItems);
            this.contextChoiceItems = null;

            ICommonResourceService2 resourceService = (ICommonResourceService2)Site.GetService(typeof(ICommonResourceService2));

            foreach (var token in foo)
            {
                IContextChoiceItem item = controller.Items.Add(token.Text, token.ToolTip);

                if (!string.IsNullOrEmpty(token.IconName))
                {
                    // contextChoiceItemNames remembers every icon name already tried, found or
                    // not. Each icon is looked up and converted at most once per control, and
                    // missing ones are traced only once.
                    if (!this.contextChoiceItemNames.Contains(token.IconName))
                    {
                        Icon icon = resourceService.GetIcon(token.IconName, CultureInfo.CurrentUICulture);

                        if (icon != null)
                        {
                            ImageConverter converter = new ImageConverter();
                            Image image = (Image)converter.ConvertFrom(icon);

                            if (image != null)
                            {
                                controller.Images.AddImage(token.IconName, image);
                            }
                        }
                        else
                        {
                            Tracing.SyritiaText.TraceEvent(TraceEventType.Error, 0, "Icon for context choice not found: '{0}'", token.IconName);
                        }

                        this.contextChoiceItemNames.Add(token.IconName);
                    }

                    // The image is assigned for every item with an icon name, including names
                    // whose icon was not found.
                    item.Image = controller.Images[token.IconName];
                }
            }

            // Autocomplete is off, so a single matching entry is not inserted without the user
            // choosing it.
            controller.UseAutocomplete = false;

            // setup marker
            this.contextChoiceOpen = true;

            // disable ContextToolTip while Context windows is shown
            this.ShowContextTooltip = false;
        }

        private void TextEditorControl_ContextPromptOpen(object sender, ContextPromptUpdateEventArgs e)
        {
            // - the form, however is only created once, when browsing through different
            // incomplete IL instructions, the form appears at each time at a different position
            if (this.editorProvider == null)
            {
                return;
            }

            string textBeforeDropper = string.Empty;
            if (e.LexemBeforeDropper != null)
            {
                textBeforeDropper = e.LexemBeforeDropper.Text;
            }

            // The provider returns the separator through an out parameter. It stays in the field
            // until ContextPromptClose, and ContextPromptUpdate counts it to find the current
            // argument.
            ParameterInfoCollection parameterInfos = this.editorProvider.GetParameterInfos(this.CurrentLine, this.CurrentColumn, textBeforeDropper, e.Dropper.Text, out this.parameterSeparator);
            if (parameterInfos != null)
            {
                foreach (ParameterInfoItem parameterDescription in parameterInfos)
                {
                    ContextPromptItem contextPromptItem = e.AddPrompt(parameterDescription.Topic, parameterDescription.Description);

                    foreach (ParameterItem parameterItem in parameterDescription.ParameterItems)
                    {
                        contextPromptItem.BoldedItems.Add(parameterItem.TextStart, parameterItem.TextLength, parameterItem.Description);
                    }
                }
            }
        }
        
        private void TextEditorControl_ContextPromptUpdate(object sender, ContextPromptUpdateEventArgs e)
        {
            // !!! hier nur SyritiaParameter als currentLexem abfragen
            // wenn PromptList.Count=0 ist, dann darf in der Liste nichts selektiert werden,
            // aufgrund eines Syncfusion Fehlers in der _contextPromptWindow_LexemCurrentChange - Prozedur
            // ansonsten kommt es hier zu einer Exception, wenn einfach in die _contextPromptWindow_LexemCurrentChange - Prozedur
            // der Code aus TextEditorControl_ContextPromptUpdate geschoben wird!
            if (e.List.SelectedItem != null)
            {
                IList lexemStack = this.GetLexemsInsideCurrentStack(false);

                if (lexemStack == null)
                {
                    return;
                }

                int separatorCount = 0;

                // Warning: could be also 0 when entering first(!) parameter
                foreach (ILexem lexem in lexemStack)
                {
                    if (lexem.Text == this.parameterSeparator)
                    {
                        separatorCount++;
                    }
                }

                // The number of separators before the caret is the index of the current parameter.
                // Example: "F(a, b, " has two separators, so the third bolded item is highlighted.
                // Past the last parameter nothing is highlighted.
                if (separatorCount < e.List.SelectedItem.BoldedItems.Count)
                {
                    e.List.SelectedItem.BoldedItems.SelectedItem = e.List.SelectedItem.BoldedItems[separatorCount];
                }
                else
                {
                    e.List.SelectedItem.BoldedItems.SelectedItem = null;
                }
            }
        }        

        private void TextEditorControl_ContextPromptClose(object sender, ContextPromptCloseEventArgs e)
        {
            this.parameterSeparator = string.Empty;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing once the control is disposed.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (this.onlineContext != null)
                    {
                        this.onlineContext.InstancePathPrefixChanged -= this.onlineContext_InstancePathPrefixChanged;
                        this.onlineContext.IsOnlineChanged -= this.onlineContext_IsOnlineChanged;
                    }

                    if (this.debugService != null)
                    {
                        this.debugService.CallStackChanged -= this.debugService_CallStackChanged;
                    }
                    
                    // Subscriptions exist only while online, so they are released only then.
                    if (this.onlineMode)
                    {
                        this.DisposeOnlineSubscriptions();
                    }

                    if (this.confService != null)
                    {
                        this.confService.Sections[configurationSectionName].ConfigurationChanged -= this.TextEditorControl_ConfigurationChanged;
                    }

                    // The language provider is disposed together with this control, so it must not
                    // be shared with another control that outlives it.
                    IDisposable disposableService = this.languageProvider as IDisposable;

                    if (disposableService != null)
                    {
                        disposableService.Dispose();
                    }

                    if (this.authorizationService != null)
                    {
                        this.authorizationService.RightsChanged -= this.authorizationService_RightsChanged;
                    }
                }

                base.Dispose(disposing);
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            if (hevent == null)
            {
                throw new ArgumentNullException("hevent");
            }

            if (this.helpProvider != null)
            {
                // The kernel tooltip is hidden before help is shown. The provider decides, through
                // args.Handled, whether the request counts as handled.
                this.editorKernel.HideToolTip();

                HelpRequestArguments args = new HelpRequestArguments(this.CurrentColumn, this.CurrentLine, this.IsOnline);

                this.helpProvider.ShowHelp(args);

                hevent.Handled = args.Handled;
            }
        }

        /// <summary>
        /// Raises the ParentChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data. </param>
        protected override void OnParentChanged(EventArgs e)
        {
            // The Closing handler is moved to the nearest Form among the new ancestors, so only
            // one form is ever subscribed. Without an ancestor form no handler is attached.
            if (this.parentForm != null)
            {
                this.parentForm.Closing -= parentForm_Closing;
                this.parentForm = null;
            }

            for (Control currentParent = this.Parent; currentParent != null; currentParent = currentParent.Parent)
            {
                Form parentForm = currentParent as Form;

                if (parentForm != null)
                {
                    this.parentForm = parentForm;
                    this.parentForm.Closing += parentForm_Closing;
                    break;
                }
            }

            base.OnParentChanged(e);
        }

        private void parentForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the form switches the editor offline first, so the offline text is back in
            // place before the document is saved or disposed.
            if (this.IsOnline)
            {
                this.SwitchOnlineOnOff(false);
            }
        }

        private string GetWord(int line, int col)
        {
            ILexemLine lexemLine = this.Parser.GetLine(line);

            if (lexemLine != null)
            {
                IRenderedLexem firstLexem = null;
                IRenderedLexem lastLexem = null;
                StringBuilder word = new StringBuilder();

                foreach (IRenderedLexem renderedLexem in lexemLine.LineLexems)
                {
                    // Whitespace lexems separate words. Adjacent non-whitespace lexems are joined
                    // into one word, for example "a" "." "b" gives "a.b".
                    if (string.IsNullOrEmpty(renderedLexem.Text) ||
                        Char.IsWhiteSpace(renderedLexem.Text, 0))
                    {
                        if (firstLexem != null && lastLexem != null)
                        {
                            // test text-range (including dummy white-space lexems)
                            if (col >= firstLexem.Column && col <= (lastLexem.Column + lastLexem.Length))
                            {
                                return word.ToString();
                            }
                        }

                        word.Length = 0;
                        firstLexem = null;
                        lastLexem = null;
                    }
                    else
                    {
                        if (firstLexem == null)
                        {
                            firstLexem = renderedLexem;
                        }

                        lastLexem = renderedLexem;
                        word.Append(renderedLexem.Text);
                    }
                }

                // Test for word at end of line
                if (firstLexem != null && lastLexem != null)
                {
                    if (col >= firstLexem.Column && col <= (lastLexem.Column + lastLexem.Length))
                    {
                        return word.ToString();
                    }
                }
            }

            // No word at the column, or a line the parser does not have, gives an empty string
            // rather than null.
            return string.Empty;
        }
        public void LoadText(string text)
        {
            // Loading is ignored while online, because the displayed text is the patched copy.
            if (!this.onlineMode)
            {
                this.InternalSetText(text);
            }
        }

        private void InternalSetText(string text)
        {
            // DeleteAll runs before the text is set, so the whole content is replaced rather than
            // appended to.
            this.DeleteAll();

            // Deactivation of TabsToSpace needed when readding the last
            // text to editor, for example after an prohibited edit
            bool useTabs = this.UseTabs;
            // UseTabs is forced on while the text is set and then restored, so tabs in the given
            // text are not turned into spaces.
            this.UseTabs = true;

            this.Text = text;
            this.UseTabs = useTabs;
        }

        private static string ConvertNewLines(string text)
        {
            string res = string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                // A bare "\n" becomes "\r\n", for example "a\nb" gives "a\r\nb". Null or empty
                // input gives an empty string.
                res = text.Replace("\n", "\r\n");
            }
            return res;
        }

        #region IEditorControl Members

        public bool CanCut
        {
            get
            {
                // All edit queries also honour ReadOnly, which is set while online or when the
                // user lacks the edit right.
                return !this.ReadOnly && base.CanCut;
            }
        }

        public bool CanPaste
        {
            get
            {
                bool canPaste = false;

                if (!this.ReadOnly)
                {
                    try
                    {
                        canPaste = base.CanPaste;
                    }

                    // Syncfusion bug: exception thrown in CanPaste when the paste button is clicked.
                    // Error occurs in syncfusion.edit.windows.V8.dll on Syncfusion.Edit.Windows)/(System.Windows.Forms.Control.Update(), where handler
                    // for ContextItem.Popup i.e. ContextPromptWindow_LexemCurrentChange() is called, which uses the lexem enumerator
                    // to queue the text, where this odd thing happens.
                    catch (NullReferenceException)
                    {
                    }
                }

                return canPaste;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified selection can be copied.
        /// </summary>
        /// <remarks>Copying not allowed in online mode, whether disabled in EDF file or not.</remarks>
        /// <returns>true if the specified selection can be copied; otherwise, false.</returns>
        public bool CanCopy
        {
            get
            {
                // Copying is refused while online, whether or not the base control would allow it.
                return !this.IsOnline && base.CanCopy;
            }
        }

        /// <summary>
        /// Undoes the last operation.
        /// </summary>
        public void Undo()
        {
            // Avoid checking command state several times and double enabling the 'modified'
            // state after Undo (see ActionManager.cs)
            if (!this.ReadOnly)
            {
                // An open completion window is closed first, and marks are cleared because their
                // positions no longer fit the restored text.
                if (this.contextChoiceOpen)
                {
                    this.CloseContextChoice();
                }

                this.ClearTextMarks();
                base.Undo();
                // After an undo the document counts as modified only while further undo steps
                // remain.
                this.SetModified(this.CanUndo);
            }
        }

        /// <summary>
        /// Indicates whether the last operation can be undone.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return !this.ReadOnly && base.CanUndo;
            }
        }

        /// <summary>
        /// Repeats the last undone operation.
        /// </summary>
        public void Redo()
        {
            if (!this.ReadOnly)
            {
                if (this.contextChoiceOpen)
                {
                    this.CloseContextChoice();
                }

                this.ClearTextMarks();
                base.Redo();
                // After a redo the document always counts as modified.
                this.SetModified(true);
            }
        }

        /// <summary>
        /// Indicates whether the last undone operation can be redone.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return !this.ReadOnly && base.CanRedo;
            }
        }

        /// <summary>
        /// Deletes the current selection; if there is no selection, the character 
        /// to the right will be deleted. For this purpose <see cref="EditorKernel.DeleteSelected" />
        /// delegates back to <see cref="TextEditorControl.DeleteSelection" />.
        /// </summary>
        public void DeleteSelection()
        {            
            // While the overwrite/force popup is open, Delete does nothing.
            if (this.overwriteForceControl != null)
            {
                // ignore for online overwrite windows will let Syncfusion change the edit mode to insert mode, because
                // they assume that the opertions are indentical
                return;
            }

            // re-entrance of EditorKernel methods causes malfunction => call before operation
            if (!this.editorKernel.DeleteSelected())
            {
                this.DeleteChar();
            }
        }

        /// <summary>
        /// Indicates whether there is a selection that can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                return !this.ReadOnly && this.overwriteForceControl == null;
            }
        }

        /// <summary>
        /// Changes the selected text to uppercase.
        /// </summary>
        public void MakeUppercase()
        {
            // Case is changed with the UI culture, so results can differ between user languages.
            this.SelectedText = this.SelectedText.ToUpper(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Changes the selected text to lowercase.
        /// </summary>
        public void MakeLowercase()
        {  
            this.SelectedText = this.SelectedText.ToLower(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Retrieve font sizes from the provider in the editorsettings config and
        /// store the them for reset later.
        /// </summary>
        private void GetDefaultZoomFontSizes()
        {
            // Font sizes are keyed by format name and taken at the zoom baseline, so they include
            // any size set by the language configuration.
            this.defaultFontSizeCollection = new Dictionary<string, float>();

            FormatManager formatManager = this.Language as FormatManager;
            for (int i = 0; i < formatManager.Count; i++)
            {
                ISnippetFormat format = formatManager[i];
                this.defaultFontSizeCollection[format.Name] = format.Font.Size;
            }

            this.zoomLevel = 0;
        }
        #endregion

        public void ZoomIn()
        {
            this.RemoveOverwriteForceControl();

            // CanZoomIn requires every format to stay within the limit, so all formats grow
            // together and the per-format check here always passes. Example: sizes 10 and 36 block
            // zooming in entirely.
            if (this.CanZoomIn)
            {
                FormatManager formatManager = this.Language as FormatManager;

                for (int i = 0; i < formatManager.Count; i++)
                {
                    Font oldFont = formatManager[i].Font;
                    float fontSize = oldFont.Size + 1.0f;                    
                    if (fontSize <= TextEditorControl.maxFontSize)
                    {                        
                        formatManager[i].Font = new Font(oldFont.Name, fontSize, oldFont.Style);
                        // The replaced Font is disposed once the format holds its successor.
                        oldFont.Dispose();
                    }
                }

                // zoomLevel counts net steps from the default, for example +2 after two zoom-ins.
                // It is what CreateMemento stores.
                this.zoomLevel++;

                if (this.onlineViews != null)
                {
                    // Views are told to update so the online value boxes follow the new font
                    // metrics.
                    this.onlineViews.ForEach(temp => temp.RequestSubscriptionUpdate());
                }
            }
        }

        public bool CanZoomIn
        {
            get
            {
                return (this.Language as FormatManager).Cast<ISnippetFormat>()
                                    .Select(temp => temp.Font)
                                    .All(temp => (temp.Size + 1.0f) <= TextEditorControl.maxFontSize);
            }
        }

        public void ZoomOut()
        {
            this.RemoveOverwriteForceControl();

            if (this.CanZoomOut)
            {
                FormatManager formatManager = this.Language as FormatManager;

                for (int i = 0; i < formatManager.Count; i++)
                {
                    Font oldFont = formatManager[i].Font;
                    float fontSize = oldFont.Size - 1.0f;
                    if (fontSize >= TextEditorControl.minFontSize)
                    {                        
                        formatManager[i].Font = new Font(oldFont.Name, fontSize, oldFont.Style);
                        oldFont.Dispose();
                    }
                }

                this.zoomLevel--;

                if (this.onlineViews != null)
                {
                    this.onlineViews.ForEach(temp => temp.RequestSubscriptionUpdate());
                }
            }
        }

        public bool CanZoomOut
        {
            get
            {
                return (this.Language as FormatManager).Cast<ISnippetFormat>()
                                    .Select(temp => temp.Font)
                                    .All(temp => (temp.Size - 1.0f) >= TextEditorControl.minFontSize);
            }
        }

        public void SetDefaultZoom()
        {
            this.RemoveOverwriteForceControl();

            FormatManager formatManager = (FormatManager)this.Language;

            // Every format is set back to the size recorded at Init, not stepped back by
            // zoomLevel.
            foreach (string currentKey in this.defaultFontSizeCollection.Keys)
            {
                Font oldFont = formatManager[currentKey].Font;

                formatManager[currentKey].Font = new Font(oldFont.Name, this.defaultFontSizeCollection[currentKey], oldFont.Style);
                oldFont.Dispose();
            }
            
            this.zoomLevel = 0;

            if (this.onlineViews != null)
            {
                this.onlineViews.ForEach(temp => temp.RequestSubscriptionUpdate());
            }
        }

        public bool FindText(string text, bool caseSensitive, bool wholeWord, bool searchInHidden, bool searchUp)
        {
            // Safety check for empty text causes problems in subsequent method calls
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // The search text is escaped and matched literally, so characters such as "." or "("
            // are not treated as regex syntax.
            text = Regex.Escape(text);
            RegexOptions options = RegexOptions.None;
            if (!caseSensitive)
            {
                options |= RegexOptions.IgnoreCase;
            }

            if (wholeWord)
            {
                // For a whole-word search the match must have a non-word character on each side.
                // The named group marks the text itself without those neighbours.
                text = string.Format(CultureInfo.InvariantCulture, @"\W(?<{0}>{1})\W", "Grp_4A719BA8B7594cb08B1779B91851604D", text);
            }

            Regex expression = new Regex(text, options);

            IParsePoint start = this.CursorManager.CursorPhysicalCoordinates.Position;
            // If the current selection already matches, the search starts after it, or before it
            // when searching up, so repeated searches move on to the next hit.
            if ((!string.IsNullOrEmpty(this.SelectedText)) &&
                expression.IsMatch(this.SelectedText))
            {
                start = searchUp ? this.Selection.Top.PhysicalPoint : this.Selection.Bottom.PhysicalPoint;
            }

            var result = this.GetFindResult(start, expression, searchInHidden, searchUp, text);

            // An empty result leaves the selection and marks unchanged.
            if (result.IsEmpty)
            {
                return false;
            }

            this.MarkSearchResult(result);

            return result.Result.Success;
        }

        private FindResult GetFindResult(IParsePoint start, Regex expression, bool bSearchInCollapsed, bool searchUp, string textToFind)
        {
            return this.editorKernel.GetFindResult(start, expression, bSearchInCollapsed, searchUp, textToFind);
        }

        private CursorManager CursorManager
        { 
            get
            {
                return this.editorKernel.CursorManager;
            }
        }

        internal int TextDrawOffset
        {
            get
            {
                return this.editorKernel.TextDrawOffset;
            }
        }

        public string InstancePathPrefix
        {
            get
            {
                return this.instancePathPrefix;
            }
            set
            {
                this.instancePathPrefix = value;
            }
        }
        /// <summary>
        /// Switches offline/online.
        /// </summary>
        /// <param name="onlineOn">True to switch on, false to switch off.</param>
        /// <returns>True.</returns>
        public bool SwitchOnlineOnOff(bool onlineOn)
        {
            // The caret position and modified flag are captured before the text is patched.
            // Switching online replaces the text, which would otherwise overwrite both.
            if (onlineOn)
            {
                // Stop online updates before saving curPos to avoid syntax check when switching online.
                this.savedCurPos = this.CurrentPosition;
                // The timer is stopped before the text is replaced. Otherwise a pending tick would
                // run a syntax check on the patched online text.
                this.syntaxCheckTimer.Stop();
                this.isOfflineModified = this.IsModified;

                this.SwitchOnline();
            }
            else
            {                
                // The order is to restore the offline text first, then drop the undo history that
                // the restore created, then bring back the modified flag saved when going online.
                // Reordering these steps would let undo reach the placeholder text, or would leave
                // the document flagged as modified.
                this.SwitchOffline();

                this.ResetUndoInfo();
                this.SetModified(this.isOfflineModified);

                // savedCurPos stays empty if the control was never switched online in this
                // session. In that case the position set by SwitchOffline is kept.
                if (!this.savedCurPos.IsEmpty)
                {
                    this.CurrentPosition = this.savedCurPos;
                }
            }

            return true;
        }

        public bool IsOnline
        {
            get
            {
                return this.onlineMode;
            }
        }
        internal IDebugService2 DebugService
        {
            get
            {
                return this.debugService;
            }
        }

        internal IPlcInfoService PlcInfoService
        {
            get
            {
                return this.plcInfoService;
            }
        }
        /// <summary>
        /// Initializes the data access services internally so that it is known when to switch to the
        /// online mode of the editor.
        /// </summary>
        private void InitOnline()
        {
            if (this.externalServices != null)
            {
                this.onlineContext = this.externalServices.GetService(typeof(IOnlineContext)) as IOnlineContext;

                if (this.onlineContext == null)
                {
                    // no online features available
                    return;
                }

                this.instancePathPrefix = this.onlineContext.InstancePathPrefix;

                this.onlineContext.InstancePathPrefixChanged += this.onlineContext_InstancePathPrefixChanged;

                if (this.onlineContext.IsOnline)
                {
                    this.SwitchOnline();
                }

                this.onlineContext.IsOnlineChanged += this.onlineContext_IsOnlineChanged;
            }
        }

        private void onlineContext_IsOnlineChanged(object sender, EventArgs e)
        {
            this.SwitchOnlineOnOff(this.onlineContext.IsOnline);            
        }

        private void onlineContext_InstancePathPrefixChanged(object sender, EventArgs e)
        {
            this.instancePathPrefix = this.onlineContext.InstancePathPrefix;

            if (this.onlineContext.IsOnline)
            {
                // A new instance path means the existing subscriptions and placeholders belong to
                // the old instance. The offline/online cycle rebuilds them for the new prefix.
                this.SwitchOffline();
                this.SwitchOnline();
            }
        }

        private void debugService_CallStackChanged(object sender, EventArgs e)
        {
            this.breakpointManager.UpdateCallStackFrameIndicators();
        }

        /// <summary>
        /// Switch to on-line mode.
        /// </summary>
        private void SwitchOnline()
        {
            // Code order is important!!! First swich off collapsing, i.e. expand all lines, then update
            //  text with ghost characters for online items.
            // WORKAROUND: if code is set read only before updating the on-line text the first
            //       appearance of the line numbers will change it's color type from black
            //       to dark-gray as it would if coloring the text with online field highliting
            //       syntax. This setting of "read only" properly restores the proper color.
            // on-line text is a one-time minute patch up operation on the offline text.
            // on character within the offline text is overwritenn with the number of
            // replacing ghosting characters. In addition, this ghosting characters are
            // handled according to there offline-colorimetric situation.
            // The "patch up operation" is silent, i.e. all given notification methods
            // do not get notice of this patch-up modification!
            if(string.IsNullOrEmpty(this.instancePathPrefix))
            {
                this.ReadOnly = true;
                return;
            }

            // onlineMode is set before the text is replaced. This keeps TextChanged from raising
            // the public event or restarting the syntax check during the patch.
            this.onlineMode = true;

            Point scrollPosition = this.ScrollPosition;
            Point currentPosition = this.CurrentPosition;
            // This copy is what ITextEditor.Text returns while online, and what
            // RemoveOnlineFieldPlaceholders restores. It must be taken before ExpandAll and before
            // the placeholders are inserted.
            this.offlineContents = ConvertNewLines(this.Text);
            // All folds are expanded and collapsing is switched off before the placeholders are
            // inserted. The line-based insertion relies on every line being visible.
            this.ExpandAll();
            this.SwitchCollapsingOff();

            if (this.onlineProvider == null)
            {
                this.ReadOnly = true;

                // An empty list is kept instead of null, because the hit tests and column
                // conversions iterate onlineItems without checking for null.
                this.onlineItems = new List<OnlineItem>(0);
                return;
            }

            this.onlineItems = new List<OnlineItem>();

            foreach (OnlineItemDescriptor descriptor in this.onlineProvider.GetOnlineItems())
            {
                this.onlineItems.Add(new OnlineItem(descriptor));
            }

            OnlineItemSorter.Sort(this.onlineItems);

            // Recalculate start and end columns of item descriptors,
            // which is necessary if multiple descriptors are in one
            // single line.
            int lastEndLine = -1;
            // Placeholder boxes for items on the same line must be shifted right by the widths of
            // the placeholders already placed to their left, because each inserted placeholder
            // pushes later text along. nextLeftShift is the running total of those widths for the
            // current line. Example: two items end on line 5, the first at column 10 with a box
            // width of 6 and the second at column 20. The first box is placed at 10 and
            // nextLeftShift becomes 6. The second is placed at 20 + 6 = 26, and the total grows by
            // its own width.
            int nextLeftShift = 0;
            foreach (OnlineItem onlineItem in this.onlineItems)
            {
                int endColumn = onlineItem.EndColumn;
                // lastEndLine starts at -1, so the first item always takes the else branch. The
                // comparison only works because OnlineItemSorter has already grouped items by line
                // in display order.
                if (lastEndLine > 0 && lastEndLine == onlineItem.EndLine)
                {
                    onlineItem.CalculateOnlineBoxPositions(endColumn + nextLeftShift);
                    nextLeftShift += onlineItem.BoundingBox.Width;
                }
                else
                {
                    onlineItem.CalculateOnlineBoxPositions(endColumn);
                    nextLeftShift = onlineItem.BoundingBox.Width;
                }

                lastEndLine = onlineItem.EndLine;
            }

            // When there are no items, nothing is patched and no subscriptions are created. The
            // control simply stays read-only.
            if (this.onlineItems.Count <= 0)
            {
                this.ReadOnly = true;
                return;
            }

            // ReadOnly is cleared only for as long as the placeholder text is written, then set
            // again. The online text can never be edited by the user.
            this.ReadOnly = false;

            // Updating the text with online field ghosting values
            this.InsertOnlineFieldPlaceholders();

            // Restore position and prepare for online mode
            this.ScrollPosition = scrollPosition;
            this.CurrentPosition = currentPosition;
            this.ReadOnly = true;

            // initialize online services
            if (this.onlineContext != null)
            {
                // The services are looked up on every switch, so a new online context also
                // supplies new services.
                this.dataAccessService = this.onlineContext.GetService(typeof(IDataAccessService2)) as IDataAccessService2;
                this.debugService = this.onlineContext.GetService(typeof(IDebugService2)) as IDebugService2;
                this.forceService = this.onlineContext.GetService(typeof(IForceService)) as IForceService;
                this.plcInfoService = this.onlineContext.GetService(typeof(IPlcInfoService)) as IPlcInfoService;
            }

            if (this.debugService != null)
            {
                this.debugService.CallStackChanged += this.debugService_CallStackChanged;
            }

            // Subscriptions are created only when a data access service exists. onlineViews
            // therefore stays null otherwise, and every later use checks it.
            if (this.dataAccessService != null)
            {
                // maybe the data access service is not accessible because not activated => the a exception is thrown!
                // => only if data access service is accessible,
                //      try to create subscriptions on the server side...
                this.UpdateOnlineSubscriptions();
            }

            // The forced state is set once from the current list, then kept current by the change
            // event. The event is detached again in SwitchOffline.
            if (this.forceService != null)
            {
                // initialize force state information
                foreach (var item in this.onlineItems)
                {
                    item.Forced = this.forceService.ForcedVariables.Contains(item.ItemId);
                }

                this.forceService.ForcedVariablesChanged += this.forceService_ForcedVariablesChanged;
            }

            this.breakpointManager.UpdateBreakpointList();
            this.breakpointManager.UpdateCallStackFrameIndicators();
        }

        /// <summary>
        /// Switch off on-line mode.
        /// </summary>
        private void SwitchOffline()
        {
            // When already offline there is nothing to restore. Only edit rights decide ReadOnly
            // here.
            if (!this.onlineMode)
            {
                // do not change anything
                if (this.isEditAllowed)
                {
                    this.ReadOnly = false;
                }

                return;
            }

            // The overwrite/force popup refers to online items, so it is closed before the items
            // and services go away.
            this.RemoveOverwriteForceControl();
                        
            // dispose services:
            if (this.forceService != null)
            {
                this.forceService.ForcedVariablesChanged -= this.forceService_ForcedVariablesChanged;
            }

            if (this.debugService != null)
            {
                this.debugService.CallStackChanged -= this.debugService_CallStackChanged;
            }

            // Remove all breakpoint indicators
            this.breakpointManager.ResetBreakpointList();
            this.breakpointManager.ResetCallStackFrameIndicators();

            // Subscriptions are disposed before the text is restored. DisposeOnlineSubscriptions
            // also reads the view's saved cursor position.
            this.DisposeOnlineSubscriptions();

            // assumption parameter "silent"
            Point scrollPosition = this.ScrollPosition;
            Point curPos = this.CurrentPosition;

            // remove online position "ghost" characters
            this.RemoveOnlineFieldPlaceholders();

            // important: here the collapsing must be switched off!!!! if not switched off the collapsing of the
            // text before the text reset will expand it again and only the expanded text (with ghost chars) will be back
            this.SwitchCollapsingOn();

            this.ExpandAll();

            // Restore position and prepare for offline mode
            this.ScrollPosition = scrollPosition;
            this.CurrentPosition = curPos;
            // onlineMode is cleared last. Until then TextChanged stays silent for the text
            // restore.
            this.offlineContents = string.Empty;
            this.onlineMode = false;

            // Edit rights are checked only here, because RemoveOnlineFieldPlaceholders cleared
            // ReadOnly to write the text.
            if (!this.isEditAllowed)
            {
                this.ReadOnly = true;
            }
        }

        /// <summary>
        /// Inserts online values into the original text
        /// </summary>
        private void InsertOnlineFieldPlaceholders()
        {
            // Disable painting while updating text with online values to avoid flicker and GUI freeze
            base.SuspendPainting();

            // Items are grouped per line so each document line is looked up once instead of
            // scanning all items for every line.
            Dictionary<int, List<OnlineItem>> itemsPerLine = new Dictionary<int, List<OnlineItem>>();

            // Put the items into a lookup table, where the lexems of a line can be found
            // more quickly
            foreach (OnlineItem item in this.onlineItems)
            {
                List<OnlineItem> itemsInLine;

                if (!itemsPerLine.TryGetValue(item.BoundingBox.Line, out itemsInLine))
                {
                    itemsInLine = new List<OnlineItem>();
                    itemsPerLine[item.BoundingBox.Line] = itemsInLine;
                }

                itemsInLine.Add(item);
            }

            StringBuilder textWithPlaceholders = new StringBuilder();
            string[] lines = this.Lines;

            for (int currentLine = 0; currentLine < lines.Length; currentLine++)
            {
                // Lines are joined with a line break before every line except the first, so the
                // rebuilt text has no trailing line break the original lacked.
                if (currentLine > 0) // prevent a line-ending at the end of the last line
                {
                    textWithPlaceholders.AppendLine();
                }
                
                // line numbers in document are one-based => correct that
                int documentLine = currentLine + 1;
                string documentLineText = lines[currentLine];

                List<OnlineItem> itemsInLine;

                if (itemsPerLine.TryGetValue(documentLine, out itemsInLine))
                {
                    // Items are inserted in the order they were sorted. Each
                    // BoundingBox.StartColumn already includes the widths of the earlier
                    // placeholders on the line, so every Substring index still points into the
                    // partly patched line.
                    foreach (OnlineItem item in itemsInLine)
                    {
                        int itemWidth = item.BoundingBox.Width;
                        // BoundingBox columns are one-based and Substring is zero-based, hence the
                        // - 1. The item's width in spaces is inserted before that column. Example:
                        // "a := b;" with StartColumn 6 and width 4 gives "a := " + four spaces +
                        // "b;".
                        int startColumn = item.BoundingBox.StartColumn - 1;

                        // on-line lexems is enclosed by whitespaces, for instance " ~000 " (mod tp157)
                        // Line Lexems: 1st (Pos.0) '010888 ~050 SET_COUNTER' , 2nd '~050' (Line 1) ' :=  ' (Line 2) '100 ;' (Line 3)
                        // Line onlineDescriptor char count begins at 1 => 'this.DisplayBox.StartColumn = 11' and 'this.DisplayBox.EndColumn = 15'
                        documentLineText = documentLineText.Substring(0, startColumn) + new string(' ', itemWidth) + documentLineText.Substring(startColumn);
                    }
                }

                textWithPlaceholders.Append(documentLineText);
            }

            // InternalSetText is used so that tabs in the rebuilt text are kept as they are.
            this.InternalSetText(textWithPlaceholders.ToString());

            // Re-enable painting
            base.ResumePainting();
        }

        /// <summary>
        /// Removes online placeholders, and restores the original text
        /// </summary>
        private void RemoveOnlineFieldPlaceholders()
        {
            // Disable painting while updating text to avoid flicker and GUI freeze
            base.SuspendPainting();

            // Restore clean offline version of text 
            this.ReadOnly = false;

            // This puts back the exact text saved by SwitchOnline, with all placeholders removed.
            this.InternalSetText(this.offlineContents);

            // Re-enable painting
            base.ResumePainting();
        }

        private void DisposeOnlineSubscriptions()
        {
            // Remove instantiated subscription at the on-line server
            if (this.onlineViews != null)
            {
                // The parent subscription is deactivated before its child views are disposed, and
                // destroyed only after them.
                this.mainOnlineSubscription.Active = false;

                // Remember cursor position to reset after switching back online
                var view = this.onlineViews.First();
                if (!view.SavedCursorPosition.IsEmpty)
                {
                    this.savedCurPos = view.SavedCursorPosition;
                }

                // dispose/destroy subscriptions
                this.onlineViews.ForEach(temp => temp.Dispose());
                this.onlineViews.Clear();
                this.onlineViews = null;

                this.mainOnlineSubscription.Destroy();
                this.mainOnlineSubscription.Dispose();
            }
        }

        private void UpdateOnlineSubscriptions()
        {
            if (this.dataAccessService == null)
            {
                return;
            }

            // The GUID keeps the name unique, so two editors, or repeated online switches on the
            // same instance path, never collide. Example form: "<prefix>_<guid>".
            string subscriptionName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", this.InstancePathPrefix, Guid.NewGuid());
            
            IOnlineSubscription2 dataSubscription = this.dataAccessService.CreateSubscription(subscriptionName);
            // The parent subscription is activated before child subscriptions are created from it.
            dataSubscription.Active = true;

            this.mainOnlineSubscription = new InternalOnlineSubscription(dataSubscription);

            this.onlineViews = new List<OnlineView>
            {
                new OnlineView(this, this.editorKernel.KernelControl, this.mainOnlineSubscription.CreateChildSubscription(), true)
            };
        }

        public bool IsModified
        {
            get
            {
                return this.GetModified();
            }
        }
        bool IEditorControl.IsModified
        {
            get
            {
                return this.GetModified();
            }
        }

        public event EventHandler IsModifiedChanged;

        /// <summary>
        /// Called by the method ITextContent::NotifyFileSaved
        /// </summary>
        public void NotifyContentPersistent()
        {  
            this.SetModified(false);
        }

        internal bool GetModified()
        {
            // no modification possibility
            if(this.IsOnline)
            {
                // While online the document never counts as modified, so no save or close prompt
                // appears for the placeholder text.
                return false;
            }

            return this.editorKernel.IsModified;
        }

        internal void SetModified(bool value)
        {
            this.editorKernel.IsModified = value;

            // The event fires only on an actual change from the last known state, so SetModified
            // can be called repeatedly without duplicate notifications.
            if (this.lastModifiedState != value)
            {
                this.lastModifiedState = value;
                
                if(this.IsModifiedChanged != null)
                {
                    this.IsModifiedChanged(this, EventArgs.Empty);
                }
            }
        }

        private void TextEditorControl_IndicatorMarginClick(object sender, IndicatorClickEventArgs e)
        {
            if(!this.editorKernel.IsSelecting && this.breakpointManager.CanToggleBreakpoint && this.isDebugAllowed)
            {
                // Margin clicks toggle at column 0, meaning the line as a whole. Clicks during a
                // selection drag are ignored.
                this.breakpointManager.ToggleBreakpoint(e.LineIndex, 0);
            }
        }

        public bool CanToggleBreakpoint
        {
            get
            {
                return this.breakpointManager.CanToggleBreakpoint && this.isDebugAllowed;
            }
        }
        public void ToggleBreakpoint()
        {
            // The caret column is converted to a document column, because the breakpoint manager
            // works on offline positions.
            this.breakpointManager.ToggleBreakpoint(this.CurrentLine, this.ConvertOnlineColumnToDocumentColumn(this.CurrentLine, this.CurrentColumn));
        }

        public bool CanEnableDisableBreakpoint
        {
            get
            {
                return this.breakpointManager.CanEnableDisableBreakpoint(this.CurrentLine, this.CurrentColumn);
            }
        }
        public void EnableDisableBreakpoint()
        {
            this.breakpointManager.EnableDisableBreakpoint(this.CurrentLine, this.CurrentColumn);
        }

        public bool CanStepInto
        {
            get
            {
                return this.breakpointManager.CanStepInto;
            }
        }
        public void StepInto()
        {
            this.breakpointManager.StepInto();
        }

        public bool CanStepOut
        {
            get
            {
                return this.breakpointManager.CanStepOut;
            }
        }
        public void StepOut()
        {
            this.breakpointManager.StepOut();
        }

        public bool CanStepOver
        {
            get
            {
                return this.breakpointManager.CanStepOver;
            }
        }
        public void StepOver()
        {
            this.breakpointManager.StepOver();
        }

        public bool CanRunToCursor
        {
            get
            {
                return this.breakpointManager.CanRunToCursor(this.CurrentLine);
            }
        }
        public void RunToCursor()
        {
            // RunToCursor and SetNextStatement are called on the BreakpointManager type, not on
            // the breakpointManager field.
            BreakpointManager.RunToCursor(this.CurrentLine);
        }

        public bool CanSetNextStatement
        {
            get
            {
                return this.breakpointManager.CanSetNextStatement(this.CurrentLine);
            }
        }
        public void SetNextStatement()
        {
            BreakpointManager.SetNextStatement(this.CurrentLine);
        }

        public bool CanShowCurrentStatement
        {
            get
            {
                return this.breakpointManager.CanShowCurrentStatement;
            }
        }
        /// <summary>
        /// This is static and goes to BreakpointManager's static member, not to this control's
        /// instance.
        /// </summary>
        public static void ShowCurrentStatement()
        {
            BreakpointManager.ShowCurrentStatement();
        }

        public bool CanAddToWatchWindow
        {
            get
            {
                bool canAdd = false;

                if (this.onlineMode)
                {
                    // The watch window service is looked up once and then cached. A missing
                    // service is looked up again on the next call.
                    if (this.watchWindow == null)
                    {
                        this.watchWindow = (IWatchWindow)this.GetService(typeof(IWatchWindow));
                    }

                    if (this.watchWindow != null)
                    {
                        OnlineItem onlineItem = this.GetCurrentOnlineItem();

                        if (onlineItem != null)
                        {
                            // The watch window decides which data types it accepts. Offline this
                            // is always false.
                            canAdd = this.watchWindow.CanAddVariableOfType(onlineItem.DataType);
                        }
                    }
                }

                return canAdd;
            }
        }

        public void AddToWatchWindow()
        {
            try
            {                    
                if (this.watchWindow == null)
                {
                    this.watchWindow = (IWatchWindow)this.GetService(typeof(IWatchWindow));
                }

                if (this.watchWindow != null)
                {
                    OnlineItem onlineItem = this.GetCurrentOnlineItem();

                    if (onlineItem != null)
                    {
                        this.watchWindow.AddVariable(onlineItem, this.GetItemName(onlineItem.ItemId));
                    }
                }
            }
            catch (SyritiaCommunicationException)
            {
            }
        }

        private string GetItemName(string itemId)
        {
            // When an id starts with the instance prefix (compared without case), the prefix is
            // cut off. Example: prefix "Main." and id "Main.Counter" give "Counter". Otherwise the
            // part after the last dot is used, so "A.B.C" gives "C". An id without a dot is
            // returned unchanged.
            if (itemId.StartsWith(this.instancePathPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return itemId.Substring(this.instancePathPrefix.Length);
            }

            int index = itemId.LastIndexOf(".", StringComparison.Ordinal);

            if (index < 0)
            {
                return itemId;
            }

            return itemId.Substring(index + 1);
        }

        private OnlineItem GetCurrentOnlineItem()
        {
            OnlineItem onlineItem = null;

            if (this.Selection != null)
            {
                // With a selection, only a fully selected single line is searched, and the first
                // item on that line is used. Without a selection, the caret position is used.
                if (this.IsSingleLineSelected)
                {
                    var selectedLine = this.Selection.Start.VirtualLine;
                    onlineItem = this.onlineItems.Where(o => o.BoundingBox.Line == selectedLine).FirstOrDefault();
                }
            }
            else
            {
                onlineItem = this.GetOnlineItem(this.CurrentLine, this.CurrentColumn);
            }

            return onlineItem;
        }

        /// <summary>
        /// Finds the online item, if any, at the specified line/column.
        /// </summary>
        /// <param name="line">Line number.</param>
        /// <param name="column">Column number.</param>
        /// <returns>Online item, if not found null.</returns>
        /// <remarks>
        ///  The result is undefined if multiple items are at the location.</remarks>
        private OnlineItem GetOnlineItem(int line, int column)
        {
            OnlineItem onlineItem = null;

            foreach (OnlineItem item in this.onlineItems)
            {
                if (line == item.BoundingBox.Line)
                {
                    // textWidth is the length of the item's own source text in columns. Example:
                    // an item spanning columns 11 to 14 gives 4. The accepted range therefore runs
                    // from that many columns before the placeholder to the end of the placeholder,
                    // so a click on the variable name or on its displayed value both find the
                    // item.
                    int textWidth = item.EndColumn - item.StartColumn + 1;
                    if (column >= item.BoundingBox.StartColumn - textWidth && column <= item.BoundingBox.EndColumn)
                    {
                        onlineItem = item;
                        break;
                    }
                }
            }

            return onlineItem;
        }

        /// <summary>
        /// Converts a column in the displayed document (including the inserted placeholder spaces) to a column
        /// in the raw document.
        /// </summary>
        /// <param name="line">Line number.</param>
        /// <param name="onlineColumn">Online column.</param>
        /// <returns>Offline column.</returns>
        private int ConvertOnlineColumnToDocumentColumn(int line, int onlineColumn)
        {
            // jump to the last used columns

            var offset = onlineColumn;
            // Only placeholders that end before the given column are subtracted, from left to
            // right. Example: on a line with two placeholders of width 6 that both lie before
            // display column 30, the document column is 30 - 12 = 18.
            foreach (var onlineItem in this.onlineItems.Where(temp => temp.DisplayBox.Line == line &&
                                                                        temp.DisplayBox.EndColumn < onlineColumn)
                                                       .OrderBy(temp => temp.DisplayBox.StartColumn))
            {
                offset -= onlineItem.BoundingBox.Width;
            }

            return offset;
        }

        #region ITextEditorActions Members

        void ITextEditorEdit.InsertText(long streamOffset, string text)
        {
            Point virtualPosition = this.ConvertOffsetToVirtualPosition(streamOffset);

            this.InsertText(virtualPosition.Y, virtualPosition.X, text);
        }

        public void DeleteText(int startLine, int startColumn, int endLine, int endColumn)
        {
            // safety block causes leakage without using block
            CoordinatePoint startVirtual = null;
            // Both points start as null so the finally block can refer to them.
            CoordinatePoint endVirtual = null;

            try
            {
                // Convert start and end in the way the selection manager uses it
                startVirtual = new CoordinatePoint(this.Parser, null, startLine, startColumn, false);
                endVirtual = new CoordinatePoint(this.Parser, null, endLine, endColumn, false);

                this.DeleteText(startVirtual, endVirtual);
            }
            finally
            {
                startVirtual.Dispose();
                endVirtual.Dispose();
            }
        }

        public void DeleteText(ITextRange textRange)
        {
            if (textRange == null)
            {
                throw new ArgumentOutOfRangeException("textRange");
            }

            ((ITextEditorEdit)this).DeleteText(textRange.StartLine, textRange.StartColumn, textRange.EndLine, textRange.EndColumn);
        }

        public void DeleteText(long streamOffsetStart, long streamOffsetEnd)
        {
            Point startVirtual = this.ConvertOffsetToVirtualPosition(streamOffsetStart);
            Point endVirtual = this.ConvertOffsetToVirtualPosition(streamOffsetEnd);

            this.DeleteText(startVirtual.Y, startVirtual.X, endVirtual.Y, endVirtual.X);
        }

        /// <summary>
        /// Inserts a whole line in the document.
        /// </summary>
        /// <param name="lineNumber">Line number.</param>
        /// <param name="text">Line text.</param>
        /// <remarks>In <paramref name="text"/> any enclosing line breakers must not be included.</remarks>
        public void InsertLine(int lineNumber, string text)
        {
            // inserting the complete(!) line must be done BEFORE the current line,
            // so the CurrentColumn is set to 1 in order to
            // insert the complete text before the current line
            this.InsertText(lineNumber, 1, text + '\n');
        }

        /// <summary>
        /// Deletes a line of text including linebreaker, if one exists.
        /// </summary>
        /// <param name="line">Zeilennummer.</param>
        public void DeleteLine(int line)
        {
            ILexemLine lexemLine = this.GetLine(line);

            // The + 2 covers the two-character line break, so the break is deleted together with
            // the line.
            this.DeleteText(line, 1, line, lexemLine.LineLength + 2); // linebreak is '\r\n' within a dumped textfile
        }

        public long GetCursorStreamOffset()
        {
            return this.ConvertVirtualPositionToOffset(this.CurrentPosition);
        }

        public void SetSelection(long streamOffsetStart, long streamOffsetEnd)
        {
            Point startVirtual = this.ConvertOffsetToVirtualPosition(streamOffsetStart);
            Point endVirtual = this.ConvertOffsetToVirtualPosition(streamOffsetEnd);

            this.SetSelection(startVirtual.X, startVirtual.Y, endVirtual.X, endVirtual.Y);
        }

        public int LineCount
        {
            get
            {
                return this.PhysicalLineCount;
            }
        }

        /// <summary>
        /// TextSelection comprises any part of the text, but at least
        /// one character.
        /// </summary>
        ITextRange ITextEditorEdit.Selection
        {
            get
            {
                // The range uses virtual coordinates of the selection as it is.
                return new TextRange(this.Selection.Start.VirtualLine,
                                     this.Selection.Start.VirtualColumn,
                                     this.Selection.End.VirtualLine,
                                     this.Selection.End.VirtualColumn);
            }
            set
            {
                if(value != null)
                {
                    this.SetSelection(value.StartColumn, value.StartLine, value.EndColumn, value.EndLine);
                }
            }
        }

        /// <summary>
        /// For online mode the column must be corrected by the online text lengths, because the online text is calculated in the current line between 
        /// the "CurrentColumn" set to the DisplayBoundingBox and the other online items that are positioned behind the current online item.
        /// </summary>
        public int CurrentColumn
        {
            get
            {
                return base.CurrentColumn;
            }

            set
            {      
                int newCurrentColumn = value;

                if (this.IsOnline)
                {
                    // In online mode the requested column is an offline column. The width of every
                    // placeholder whose item starts before it on the current line is added, so the
                    // caret lands on the same character in the patched text. Example: column 15
                    // with one width-6 item starting at column 8 becomes 21.
                    var filteredItems = this.onlineItems.Where(o => o.StartLine == this.CurrentLine && 
                                                                    o.StartColumn < newCurrentColumn);
                    
                    int correctionValue = 0;

                    foreach (var onlineItem in filteredItems)
                    {
                        correctionValue += onlineItem.BoundingBox.Width;
                    }

                    newCurrentColumn += correctionValue;
                }

                base.CurrentColumn = newCurrentColumn;
            }
        }
        #endregion

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent == null)
            {
                throw new ArgumentNullException("drgevent");
            }

            // Deactivate file dragging, because not working and makes no sense
            PreventDragDropOfFiles(drgevent);

            // Each drag-over may attach the online item under the pointer to the dragged data.
            // draggingOnlineItem limits this to once per drag.
            this.AddOnlineItemToClipboard(drgevent.Y, drgevent.X, drgevent.Data);

            base.OnDragOver(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The flag is reset on drop and on leave, so the next drag can attach an item again.
            this.draggingOnlineItem = false;
            
            base.OnDragDrop(drgevent);
            
            // Otherwise immediately after a drag & drop operation arrow keys don't work.
            this.Focus();
        }

        protected override void OnDragLeave(EventArgs e)
        {
            this.draggingOnlineItem = false;
            base.OnDragLeave(e);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Data that already carries an online item, for example from another editor, is marked
            // so it is not overwritten here.
            if (drgevent.Data.GetDataPresent(DataFormats.GetFormat("Syritia.OnlineItem").Name))
            {
                this.draggingOnlineItem = true;
            }

            base.OnDragEnter(drgevent);
        }

        /// <summary>
        /// Helper method to prevent drag & drop operations containing files. This is a
        /// workaround to prevent the staying cross indicating that the drag & drop operation
        /// was not successful.
        /// </summary>
        /// <param name="drgevent">Drag event</param>
        private static void PreventDragDropOfFiles(DragEventArgs drgevent)
        {
            // An effect already set to None is left alone. Otherwise dragging files is always
            // refused.
            if (drgevent.Effect != DragDropEffects.None)
            {
                // Condition to prevent dragging of files
                if (drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Add dragged on-line item to clipboard data, when dragged within the editor.
        /// </summary>
        /// <param name="line">Line screen coordinates.</param>
        /// <param name="column">Column screen coordinates.</param>
        /// <param name="data">Clipboard data.</param>
        ///<remarks>The Line/Column system supplied isn't logical.</remarks>
        private void AddOnlineItemToClipboard(int line, int column, IDataObject data)
        {
            // if (drgevent.Y == 0 && drgevent.X == 0) => DescriptorInfo stay in Clipboard!!! And they have to stay inside the
            // Clipboard, because the TextEditorControl.OnDragOver() is processed as a subscribed event!
            if (this.IsOnline && 
                this.editorKernel.DraggingSelectedText && 
                !this.draggingOnlineItem)
            {
                // recalculate cursor physical coordinates
                this.draggingOnlineItem = true;
                Point physicalPoint;

                try
                {
                    // Drag coordinates are screen coordinates and are converted to client
                    // coordinates first. Positions outside the editor throw, and the drag then
                    // continues without an item.
                    physicalPoint = this.PointToPhysicalPosition(this.PointToClient(new Point(column, line)));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // in case of going outside the EditorControl at Drag&Drop, the exception must be catched
                    // happens if you drop outside the TextEditorControl!
                    return;
                }

                OnlineItem onlineItem = this.GetOnlineItem(physicalPoint.Y, physicalPoint.X);
                if (onlineItem != null)
                {
                    DataFormats.Format format = DataFormats.GetFormat("Syritia.OnlineItem");
                    data.SetData(format.Name, onlineItem);
                }
            }
        }

        internal IValueConversionService ValueConversionService
        {
            get;
            private set;
        }

        internal object FromString(string text, OnlineItem onlineItem)
        {
            // Without a conversion service, parsing gives null.
            if (this.ValueConversionService != null)
            {
                return this.ValueConversionService.FromString(text, onlineItem);
            }

            return null;
        }

        internal string ToString(object value, OnlineItem item)
        {
            if (this.ValueConversionService != null)
            {
                return this.ValueConversionService.ToString(value, item);
            }

            return value.ToString();
        }

        /// <summary>
        /// Open the context menu programmatically
        /// </summary>
        private void ShowContextMenu()
        {
            // get current caret position from point data
            IParsePoint point = this.Parser.GetParsePoint(this.CurrentLine, this.CurrentColumn);

            if (point == null)
            {
                return;
            }

            // calculate caret position below current character
            Point virtualPosition = this.Parser.PhysicalToVirtual(point);
            
            // calculate coordinates of caret position
            // move position right to character, and down to next line
            // Remark: not use "GraphicalPositionOf(Point)"
            // -   GraphicalPosition.Width/Height of character is always 0.0
            RectangleF graphicalPosition = this.Parser.VirtualToGraphical(virtualPosition);

            // calculate client caret position, adjusted to scrolling to live Context Prompt
            int vScrollValue = this.editorKernel.KernelControl.VScrollBar.Value;
            int hScrollValue = this.editorKernel.KernelControl.HScrollBar.Value;

            // The graphical position is converted from document to client coordinates by
            // subtracting the scroll offsets and adding the text draw offset. The menu opens one
            // line height below the caret.
            float px = graphicalPosition.Location.X - hScrollValue + this.TextDrawOffset;
            float py = graphicalPosition.Location.Y - vScrollValue + graphicalPosition.Height;

            this.ShowContextMenu((int)px, (int)py);
        }

        /// <summary>
        /// Opens the context menu of the TextEditorControl.
        /// </summary>
        /// <param name="x">X-coordinate where the menu is going to be shown.</param>
        /// <param name="y">Y-coordinate where the menu is going to be shown.</param>
        private void ShowContextMenu(int x, int y)
        {
            // The menu name is built from parts, for example "Syritia.Text.Editor.X.Online" for
            // language X while online. An empty menu is not shown.
            string contextMenuName = @"Syritia.Text.Editor";

            if (this.editorProvider != null)
            {
                contextMenuName = contextMenuName + "." + this.editorProvider.LanguageName;
            }

            if (this.onlineMode)
            {
                contextMenuName = contextMenuName + ".Online";
            }

            ISyritiaContextMenuManager2 contextMenuManager = this.GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2;

            if (contextMenuManager != null)
            {
                try
                {
                    ISyritiaContextMenu2 contextMenu = contextMenuManager.GetContextMenu(contextMenuName);

                    if (contextMenu.Items.Count > 0)
                    {
                        contextMenu.Show(this, x, y);
                    }
                }
                catch (GeneralSyritiaException)
                {
                }
            }
            else if (this.onlineMode) // Currently the only reason for having own
            // context menu handler. This should be added to the designer as default and removed here
            {
                try
                {
                    ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

                    ToolStripMenuItem menuItem = new ToolStripMenuItem(Properties.Resources.AddToWatchWindow);
                    {
                        menuItem.Click += delegate(object s, EventArgs a)
                        {
                            this.AddToWatchWindow();
                            // The strip disposes itself after the item is clicked. If the menu
                            // closes without a click, it is not disposed here.
                            contextMenuStrip.Dispose();
                            contextMenuStrip = null;
                        };
                        menuItem.Enabled = this.CanAddToWatchWindow;

                        contextMenuStrip.Items.Add(menuItem);
                    }

                    contextMenuStrip.Show(this, x, y);
                }
                catch (SyritiaCommunicationException)
                {
                }
            }
        }

        public IDictionary<string, string> CreateMemento()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            // Default values, line 1 and zoom 0, are left out, so an untouched editor yields an
            // empty memento.
            if (this.CurrentLine != 1)
            {
                values.Add("CurrentLine", this.CurrentLine.ToString(CultureInfo.InvariantCulture));
            }

            if (this.zoomLevel != 0)
            {
                values.Add("ZoomLevel", this.zoomLevel.ToString(CultureInfo.InvariantCulture));
            }

            return values;
        }

        public void RestoreMemento(IDictionary<string, string> memento)
        {
            if (memento == null)
            {
                throw new ArgumentNullException("memento");
            }

            string key;
            int parsedValue;

            if (memento.TryGetValue("CurrentLine", out key) &&
                Int32.TryParse(key, out parsedValue))
            {
                // safety check
                parsedValue = Math.Min(parsedValue, this.LineCount);
                this.CurrentLine = parsedValue;
            }

            if (memento.TryGetValue("ZoomLevel", out key) &&
                Int32.TryParse(key, out parsedValue))
            {
                // Zoom is restored by repeating single steps. Each step is still subject to the
                // size limits, so a stored level can end up only partly applied.
                if (parsedValue < 0)
                {
                    // store absolute value
                    parsedValue = -parsedValue;

                    // need to zoom out n times
                    for (int i = 0; i < parsedValue; ++i)
                    {
                        this.ZoomOut();
                    }
                }
                else if (parsedValue > 0)
                {
                    // need to zoom in n times
                    for (int i = 0; i < parsedValue; ++i)
                    {
                        this.ZoomIn();
                    }
                }
            }
        }

        void ITextEditorEdit.InsertText(int line, int column, string text)
        {
            this.InsertText(line, column, text);
        }

        string ITextEditorEdit.GetLineText(int line)
        {
            return this.GetLineText(line);
        }

        void ITextEditorEdit.SelectAll()
        {
            this.SelectAll();
        }

        void ITextEditorEdit.SelectLine(int lineNumber)
        {
            this.SelectLine(lineNumber);
        }

        void ITextEditorEdit.SetSelection(int startLine, int startColumn, int endLine, int endColumn)
        {
            this.SetSelection(startLine, startColumn, endLine, endColumn);
        }

        int ITextEditorEdit.CurrentLine
        {
            get
            {
                return this.CurrentLine;
            }
            set
            {
                this.CurrentLine = value;
            }
        }

        string ITextEditorEdit.SelectedText
        {
            get
            {
                return this.SelectedText;
            }
            set
            {
                this.SelectedText = value;
            }
        }
    }
}
