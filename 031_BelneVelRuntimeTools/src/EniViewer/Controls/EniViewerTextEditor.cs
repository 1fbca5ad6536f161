/*
 * An AvalonEdit text editor that shows the DisplayText value, can scroll to the end after each
 * refresh and can fold XML. A change to DisplayText is copied into Text only while AutoUpdate is
 * true; otherwise the editor keeps the old text until Update is called or AutoUpdate is turned on.
 * Switching Folding to XML installs folding and starts a 500 ms timer that recomputes the folds
 * from the document. The Loaded and Unloaded handlers start and stop that timer along with the
 * control.
 */
using ICSharpCode.AvalonEdit;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Folding;
using System;
using BelneVel.RuntimeTools.Common;
 
namespace BelneVel.RuntimeTools.EniViewer.Controls
{
    public class EniViewerTextEditor : TextEditor
    {
        public static readonly DependencyProperty EnableSyntaxHighlightingOnAutoUpdateProperty =
            DependencyProperty.Register(nameof(EnableSyntaxHighlightingOnAutoUpdateProperty), typeof(bool), typeof(EniViewerTextEditor), new PropertyMetadata(true));
        public bool EnableSyntaxHighlightingOnAutoUpdate
        {
            get { return (bool)GetValue(EnableSyntaxHighlightingOnAutoUpdateProperty); }
            set { SetValue(EnableSyntaxHighlightingOnAutoUpdateProperty, value); }
        }
 
        private static string[] highlightings = new string[] { "Telnet" };
        /// <summary>
        /// Runs once for the type, before the first editor is created, so the listed highlighting
        /// names are registered before any instance uses them.
        /// </summary>
        static EniViewerTextEditor()
        {
            Helpers.RegisterHighlighting(highlightings);
        }
        public static readonly DependencyProperty AutoUpdateProperty =
            DependencyProperty.Register(nameof(AutoUpdate), typeof(bool), typeof(EniViewerTextEditor), new PropertyMetadata(true, (d, e) => { if ((bool)e.NewValue) ((EniViewerTextEditor)d).Update(true); }));
 
        public bool AutoUpdate
        {
            get { return (bool)GetValue(AutoUpdateProperty); }
            set { SetValue(AutoUpdateProperty, value); if (value) Update(true); }
        }
 
        public static readonly DependencyProperty AutoScrollProperty =
            DependencyProperty.Register(nameof(AutoScroll), typeof(bool), typeof(EniViewerTextEditor), new PropertyMetadata(false));
 
        public bool AutoScroll
        {
            get { return (bool)GetValue(AutoScrollProperty); }
            // Turning AutoScroll on jumps to the end at once instead of waiting for the next
            // refresh.
            set { SetValue(AutoScrollProperty, value); if (value) ScrollToEnd(); }
        }
 
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(nameof(DisplayText), typeof(string), typeof(EniViewerTextEditor), new PropertyMetadata(string.Empty));
 
        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
            set { SetValue(DisplayTextProperty, value); }
        }
 
        FoldingManager foldingManager;
        XmlFoldingStrategy foldingStrategy;
 
        public static readonly DependencyProperty FoldingProperty =
            DependencyProperty.Register(nameof(Folding), typeof(Folding), typeof(EniViewerTextEditor), new PropertyMetadata(Folding.None));
 
        private DispatcherTimer FoldingUpdateTimer { get; set; }
 
        /// <summary>
        /// The manager and the strategy are created together in FoldingChanged, so checking the
        /// manager is enough before recomputing.
        /// </summary>
        void FoldingUpdateTimerTick(object sender, System.EventArgs e)
        {
            if (foldingManager != null)
                foldingStrategy.UpdateFoldings(foldingManager, Document);
        }
 
        public Folding Folding
        {
            get { return (Folding)GetValue(FoldingProperty); }
            set { SetValue(FoldingProperty, value); }
        }
 
        public EniViewerTextEditor()
        {
            DependencyPropertyDescriptor.FromProperty(DisplayTextProperty, typeof(EniViewerTextEditor)).AddValueChanged(this, DisplayTextChanged);
            DependencyPropertyDescriptor.FromProperty(FoldingProperty, typeof(EniViewerTextEditor)).AddValueChanged(this, FoldingChanged);
            // The timer exists only after the first switch to XML, hence the null checks; stopping
            // it while unloaded keeps it from updating a control that is not shown.
            Unloaded += (s, e) => FoldingUpdateTimer?.Stop();
            Loaded += (s, e) => { if (Folding == Folding.XML) FoldingUpdateTimer?.Start(); };
        }
 
        void DisplayTextChanged(object sender, EventArgs e)
        {
            Update(AutoUpdate);
        }

        /// <summary>
        /// Public entry point that refreshes the text regardless of AutoUpdate.
        /// </summary>
        public void Update()
        {
            Update(true);
        }

        /// <summary>
        /// With false nothing happens, which is how DisplayText changes are ignored while
        /// AutoUpdate is off.
        /// </summary>
        void Update(bool update)
        {
            if (update)
            {
                Text = DisplayText;
                if (AutoScroll)
                    ScrollToEnd();
            }
        }
 
        FoldingMatchBackgroundRenderer foldingMatchBackgroundRenderer;
 
        /// <summary>
        /// The switch to XML sets up folding and switching away stops the timer; the manager, timer, strategy and renderer are each
        /// created once and reused on later switches.
        /// </summary>
        void FoldingChanged(object sender, EventArgs e)
        {
            if (Folding == Folding.XML)
            {
                if (foldingManager == null)
                    foldingManager = FoldingManager.Install(TextArea);
                if (FoldingUpdateTimer == null)
                    FoldingUpdateTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(500) };
                FoldingUpdateTimer.Tick += FoldingUpdateTimerTick;
                FoldingUpdateTimer.Start();
                if (foldingStrategy == null)
                    foldingStrategy = new XmlFoldingStrategy();
                if (foldingMatchBackgroundRenderer == null)
                    foldingMatchBackgroundRenderer = new FoldingMatchBackgroundRenderer();
                // The check keeps repeated switches to XML from adding the same renderer twice.
                if (!TextArea.TextView.BackgroundRenderers.Contains(foldingMatchBackgroundRenderer))
                    TextArea.TextView.BackgroundRenderers.Add(foldingMatchBackgroundRenderer);
            }
            else if (FoldingUpdateTimer != null)
                FoldingUpdateTimer.Stop();
        }
    }
}
