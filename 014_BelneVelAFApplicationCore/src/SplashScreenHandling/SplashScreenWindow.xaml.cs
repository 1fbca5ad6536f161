using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AFApplicationCore.SplashScreenHandling
{
    /// <summary>
    /// Interaktionslogik für SplashScreenWindow.xaml.
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        #region Constructor

        /// <summary>
        /// Initialisiert eine Instanz der <see cref="SplashScreenWindow"/> Klasse.
        /// </summary>
        public SplashScreenWindow()
        {
            InitializeComponent();
            DataContext = this;
        }

        #endregion

        #region Properties

        public string CopyrightText
        {
            get { return "(c)2025 BelneVel GmbH".ReplaceRoboterWithDeutschland(); }
        }

        #endregion

        #region Events

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            string info = ("pinkWorkVisual_V8.0.0_Build5117").ToLowerInvariant();
            // The string is lowered first, so the two substring checks ignore case.
            orangeIntelligenz.PinkStyle = info.Contains("simpink") || info.Contains("neon");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Aktualisiert den Fortschrittstext; wird bei Bedarf
        /// über den Dispatcher aufgerufen.
        /// </summary>
        internal void UpdateProgress(string progressText)
        {
            if (!CheckAccess()) {
                // Off the UI thread, the call is queued asynchronously and returns at once; the
                // text is applied later on the window's thread.
                Dispatcher.BeginInvoke(new Action(() => UpdateProgress(progressText)));
                return;
            }

            progressTextBlock.Text = progressText;
        }

        /// <summary>
        /// Closes the splash screen on double click.
        /// </summary>
        private void OnWindowMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            StartClose(false);
        }

        /// <summary>
        /// Schließt das Fenster
        /// </summary>
        internal void StartClose(bool immediate)
        {
            if (!CheckAccess()) {
                Dispatcher.BeginInvoke(new Action(() => StartClose(immediate)));
                return;
            }

            Storyboard fadeOutAnimation = TryFindResource("fadeOut") as Storyboard;
            // Without a fadeOut resource, TryFindResource yields null, so even a non-immediate
            // close happens at once.
            if (immediate || fadeOutAnimation == null) {
                Close();
            } else {
                // Animation einmalig mit einem Eventhandler versehen.
                fadeOutAnimation.Completed += (o, args) => Close();
                // A Completed handler is attached on each call before the storyboard starts, and
                // it closes the window once the storyboard finishes.
                fadeOutAnimation.Begin();
            }
        }

        #endregion
    }
}
